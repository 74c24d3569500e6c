/*
 * Drives a character's gun. Init finds the muzzle and trail transforms, finds the Character on
 * this object or a parent, and records the arm root's rest position. Fire plays a muzzle effect,
 * spawns a pooled bullet, kicks the gun root by gunRecoil degrees and schedules FinishAttack,
 * which restores the arm and ends the attack on the character's Attacks. GenerateShellCase ejects
 * a pooled shell with random forces. Subclasses override Init to use other child transforms, and
 * some replace Fire or CreateBullet. Init must run first, because every other method uses the
 * fields it sets.
 */
using UnityEngine;
using ZendaRa.StrategyGameKit;
using System.Runtime.CompilerServices;

namespace ZendaRa.StrategyGameKit
{
    public class GunManager : MonoBehaviour
    {

        [HideInInspector]
        public Transform gunPointTransform;
        [HideInInspector]
        public Transform gunPointTransform2;
        [HideInInspector]
        public Transform gunTrailTransform;

        /// <summary>
        /// Recoil in degrees around z per shot; its sign follows the facing direction.
        /// </summary>
        public float gunRecoil = 6f;

        protected Character character;

        /// <summary>
        /// Captured by Init and written back by FinishAttack.
        /// </summary>
        protected Vector3 armRootBasePosition;

        protected Transform armRootTransform;

        public float bulletDelay;

        /// <summary>
        /// 弹壳的位置
        /// </summary>
        public Transform shellCasePos;
        public Transform shellCasePos2;


        public virtual void Init()
        {
            gunPointTransform = transform.Find("dabi1/xiaobi1/shou/qiang1/qiang0");
            gunTrailTransform = this.transform.Find("dabi1/xiaobi1/shou1");
            character = this.GetComponent<Character>();
            if (character == null)
            {
                character = GetComponentInParent<Character>();
            }
            // The object needs a parent; otherwise reading localPosition on the next line throws.
            armRootTransform = transform.parent;
            armRootBasePosition = armRootTransform.localPosition;
        }

        /// <summary>
        /// 生成弹壳
        /// </summary>
        public virtual void GenerateShellCase()
        {
            // The default is the pistol shell. Ids 1001–1004 and 10001–10004 keep it, 1005/10005
            // select the shotgun shell, and 1006/10006 select the submachine shell. For example,
            // "10006" gives "ShellCaseSubmachine".
            string[] prefabNames = { "ShellCasePistol", "ShellCaseShot", "ShellCaseSubmachine","ShellCaseBoss" };
            string prefabName = prefabNames[0];
            // This cast throws unless character.Attacks is a GunAttacks.
            string id = ((GunAttacks)character.Attacks).AttackData.Id;

            if (id == "1001" || id == "10001")
                prefabName = prefabNames[0];
            if (id == "1002" || id == "10002")
                prefabName = prefabNames[0];
            if (id == "1003" || id == "10003")
                prefabName = prefabNames[0];
            if (id == "1004" || id == "10004")
                prefabName = prefabNames[0];

            if (id == "1005" || id == "10005")
                prefabName = prefabNames[1];
            if (id == "1006" || id == "10006")
                prefabName = prefabNames[2];
            //创建并从pool中获取Create and get from pool

            var shellCase = ResourceManager.Instance.GetObjectFromPool(
                "Prefab/ShellCase/" + prefabName, true, 20, typeof(Bullet), false
                );
            // Base Init never assigns shellCasePos, so it must come from the inspector or from a
            // subclass's Init.
            shellCase.transform.position = shellCasePos.position;

            // 给弹壳添加力 
            //Add random force on the shell
            float shellCaseXPowerMin = CustomData.Instance.dataUnion.shellCaseXPowerMin;
            float shellCaseXPowerMax = CustomData.Instance.dataUnion.shellCaseXPowerMax;
            float shellCaseYPowerMin = CustomData.Instance.dataUnion.shellCaseYPowerMin;
            float shellCaseYPowerMax = CustomData.Instance.dataUnion.shellCaseYPowerMax;
            // The integer Random.Range excludes its upper bound, so this applies an upward force
            // from -30 to 27, one unit to the right of the shell, which spins it.
            shellCase.GetComponent<Rigidbody2D>().AddForceAtPosition(3 * Random.Range(-10, 10) * new Vector3(0, 1, 0), shellCase.transform.position + new Vector3(1, 0, 0));
            // The horizontal push is multiplied by rootPos.localScale.x, so shells fly toward the
            // facing side.
            shellCase.GetComponent<Rigidbody2D>().AddForce(new Vector2(character.rootPos.localScale.x * Random.Range(shellCaseXPowerMin, shellCaseXPowerMax), Random.Range(shellCaseYPowerMin, shellCaseYPowerMax)));
        }

        /// <summary>
        /// Fire Handler.
        /// </summary>
        public virtual void Fire(AttackData attackData)
        {
            // The speed comes from character.Attacks.AttackData; the attackData parameter is not
            // read.
            float bulletPower = character.Attacks.AttackData.BulletPower;
            Vector3 shootVector = gunPointTransform.right;
            // A scale.x of zero or less counts as facing left and reverses the direction.
            shootVector = character.rootPos.localScale.x > 0 ? shootVector : -shootVector;

            // 特效 
            //effect  
            var effect = Singleton<ParticleManager>.Instance.PlayEffect("fight/SparkyMuzzleFire", gunPointTransform.position, gunPointTransform, character.FacingDirection, false);
            effect.transform.rotation = gunPointTransform.rotation;

            // 创建子弹 
            //create bullet 
            CreateBullet(shootVector.normalized * bulletPower);

            //枪械动画
            Transform tran = ((GunAttacks)character.Attacks).gunRootTransform1;
            // With gunRecoil 6, scale 1 adds +6° and scale -1 adds -6°, on top of the current
            // rotation. FinishAttack restores only the arm root's position.
            tran.rotation = tran.rotation * Quaternion.Euler(0, 0, gunRecoil * character.rootPos.localScale.x);
            // Invoke looks the method up by name, so renaming FinishAttack would silently stop the
            // attack from ending.
            Invoke("FinishAttack", 0.1f);
        }

        public void FinishAttack()
        {
            armRootTransform.localPosition = armRootBasePosition;

            character.Attacks.FinishAttack();
        }

        /// <summary>
        /// 创建子弹
        /// </summary>
        public virtual void CreateBullet(Vector3 shootVector)
        {

            var projectileObject = ResourceManager.Instance.GetObjectFromPool(
                "Prefab/Bullet/" + character.Attacks.AttackData.BulletName, true, 20, typeof(Bullet), false
                );
            projectileObject.transform.position = gunPointTransform.position;
            // Facing here is read from character.transform, not rootPos. Inverting a rotation
            // about z negates its angle, which mirrors the bullet.
            projectileObject.transform.rotation = character.transform.localScale.x > 0 ? gunPointTransform.rotation :
                Quaternion.Inverse(gunPointTransform.rotation);

            Bullet bullet = projectileObject.GetComponent<Bullet>();
            // The pooled bullet is re-initialised before its owner and velocity are set.
            bullet.Init();
            bullet.character = character;
            bullet.Rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
            // shootVector is already normalised and scaled by BulletPower, so the speed is
            // BulletPower × 10. For example, a power of 2 gives 20 units/s.
            bullet.Rigidbody2D.velocity = shootVector * 10;
        }


    }

}
