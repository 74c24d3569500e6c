/*
 * Melee variant with no projectile flight. Fire waits 0.35 s, spawns a stationary pooled KnifeBox
 * at the danke_0_0 point, and deactivates it 0.1 s later. FinishAttack is scheduled at 0.6 s, so
 * the hit box exists only from 0.35 to about 0.45 s after Fire.
 */
using UnityEngine;
using System.Collections;
using ZendaRa.StrategyGameKit;

namespace ZendaRa.StrategyGameKit
{
    public class KnifeGunManager : GunManager
    {



        public override void Init()
        {
            base.Init();
            gunPointTransform = transform.FindDeepChild("danke_0_0");
            gunTrailTransform = transform.FindDeepChild("qiangkou1_shot");
        }


        /// <summary>
        /// Fire Handler.
        /// </summary>
        public override void Fire(AttackData attackData)
        {
            StartCoroutine(CreateBox());
            Invoke("FinishAttack", 0.6f);
        }

        IEnumerator CreateBox()
        {
            yield return new WaitForSeconds(0.35f);
            //创建并从pool中获取 
            var projectileObject = ResourceManager.Instance.GetObjectFromPool(
                "Prefab/Bullet/KnifeBox", true, 20, typeof(Bullet), false
                );
            projectileObject.transform.position = gunPointTransform.position;
            Bullet bullet = projectileObject.GetComponent<Bullet>();
            bullet.Init();
            bullet.character = character;
            bullet.Rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
            bullet.Rigidbody2D.velocity = Vector3.zero;
            StartCoroutine(EnableKnife(projectileObject));
        }

        public IEnumerator EnableKnife(GameObject obj)
        {
            yield return new WaitForSeconds(0.1f);
            // Unity's overloaded null check is also true for an object destroyed during the wait.
            if (obj != null)
            {
                obj.SetActive(false);
            }
        }
    }
}
