/*
 * Uses the independent two-bone aiming of SunchaAttacks unchanged.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
public class TwoMp5Attacks : SunchaAttacks
{
	
}
}
