/*
 * Two-gun enemy attacks that alternate muzzles. The isLeftGun flag selects gunPointTransform
 * (gunpoint_1_0) or gunPointTransform2 (gunpoint_2_1) for the muzzle effect, bullet spawn and
 * recoil, then flips after each shot. The shot direction comes from gunPointTransform's right
 * vector for both guns. Aiming, wave timing, sound and cooldown come from AIGunAttacks.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public class AISunchaGunAttacks :AIGunAttacks
    {
        /// <summary>
        /// Starts false, so the first shot uses gunPointTransform and gunRootTransform1; shots then
        /// alternate between the two.
        /// </summary>
        bool isLeftGun;

        public override AnimationState AnimationState
        {
            get
            {
                if (!isTakeOutGun)
                {
                    Debugx.Log("take out ..");
                    return AnimationState.replace_attackgun1;
                }
                return AnimationState.idle0;
            }
        }
        public override Movement Init(Character character)
        {
            Movement movement = base.Init(character);
            gunPointTransform = transform.FindDeepChild("gunpoint_1_0");
            gunPointTransform2 = transform.FindDeepChild("gunpoint_2_1");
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
            float bulletPower = character.Attacks.AttackData.BulletPower;
            Vector3 shootVector = gunPointTransform.right;

            shootVector = character.transform.localScale.x > 0 ? shootVector : -shootVector;

            Transform gun = isLeftGun ? gunPointTransform2 : gunPointTransform;
            GameObject effect = Singleton<ParticleManager>.Instance.PlayEffect("fight/SparkyMuzzleFire", gun.position, gun, character.FacingDirection);
            effect.transform.rotation = gun.rotation;

            // Runs before isLeftGun flips, so CreateBullet picks the same gun as the muzzle
            // effect.
            CreateBullet(shootVector.normalized * bulletPower);

            AIGunAttacks sunchaAttacks = (AIGunAttacks)character.Attacks;

            // The kick is gunRecoil times the raw x scale, applied to the root of the gun that
            // just fired.
            var gunRecoilRotate = Quaternion.Euler(0, 0, gunRecoil * character.transform.localScale.x);
            if (!isLeftGun) {
                sunchaAttacks.gunRootTransform1.rotation *= gunRecoilRotate;
            } else {
                sunchaAttacks.gunRootTransform2.rotation *= gunRecoilRotate;
            }

            isLeftGun = !isLeftGun;

            // DoAttack in AIGunAttacks also schedules FinishAttack at 0.1 s, so both runs land
            // together.
            Invoke("FinishAttack", 0.1f);
        }

        public override void CreateBullet(Vector3 shootVector)
        {
            GameObject projectileObject = ResourceManager.Instance.GetObjectFromPool("Prefab/Bullet/" + character.Attacks.AttackData.BulletName, true, 20, typeof(Bullet), false);

            // Spawns at the selected gun, while the velocity passed in still follows
            // gunPointTransform.
            Transform gun = isLeftGun ? gunPointTransform2 : gunPointTransform;

            projectileObject.transform.position = gun.position;
            projectileObject.transform.rotation = character.transform.localScale.x > 0 ? gun.rotation : Quaternion.Inverse(gun.rotation);
            Bullet bullet = projectileObject.GetComponent<Bullet>();
            bullet.Init();
            bullet.character = character;
            bullet.Rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
            bullet.Rigidbody2D.velocity = shootVector * 10;
        }



        public override void FinishAttack()
        {
            base.FinishAttack();
        }
    }
}
