/*
 * Two-gun enemy attacks that use AIGunAttacks' firing, with muzzles moved to gunpoint_3_0 and
 * gunpoint_4_1 after base setup; bullets use the first.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public class AITwoMp5GunAttacks :AIGunAttacks
    {
        public override Movement Init(Character character)
        {
            Movement movement = base.Init(character);
            gunPointTransform = transform.FindDeepChild("gunpoint_3_0");
            gunPointTransform2 = transform.FindDeepChild("gunpoint_4_1");
            return movement;
        }
    }
}
