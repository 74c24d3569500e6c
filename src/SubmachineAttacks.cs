/*
 * Uses all the shotgun aiming and firing behaviour unchanged under its own component name.
 */
using UnityEngine;
using ZendaRa.StrategyGameKit;
using DG.Tweening;

public class SubmachineAttacks : ShotgunAttacks
{
   
}
