/*
 * Runs the player's per-frame timing and aiming while the character has blood. It switches slow
 * motion on and off, either by the U key or by the bullet-time button, which plays a start tone
 * and runs FightSceneView's bullet-time coroutine. It limits slow motion with a duration and
 * recharge cycle measured in unscaled time, counts down the assassination cooldown, spins the root
 * during airborne slow motion, and turns head and body toward the joystick while grounded.
 * ChangeBullet sets the reload flag when the gun allows it.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class PlayerController : MonoBehaviour
{
	private Character character;

	private List<Attacks> attackList = new List<Attacks>();

	private List<GunManager> gunManagerList = new List<GunManager>();

	private int weaponIndex;

	private ChangeGunMovement changeMovement;

	private SingleJoyStickInput input;

	/// <summary>
	/// minBulletTime is the slowed timeScale, bulletTime the real seconds slow motion lasts, and
	/// bulletRestoreTime the real seconds before it can be entered again.
	/// </summary>
	public float minBulletTime = 0.3f;

	public float bulletTime = 1f;

	public float bulletRestoreTime = 3f;

	public float headRotate;

	public float bodyRotate;

	[HideInInspector]
	public float bulletTimer;

	[HideInInspector]
	public float bulletRestoreTimer;

	[HideInInspector]
	public bool isStartCollect;

	[HideInInspector]
	public bool isCanEnterTime;

	private Transform up;

	[HideInInspector]
	public bool isJudgePause;

	private AssassinateMovement ass;

	private void Start()
	{
		character = GetComponent<Character>();
		attackList.AddRange(character.GetComponents<Attacks>());
		gunManagerList.AddRange(character.GetComponentsInChildren<GunManager>());
		changeMovement = GetComponent<ChangeGunMovement>();
		ass = GetComponent<AssassinateMovement>();
		input = (SingleJoyStickInput)character.input;
		isStartCollect = true;
		isCanEnterTime = true;
		up = transform.FindDeepChild("up");
	}

	public void ChangeBullet()
	{
		GunAttacks gunAttacks = (GunAttacks)character.Attacks;
		// A reload is requested only when MaxBulletNum exceeds CurrBulletNum, the clip isn't full,
		// and the character is walking or jumping. For example, with Max 30, Curr 5 and a clip of
		// 10, the flag is set.
		if (gunAttacks.MaxBulletNum - gunAttacks.CurrBulletNum > 0 && gunAttacks.CurrBulletNum < gunAttacks.cartridgeClipNum && (character.CurrentMovement is GroundMovementDigital || character.CurrentMovement is AirMovementJump))
		{
			GetComponent<ChangeBulletMovement>().isChangeBulet = true;
		}
	}

	private void Update()
	{
		if (character.Blood <= 0f)
		{
			return;
		}
		if (Input.GetKey(KeyCode.U))
		{
			Time.timeScale = minBulletTime;
			character.isSlowTime = true;
		}
		if (Input.GetKeyUp(KeyCode.U))
		{
			Time.timeScale = 1f;
			character.isSlowTime = false;
		}
		if (input.BulletTimeButton == ButtonState.DOWN)
		{
			// The start tone plays only when slow time isn't already on, but the coroutine starts
			// on every press.
			if (!character.isSlowTime)
			{
				AudioManager.Instance.PlayTone("BulletTimeStart");
			}
			character.isSlowTime = true;
			StartCoroutine(FightSceneView.Instance.IBulletTime());
		}
		if (ass.isInCd)
		{
			// The cooldown counts scaled time, so it runs slower during bullet time.
			ass.assTimer += Time.deltaTime;
			if (ass.assTimer >= ass.assTime)
			{
				ass.assTimer = 0f;
				ass.isInCd = false;
			}
		}
		// isJudgePause freezes both timers and leaves timeScale as it is.
		if (!isJudgePause)
		{
			if (isStartCollect)
			{
				// Unscaled time makes the recharge take bulletRestoreTime real seconds whatever
				// the timeScale.
				bulletRestoreTimer += Time.unscaledDeltaTime;
				if (bulletRestoreTimer >= bulletRestoreTime)
				{
					bulletRestoreTimer = 0f;
					isStartCollect = false;
					isCanEnterTime = true;
				}
			}
			if (isCanEnterTime && character.isSlowTime)
			{
				isStartCollect = false;
				// timeScale is reset to minBulletTime each frame before the small rise is added.
				// With the defaults and a 0.016 s frame, it becomes 0.3 + 0.7 × 0.016 ≈ 0.311.
				Time.timeScale = minBulletTime;
				Time.timeScale += (1f - minBulletTime) / bulletTime * Time.unscaledDeltaTime;
				bulletTimer += Time.unscaledDeltaTime;
				if (bulletTimer >= bulletTime)
				{
					bulletTimer = 0f;
					bulletRestoreTimer = 0f;
					Time.timeScale = 1f;
					character.isSlowTime = false;
					AudioManager.Instance.PlayTone("BulletTimeEnd");
					// The end of slow motion starts the recharge and blocks re-entry until
					// bulletRestoreTimer reaches bulletRestoreTime.
					isStartCollect = true;
					isCanEnterTime = false;
				}
			}
		}
		if (character.isSlowTime && !character.Grounded)
		{
			// Pushing right turns the root clockwise, at 90 degrees per unit of
			// TimeManager.FrameTime.
			character.rootPos.rotation *= Quaternion.Euler(0f, 0f, -character.input.HorizontalAxisDigital * 90 * TimeManager.FrameTime);
		}
		if (!(character.CurrentMovement is GroundMovementCrunch) && character.Grounded)
		{
			OnOtherRotateController();
		}
	}

	protected virtual void OnOtherRotateController()
	{
		Vector3 joystickInputVector = ((SingleJoyStickInput)character.Input).JoystickInputVector;
		float angle = Vector3.Angle(joystickInputVector, Vector3.right);
		// A y of zero counts as downward, giving -1.
		float verticalSign = joystickInputVector.y > 0f ? 1 : -1;
		if (joystickInputVector.magnitude <= 0f)
		{
			// Zero input returns early and leaves head and body at their last rotations.
			return;
		}
		if (character.LastFacedDirection == 1)
		{
			// The angle from right, signed by the vertical input, is scaled by each factor. Input
			// (1,1) gives 45 degrees, so a headRotate of 0.5 turns the head to 22.5.
			character.Head.rotation = Quaternion.Euler(new Vector3(0f, 0f, verticalSign * angle * headRotate));
			character.Body.rotation = Quaternion.Euler(new Vector3(0f, 0f, verticalSign * angle * bodyRotate));
		}
		else if (character.LastFacedDirection == -1)
		{
			// Facing left measures from the left axis and negates the sign, which mirrors the aim.
			angle = Vector3.Angle(joystickInputVector, Vector3.left);
			character.Head.rotation = Quaternion.Euler(new Vector3(0f, 0f, -verticalSign * angle * headRotate));
			character.Body.rotation = Quaternion.Euler(new Vector3(0f, 0f, -verticalSign * angle * bodyRotate));
		}
	}
}
