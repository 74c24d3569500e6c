/*
 * Uses the base firing, with gunpoint_6 as the muzzle and danke_6_0 as the shell-case point.
 */
using UnityEngine;

using ZendaRa.StrategyGameKit;

namespace ZendaRa.StrategyGameKit
{
    public class SubmachineGunManager : GunManager
    {


        public override void Init()
        {
            base.Init();
            gunPointTransform = transform.FindDeepChild("gunpoint_6");

            shellCasePos = transform.FindDeepChild("danke_6_0");
        }
    }

}
