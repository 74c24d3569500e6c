using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// The hero's gun: aims the arm bones (dabi1, dabi2) with the joystick in LateUpdate and, while
	/// the Shoot button is held, fires through gunManager. Weapon i uses attack data 1000 + i, which
	/// gives the cooldown and ammo. A weapon with a clip (cartridgeClipNum above 0) counts ammo and
	/// drops shell cases; MaxBulletNum is every round carried, the clip included.
	/// </summary>
	public class GunAttacks : Attacks
	{
		[HideInInspector]
		public Transform gunRootTransform1;
		[HideInInspector]
		public Transform gunRootTransform2;

		public Transform gunMiddle;

		public float maxRotateDegree;

		protected Quaternion baseRotation1Right;
		protected Quaternion baseRotation1Left;

		protected SingleJoyStickInput baseInput;

		[HideInInspector]
		public GunManager gunManager;

		public float adjustAngle1;
		public float adjustAngle2;

		[HideInInspector]
		public Quaternion currGunRoot1;
		[HideInInspector]
		public Quaternion currGunRoot2;

		[HideInInspector]
		public int cartridgeClipNum;
		[HideInInspector]
		public int MaxBulletNum;
		[HideInInspector]
		public int CurrBulletNum;

		public override Movement Init(Character character)
		{
			Movement movement = base.Init(character);
			baseInput = (SingleJoyStickInput)character.Input;
			gunRootTransform1 = transform.FindDeepChild("dabi1");
			gunRootTransform2 = transform.FindDeepChild("dabi2");
			currGunRoot1 = gunRootTransform1.rotation;
			currGunRoot2 = gunRootTransform2.rotation;
			baseRotation1Right = transform.rotation;
			baseRotation1Left = Quaternion.Euler(new Vector3(0, 0, 360 - baseRotation1Right.eulerAngles.z));
			return movement;
		}

		public override void InitAttack()
		{
			int weaponIndex = System.Array.IndexOf(GetComponents<Attacks>(), this);
			AttackData = GameData.Instance.attackDataDictionary["" + (1000 + weaponIndex)];
			CoolDownTimes[0] = AttackData.CoolDown;
			cartridgeClipNum = AttackData.CartridgeClipNum;
			MaxBulletNum = AttackData.MaxBulletNum;
			ChangeBullet();
		}

		/// <summary>
		/// Fills the clip from the rounds carried.
		/// </summary>
		public void ChangeBullet()
		{
			CurrBulletNum = Mathf.Min(cartridgeClipNum, MaxBulletNum);
		}

		void Update()
		{
			for (int i = 0; i < cooldownTimers.Length; i++)
			{
				if (cooldownTimers[i] > 0f)
					cooldownTimers[i] -= Time.deltaTime;
			}
		}

		void LateUpdate()
		{
			if (character.Blood > 0)
				OnRotateController();
		}

		/// <summary>
		/// One-arm aim: dabi1 turns toward the stick within maxRotateDegree of the facing side and
		/// eases back to the last aim when the stick is let go.
		/// </summary>
		protected virtual void OnRotateController()
		{
			Vector3 v = baseInput.JoystickInputVector;
			if (v.magnitude > 0f)
			{
				if (character.LastFacedDirection == 1 && Vector3.Angle(Vector3.right, v) <= maxRotateDegree)
					gunRootTransform1.rotation = baseRotation1Right * Quaternion.FromToRotation(Vector3.right, v) * Quaternion.Euler(0f, 0f, adjustAngle1);
				else if (character.LastFacedDirection == -1 && Vector3.Angle(Vector3.left, v) <= maxRotateDegree)
					gunRootTransform1.rotation = baseRotation1Left * Quaternion.FromToRotation(Vector3.left, v) * Quaternion.Euler(0f, 0f, -adjustAngle1);
				currGunRoot1 = gunRootTransform1.rotation;
			}
			else
			{
				gunRootTransform1.rotation = Quaternion.Lerp(gunRootTransform1.rotation, currGunRoot1, Time.deltaTime * 2f);
			}
		}

		/// <summary>
		/// Fires while Shoot is down or held, once cooldown slot 0 has run out, on the ground or in
		/// a jump. An empty clip asks for a reload instead.
		/// </summary>
		public override bool WantsAttack()
		{
			if (character.Blood <= 0)
				return false;
			if (cartridgeClipNum > 0 && CurrBulletNum <= 0)
			{
				GetComponent<PlayerController>().ChangeBullet();
				return false;
			}
			ButtonState shoot = baseInput.ShootButton;
			return cooldownTimers[0] <= 0f && (shoot == ButtonState.DOWN || shoot == ButtonState.HELD)
				&& (character.CurrentMovement is GroundMovementDigital || character.CurrentMovement is AirMovementJump);
		}

		protected override void DoAttack(AttackData attackData)
		{
			cooldownTimers[0] = CoolDownTimes[0];
			AudioManager.Instance.PlayTone(attackData.AttackAudio + (character.isSlowTime ? "Slow" : "Normal"));
			if (cartridgeClipNum > 0)
			{
				gunManager.GenerateShellCase();
				CurrBulletNum--;
				MaxBulletNum--;
			}
			gunManager.Fire(attackData);
		}
	}
}
