/*
 * Turns a landing or a near-ground moment into a roll. Each frame three downward raycasts from
 * head, body and feet search for ground within listenLenth; the first hit, or a ground trigger,
 * arms isRolling. When the root is tilted past rotateAngleLimit, the roll movement is forced on,
 * the jump is cancelled, and the roll's direction, reverse flag and animation ratio are set from
 * tilt, facing and recent horizontal motion. isRolling is cleared every frame, so each arming is
 * evaluated once.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class JumpToRoll : MonoBehaviour
{
	private Character character;

	private GroundMovementCrunch roll;

	private AirMovementJump air;

	private SkeletonAnimation upAni;

	private SkeletonAnimation downAni;

	/// <summary>
	/// can rotate when the more than this angle
	/// </summary>
	[Tooltip("can rotate when the more than this angle")]
	public float rotateAngleLimit = 30f;

	private float preX;

	private bool isRolling;

	private float currDir;

	/// <summary>
	/// Keeps the last nonzero horizontal step of the character, so a frame without movement still
	/// has a direction.
	/// </summary>
	private float lastMoveDelta;

	public Vector3 preFootPos;

	public bool isCanCheck;

	private Transform checkGroundHeadPos;

	private Transform checkGroundBodyPos;

	private Transform checkGroundFootPos;

	private float listenLenth = 1f;

	/// <summary>
	/// Each buffer holds a single hit, which is enough to tell whether ground is present.
	/// </summary>
	private RaycastHit2D[] jumpListenHit1 = new RaycastHit2D[1];

	private RaycastHit2D[] jumpListenHit2 = new RaycastHit2D[1];

	private RaycastHit2D[] jumpListenHit3 = new RaycastHit2D[1];

	private void Start()
	{
		character = transform.GetComponentInParent<Character>();
		if (character != null)
		{
			roll = character.GetComponent<GroundMovementCrunch>();
			air = character.GetComponent<AirMovementJump>();
		}
		preFootPos = character.feetPos.localPosition;
		upAni = transform.Find("Up").GetComponent<SkeletonAnimation>();
		downAni = transform.Find("Down").GetComponent<SkeletonAnimation>();
		isCanCheck = true;
		checkGroundHeadPos = character.transform.FindDeepChild("HurtBox/head");
		checkGroundBodyPos = character.transform.FindDeepChild("HurtBox/body");
		checkGroundFootPos = character.feetPos;
	}

	public void StartCalculateXDelta()
	{
		// Clearing the stored delta makes the next roll take its direction from the root's up.x
		// instead.
		lastMoveDelta = 0f;
	}

	private void Update()
	{
		if (isCanCheck)
		{
			int headHits = Physics2D.RaycastNonAlloc(checkGroundHeadPos.position, Vector3.down, jumpListenHit1, listenLenth, 1 << LayerMask.NameToLayer("ground"));
			int bodyHits = Physics2D.RaycastNonAlloc(checkGroundBodyPos.position, Vector3.down, jumpListenHit2, listenLenth, 1 << LayerMask.NameToLayer("ground"));
			int footHits = Physics2D.RaycastNonAlloc(checkGroundFootPos.position, Vector3.down, jumpListenHit3, listenLenth, 1 << LayerMask.NameToLayer("ground"));
			// A hit from any of the three rays arms one roll check, and checking stays off until
			// something sets isCanCheck back to true.
			if (headHits > 0 || bodyHits > 0 || footHits > 0)
			{
				isCanCheck = false;
				isRolling = true;
			}
		}
		float moveDir = 0f;
		float deltaX = character.transform.position.x - preX;
		if (deltaX != 0f)
		{
			lastMoveDelta = deltaX;
		}
		if (isRolling)
		{
			Vector2 rootUp = character.rootPos.up;
			Vector2 worldUp = Vector2.up;
			// Vector2.Angle is unsigned, in 0 to 180, so ratio starts between 0 and 0.5.
			float angle = Vector2.Angle(rootUp, worldUp);
			if (angle > rotateAngleLimit)
			{
				Debugx.Log("To Roll");
				float x = character.rootPos.up.x;
				float y = character.rootPos.up.y;
				float facing = character.rootPos.right.x * character.rootPos.localScale.x;
				roll.isAutoRun = true;
				roll.isAutoRuning = true;
				air.LostJump();
				if (lastMoveDelta == 0f)
				{
					Debugx.Log("delta is zero");
					moveDir = character.rootPos.up.x;
				}
				else
				{
					moveDir = lastMoveDelta;
				}
				roll.fallDir = Mathf.Sign(moveDir);
				float ratio = angle / 360f;
				// The eight cases reduce to this: with y above zero, fallDir and facing share a
				// sign; with y below zero, they differ. Otherwise, including a zero x or y, the
				// roll is reversed.
				if ((roll.fallDir > 0f && facing > 0f && x > 0f && y > 0f) || (roll.fallDir > 0f && facing > 0f && x < 0f && y > 0f) || (roll.fallDir < 0f && facing < 0f && x < 0f && y > 0f) || (roll.fallDir < 0f && facing < 0f && x > 0f && y > 0f) || (roll.fallDir > 0f && facing < 0f && x > 0f && y < 0f) || (roll.fallDir > 0f && facing < 0f && x < 0f && y < 0f) || (roll.fallDir < 0f && facing > 0f && x > 0f && y < 0f) || (roll.fallDir < 0f && facing > 0f && x < 0f && y < 0f))
				{
					roll.isReverseRoll = false;
				}
				else
				{
					roll.isReverseRoll = true;
				}
				// The cases reduce to x having the same sign as fallDir; otherwise the ratio is
				// mirrored. For example, a tilt of 90 gives 0.25, or 0.75 when x opposes fallDir.
				if (!((roll.fallDir > 0f && facing > 0f && x > 0f && y > 0f) || (roll.fallDir > 0f && facing > 0f && x > 0f && y < 0f) || (roll.fallDir < 0f && facing < 0f && x < 0f && y < 0f) || (roll.fallDir < 0f && facing < 0f && x < 0f && y > 0f) || (roll.fallDir > 0f && facing < 0f && x > 0f && y > 0f) || (roll.fallDir > 0f && facing < 0f && x > 0f && y < 0f) || (roll.fallDir < 0f && facing > 0f && x < 0f && y > 0f) || (roll.fallDir < 0f && facing > 0f && x < 0f && y < 0f)))
				{
					ratio = 1f - ratio;
				}
				character.AnimationBridge.rollRatio = ratio;
			}
			isRolling = false;
		}
		preX = character.transform.position.x;
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		if (roll == null)
		{
			return;
		}
		if (collision.gameObject.layer == LayerMask.NameToLayer("ground"))
		{
			if (!roll.isCollider)
			{
				Debugx.Log("jump to roll");
				// Resets the touch collider's stored wall id before arming the roll.
				character.GetComponentInChildren<CharacterTouchCollider>().lastWallId = 0;
				isRolling = true;
			}
		}
	}
}
