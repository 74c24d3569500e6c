/*
 * Pistol-derived gun; after the pistol setup it uses gunpoint_3_0 as the muzzle and danke_3_0 for
 * shell cases.
 */
using UnityEngine;
using ZendaRa.StrategyGameKit;

namespace ZendaRa.StrategyGameKit
{
    public class Mp5GunManager : PistolGunManager
    {


        public override void Init()
        {
            base.Init();
            gunPointTransform = transform.FindDeepChild("gunpoint_3_0");
            shellCasePos = transform.FindDeepChild("danke_3_0");
        }
    }
}
