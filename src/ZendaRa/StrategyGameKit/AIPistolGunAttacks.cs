/*
 * Pistol-style enemy attacks that keep AIGunAttacks' aiming, wave timing, firing and cooldown.
 * Each override here only calls the base. The one change is that Init points gunPointTransform at
 * gunpoint_1_0, so bullets and the muzzle effect start there.
 */
using UnityEngine;
using ZendaRa.StrategyGameKit;

namespace ZendaRa.StrategyGameKit
{
    public class AIPistolGunAttacks : AIGunAttacks
    {
        /// <summary>
        /// Shows replace_attackgun0 until the gun is out, then idle0.
        /// </summary>
        public override AnimationState AnimationState
        {
            get
            {
                if (!isTakeOutGun)
                {
                    Debugx.Log("take out ..");
                    return AnimationState.replace_attackgun0;
                }

                return AnimationState.idle0;
            }
        }
        public override Movement Init(Character character)
        {
            Movement movement = base.Init(character);

            // Must come after base.Init, which sets gunPointTransform to its own default path.
            gunPointTransform = transform.FindDeepChild("gunpoint_1_0");

            return movement;
        }

        protected override void OnRotateController()
        {
            base.OnRotateController();
        }

        public override void InitAttack()
        {
            base.InitAttack();
        }

        public override bool WantsAttack()
        {
            return base.WantsAttack();
        }

        protected override void DoAttack(AttackData attackData)
        {
            base.DoAttack(attackData);
        }

        public override void Fire(AttackData attackData)
        {
            base.Fire(attackData);
        }

        public override void CreateBullet(Vector3 shootVector)
        {
            base.CreateBullet(shootVector);
        }



        public override void FinishAttack()
        {
            base.FinishAttack();
        }
    }
}
