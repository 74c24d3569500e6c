/*
 * Uses the base firing, with gunpoint_1_0 as the muzzle and danke_1_0 as the shell-case point.
 */
using UnityEngine;
using ZendaRa.StrategyGameKit;

namespace ZendaRa.StrategyGameKit
{
    public class PistolGunManager : GunManager
    {


        public override void Init()
        {
            base.Init();
            gunPointTransform = transform.FindDeepChild("gunpoint_1_0");
            shellCasePos = transform.FindDeepChild("danke_1_0");
        }

    }
}
