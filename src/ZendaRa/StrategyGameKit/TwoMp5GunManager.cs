/*
 * Keeps SunchaGunManager's alternating dual-gun behaviour, but Init rebinds both muzzles and both
 * shell-ejection points to the _3_0 and _4_1 children.
 */
using UnityEngine;
namespace ZendaRa.StrategyGameKit
{
    public class TwoMp5GunManager : SunchaGunManager
    {
        public override void Init()
        {
            base.Init();
            gunPointTransform       = transform.FindDeepChild("gunpoint_3_0");
            gunPointTransform2      = transform.FindDeepChild("gunpoint_4_1");
            shellCasePos            = transform.FindDeepChild("danke_3_0");
            shellCasePos2           = transform.FindDeepChild("danke_4_1");
        }
    }
}
