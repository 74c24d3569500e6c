/*
 * Submachine-gun enemy attacks with the same firing as AIGunAttacks. Init moves gunPointTransform2
 * to gunpoint_6, and each shot also kicks gunRootTransform2 by gunRecoil degrees signed by the x
 * scale, after the base kick on gunRootTransform1.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public class AISubMachineGunAttacks : AIGunAttacks
    {
        public override Movement Init(Character character)
        {
            Movement movement = base.Init(character);

            gunPointTransform2 = transform.FindDeepChild("gunpoint_6");
            return movement;
        }



        public override void Fire(AttackData attackData)
        {
            base.Fire(attackData);

            gunRootTransform2.rotation *= Quaternion.Euler(0, 0, gunRecoil * Mathf.Sign(character.transform.localScale.x));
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
