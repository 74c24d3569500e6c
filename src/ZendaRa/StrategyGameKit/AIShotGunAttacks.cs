/*
 * Shotgun-style enemy attacks. Base Fire runs as usual, but the replaced CreateBullet releases
 * BulletNumPerTime pellets per shot. Each pellet comes from its own coroutine after a random delay
 * and is fanned around the aim. Fire then adds a second kick on gunRootTransform2, and pellets
 * spawn at gunPointTransform.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public class AIShotGunAttacks : AIGunAttacks
    {
        public override AnimationState AnimationState
        {
            get
            {
                if (!isTakeOutGun)
                {
                    Debugx.Log("take out ..");
                    return AnimationState.replace_attackgun4;
                }

                return AnimationState.idle0;
            }
        }
        public override Movement Init(Character character)
        {
            Movement movement = base.Init(character);

            gunPointTransform2 = transform.FindDeepChild("gunpoint_5");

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

            // Uses Mathf.Sign, so this second kick is plus or minus gunRecoil regardless of the x
            // scale's size, unlike the scaled kick the base applies.
            gunRootTransform2.rotation *= Quaternion.Euler(0, 0, gunRecoil * Mathf.Sign(character.transform.localScale.x));
        }

        public override void CreateBullet(Vector3 shootVector)
        {
            StartCoroutine(DelayCreateStart(shootVector));
        }



        public override void FinishAttack()
        {
            base.FinishAttack();
        }

        /// <summary>
        /// Starts one coroutine per pellet in the same frame; a BulletNumPerTime of zero or less
        /// spawns nothing.
        /// </summary>
        IEnumerator DelayCreateStart(Vector3 shootVector)
        {
            AttackData attData = character.Attacks.AttackData;
            for (int i = 0; i < attData.BulletNumPerTime; i++)
            {
                StartCoroutine(DelayCreateBullet(shootVector, i));
            }
            yield return null;
        }

        IEnumerator DelayCreateBullet(Vector3 shootVector, int i)
        {
            yield return new WaitForSeconds(Random.Range(0, bulletDelay));

            // AttackData is read after the wait, so a change during the delay affects pellets
            // still waiting.
            AttackData attData = character.Attacks.AttackData;

            GameObject projectileObject = ResourceManager.Instance.GetObjectFromPool("Prefab/Bullet/" + attData.BulletName, true, 20, typeof(Bullet), false);
            projectileObject.transform.position = gunPointTransform.position;
            float dir = character.transform.localScale.x;

            projectileObject.transform.rotation = dir > 0 ? gunPointTransform.rotation : Quaternion.Inverse(gunPointTransform.rotation);

            // Centres the fan on the aim: with 5 pellets and BulletAngle 10 at scale 1, offsets
            // run -20, -10, 0, 10 and 20 degrees. Each also gets jitter within plus or minus
            // BulletAngle times MaxScreenBoundGap. A negative scale reverses the order, and the
            // raw scale size stretches the spacing.
            var rotateAngle = (i - (attData.BulletNumPerTime - 1) / 2f) * dir * attData.BulletAngle + Random.Range(-attData.BulletAngle * MaxScreenBoundGap, attData.BulletAngle * MaxScreenBoundGap);

            Debugx.Log("angle.." + attData.BulletNumPerTime);
            projectileObject.transform.rotation *= Quaternion.Euler(0, 0, rotateAngle);

            Bullet bullet = projectileObject.GetComponent<Bullet>();
            bullet.Init();
            bullet.character = character;
            bullet.Rigidbody2D.bodyType = RigidbodyType2D.Dynamic;

            bullet.Rigidbody2D.velocity = Quaternion.Euler(0, 0, rotateAngle) * shootVector * 10;
        }
    }
}
