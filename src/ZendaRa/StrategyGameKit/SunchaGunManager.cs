/*
 * Dual-gun weapon controller that alternates shots between two muzzles. Init looks up the two
 * muzzle points and the two shell-ejection points by child name. Fire uses isLeftGun to pick the
 * current side, plays the muzzle flash, spawns a pooled bullet through CreateBullet, and kicks
 * that side's gun root by the recoil angle. It then flips isLeftGun for the next shot.
 * GenerateShellCase reads the same flag, so which side it ejects from depends on whether it runs
 * before or after Fire flips it.
 */
using UnityEngine;
namespace ZendaRa.StrategyGameKit
{
	public class SunchaGunManager : GunManager
	{

		/// <summary>
		/// False selects gunPointTransform and shellCasePos, and true selects the second pair; Fire
		/// flips it once per shot.
		/// </summary>
		private bool isLeftGun;

        /// <summary>
        /// Subclasses call this and then overwrite all four points with their own child names.
        /// </summary>
        public override void Init()
        {
            base.Init();
            gunPointTransform = transform.FindDeepChild("gunpoint_1_0");
            gunPointTransform2 = transform.FindDeepChild("gunpoint_2_1");
            shellCasePos = transform.FindDeepChild("danke_1_0");
            shellCasePos2 = transform.FindDeepChild("danke_2_1");
        }


        public override void Fire(AttackData attackData)
        {
            //播放枪口特效
            float power      = this.character.Attacks.AttackData.BulletPower;
            Vector3 forceV    = gunPointTransform.right;

            // Mirrors the shot direction when the character faces left, meaning the root x scale
            // is not positive.
            forceV     = this.character.rootPos.localScale.x > 0 ? forceV : -forceV;
            Transform gun       = isLeftGun ? gunPointTransform2 : gunPointTransform;
            GameObject effect   = Singleton<ParticleManager>.Instance.PlayEffect("fight/SparkyMuzzleFire", gun.position, gun, character.FacingDirection, false);
            effect.transform.rotation = gun.rotation;
            // Runs before isLeftGun flips, so the bullet leaves the same muzzle as the flash. The
            // final speed is power * 10; for example, a BulletPower of 3 gives a velocity of 30
            // along the muzzle direction.
            CreateBullet(forceV.normalized * power);

            //枪口旋转,旋转方向与人物方向有关系
            GunAttacks gunAttacks = (GunAttacks)character.Attacks;
            if (!isLeftGun)
            {
                // The recoil sign follows facing: with gunRecoil 5 and scale x -1, the gun root
                // turns -5 degrees about Z.
                Quaternion quaternion = Quaternion.Euler(0, 0, (gunRecoil * character.rootPos.localScale.x));
                gunAttacks.gunRootTransform1.rotation *= quaternion;
            }
            else
            {
                Quaternion quaternion = Quaternion.Euler(0, 0, (gunRecoil * character.rootPos.localScale.x));
                gunAttacks.gunRootTransform2.rotation *= quaternion;
            }


            // Alternates muzzles so consecutive shots come from opposite guns.
            this.isLeftGun = !isLeftGun;
            Invoke("FinishAttack", 0.1f);
        }

		public override void GenerateShellCase()
		{
			string[] shellCaseNames = new string[4];
			shellCaseNames[0] = "ShellCasePistol";
			shellCaseNames[1] = "ShellCaseShot";
			shellCaseNames[2] = "ShellCaseSubmachine";
			shellCaseNames[3] = "ShellCaseBoss";
			string shellCaseName = shellCaseNames[0];
			string id = ((GunAttacks)this.character.Attacks).AttackData.Id;
			// The id checks are mutually exclusive, so at most one branch matches. Ids 1001-1004
			// keep the pistol casing, 1005 selects the shot casing, 1006 the submachine casing,
			// and any other id falls back to the pistol casing.
			if (id == "1001" || id == "10001")
			{
				shellCaseName = shellCaseNames[0];
			}
			if (id == "1002" || id == "10002")
			{
				shellCaseName = shellCaseNames[0];
			}
			if (id == "1003" || id == "10003")
			{
				shellCaseName = shellCaseNames[0];
			}
			if (id == "1004" || id == "10004")
			{
				shellCaseName = shellCaseNames[0];
			}
			if (id == "1005" || id == "10005")
			{
                shellCaseName = shellCaseNames[1];
			}
            if (id == "1006" || id == "10006")
            {
                shellCaseName = shellCaseNames[2];
            }
			GameObject shellCase = ResourceManager.Instance.GetObjectFromPool("Prefab/ShellCase/" + shellCaseName, true, 20, typeof(Bullet));
            shellCase.transform.position = isLeftGun ? shellCasePos2.position : shellCasePos.position;
			float shellCaseXPowerMin = CustomData.Instance.dataUnion.shellCaseXPowerMin;
			float shellCaseXPowerMax = CustomData.Instance.dataUnion.shellCaseXPowerMax;
			float shellCaseYPowerMin = CustomData.Instance.dataUnion.shellCaseYPowerMin;
			float shellCaseYPowerMax = CustomData.Instance.dataUnion.shellCaseYPowerMax;
			// Applies a vertical force of 3 times an integer from -10 to 9, one unit right of the
			// casing's centre, which gives the casing a random spin.
			shellCase.GetComponent<Rigidbody2D>().AddForceAtPosition(3f * UnityEngine.Random.Range(-10, 10) * new Vector3(0f, 1f, 0f), shellCase.transform.position + new Vector3(1f, 0f, 0f));
			// The ejection force takes its X from the CustomData range, flipped by facing, and its
			// Y from its own range.
			shellCase.GetComponent<Rigidbody2D>().AddForce(new Vector2(this.character.rootPos.localScale.x * UnityEngine.Random.Range(shellCaseXPowerMin, shellCaseXPowerMax), UnityEngine.Random.Range(shellCaseYPowerMin, shellCaseYPowerMax)));
		}
        public override void CreateBullet(Vector3 shootVector)
        {
            GameObject projectileObject = ResourceManager.Instance.GetObjectFromPool("Prefab/Bullet/" + character.Attacks.AttackData.BulletName, true, 20, typeof(Bullet));
            var gun = isLeftGun ? gunPointTransform2 : gunPointTransform;
            projectileObject.transform.position = gun.position;
            // When facing left, the bullet takes the inverse of the muzzle rotation to match the
            // mirrored shoot vector.
            projectileObject.transform.rotation = character.rootPos.localScale.x > 0 ? gun.rotation : Quaternion.Inverse(gun.rotation);

            Bullet bullet           = projectileObject.GetComponent<Bullet>();
            bullet.Init();
            bullet.character        = character;
            // The pooled bullet is re-initialised and set to dynamic before its velocity is
            // assigned.
            bullet.Rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
            bullet.Rigidbody2D.velocity = shootVector * 10;
        }
    }
}
