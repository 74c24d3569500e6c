/*
 * Shotgun. Fire runs the base firing, whose CreateBullet call reaches the override here, and then
 * adds a second recoil kick to gunRootTransform2. CreateBullet starts one coroutine per pellet
 * (BulletNumPerTime). Each coroutine waits a random 0 to bulletDelay seconds, then spawns a pooled
 * bullet turned by its own fan angle. Pellets therefore leave in a short, uneven burst after Fire
 * has returned, and FinishAttack may run before the last of them.
 */
using UnityEngine;
using System.Collections;

using ZendaRa.StrategyGameKit;

namespace ZendaRa.StrategyGameKit
{
    public class ShotGunManager : GunManager
    {

        public override void Init()
        {
            base.Init();
            gunPointTransform = transform.FindDeepChild("gunpoint_5");
            gunTrailTransform = transform.FindDeepChild("qiangkou1_shot");
            shellCasePos = transform.FindDeepChild("danke_5_0");
        }


        /// <summary>
        /// Fire Handler.
        /// </summary>
        public override void Fire(AttackData attackData)
        {
            base.Fire(attackData);
            //枪械动画
            Transform tran = ((GunAttacks)character.Attacks).gunRootTransform2;
            tran.rotation = tran.rotation * Quaternion.Euler(0, 0, gunRecoil * character.rootPos.localScale.x);
        }

        /// <summary>
        /// 创建子弹
        /// </summary>
        public override void CreateBullet(Vector3 shootVector)
        {
            StartCoroutine(DelayCreateStart(shootVector));
        }

        IEnumerator DelayCreateStart(Vector3 shootVector)
        {
            AttackData attData = character.Attacks.AttackData;
            // A BulletNumPerTime of zero or less spawns no pellets.
            for (int i = 0; i < attData.BulletNumPerTime; i++)
            {
                StartCoroutine(DelayCreateBullet(shootVector, i));
            }
            yield return null;
        }

        IEnumerator DelayCreateBullet(Vector3 shootVector, int i)
        {
            yield return new WaitForSeconds(Random.Range(0, bulletDelay));
            // AttackData is read again after the wait, so a change made during the delay affects
            // this pellet.
            AttackData attData = character.Attacks.AttackData;
            var projectileObject = ResourceManager.Instance.GetObjectFromPool(
               "Prefab/Bullet/" + attData.BulletName, true, 20, typeof(Bullet), false
               );
            projectileObject.transform.position = gunPointTransform.position;


            float dir = character.rootPos.localScale.x;
            projectileObject.transform.rotation = dir > 0 ? gunPointTransform.rotation :
                Quaternion.Inverse(gunPointTransform.rotation);

            // The fan is centred. For example, 5 pellets at 10° give -20, -10, 0, 10, 20, plus up
            // to ±2° of jitter; 4 give -15, -5, 5, 15.
            float rotateAngle = (i - (attData.BulletNumPerTime - 1) / 2f) * dir * attData.BulletAngle +
                Random.Range(-attData.BulletAngle * 0.2f, attData.BulletAngle * 0.2f);
            // The fan angle is added on top of the mirrored muzzle rotation, and the same angle
            // turns the velocity below, so sprite and motion stay aligned.
            projectileObject.transform.rotation *= Quaternion.Euler(0, 0, rotateAngle);
            Bullet bullet = projectileObject.GetComponent<Bullet>();
            bullet.Init();
            bullet.character = character;
            bullet.Rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
            bullet.Rigidbody2D.velocity = Quaternion.Euler(0, 0, rotateAngle) * shootVector * 10;
        }


    }
}
