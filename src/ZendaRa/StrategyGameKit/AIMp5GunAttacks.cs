/*
 * Pistol-style enemy attacks whose bullets and muzzle effect come from gunpoint_3_0, set after
 * base setup.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public class AIMp5GunAttacks :AIPistolGunAttacks
    {
        public override Movement Init(Character character)
        {
            Movement movement = base.Init(character);
            gunPointTransform = transform.FindDeepChild("gunpoint_3_0");
            return movement;
        }
    }
}
