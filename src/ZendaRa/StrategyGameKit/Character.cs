using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// The kit's character. Each frame the first movement in component order that wants control takes
	/// it (unless the current one must keep it, was handed control from outside and is still in the
	/// air, or the character is dead), the movement moves the character and names its animation, and
	/// the current attack fires when it wants to. A movement that does not steer the vertical velocity
	/// leaves the character falling under Gravity onto the ground layer.
	/// </summary>
	public partial class Character : MonoBehaviour
	{
		/// <summary> Key of the character's data (CharacterData) and, for enemies, of its MonsterInfo. </summary>
		public string CharacterId;

		public BaseInput input;

		/// <summary> The enemy's mind (OpponentAI); none for the hero. </summary>
		public MonoBehaviour ai;

		/// <summary> The body: flipped in x to face left, turned in the air. </summary>
		public Transform rootPos;

		public Transform Head;
		public Transform Body;

		/// <summary> The soles, where the ground test starts; it should not turn with rootPos. </summary>
		public Transform feetPos;

		/// <summary> Probes that walking movements cast forward from, with one-hit buffers for the casts. </summary>
		public Transform walkHead;
		public Transform walkBody;
		public Transform walkListen;
		public RaycastHit2D[] walkHeadHits = new RaycastHit2D[1];
		public RaycastHit2D[] walkBodyHits = new RaycastHit2D[1];
		public RaycastHit2D[] walkListenHits = new RaycastHit2D[1];

		public bool isSlowTime;

		/// <summary> Vertical acceleration, negative: a jump of height h starts at sqrt(-2 * Gravity * h). </summary>
		public float Gravity = -20f;

		public float Blood;

		public CharacterState State;

		/// <summary> The animation of the current movement, taken each frame after it moves. </summary>
		public AnimationState AnimationState { get; set; }

		public CharacterData CharacterData { get; private set; }

		public MonsterInfo MonsterInfo { get; private set; }

		public BaseCollision BaseCollision { get; private set; }

		public AnimationBridge AnimationBridge { get; private set; }

		public Attacks Attacks { get; set; }

		public GunManager GunManager { get; set; }

		/// <summary>
		/// The ground test made at the start of this frame's update, so scripts running later in the frame
		/// still see a jump's first frame as grounded.
		/// </summary>
		public bool Grounded { get; private set; }

		public BaseInput Input
		{
			get { return input; }
		}

		public Vector2 Velocity
		{
			get { return velocity; }
		}

		/// <summary> 1 facing right, -1 facing left: the sign of rootPos's x scale. </summary>
		public int LastFacedDirection
		{
			get { return (int)Mathf.Sign(rootPos.localScale.x); }
		}

		public int FacingDirection
		{
			get { return LastFacedDirection; }
		}

		/// <summary>
		/// Setting it hands control over from outside (a blast, a death): the old movement loses it, the
		/// new one gains it and keeps it, whatever others want, until the character is back on the ground.
		/// </summary>
		public Movement CurrentMovement
		{
			get { return currentMovement; }
			set
			{
				HandControl(value);
				handedOver = true;
			}
		}

		private readonly List<Movement> movements = new List<Movement>();
		private Movement currentMovement;
		private ChangeGunMovement changeGunMovement;
		private Vector2 velocity;
		private bool steeredY;
		private bool handedOver;
		private bool attacking;

		private void Awake()
		{
			if (input == null)
			{
				input = GetComponent<BaseInput>();
			}
			if (ai == null)
			{
				ai = GetComponent<OpponentAI>();
			}
		}

		private void Start()
		{
			BaseCollision = new BaseCollision(this);
			AnimationBridge = GetComponentInChildren<AnimationBridge>();
			changeGunMovement = GetComponent<ChangeGunMovement>();
			CharacterData = StrategyGameData.Instance.characterDataConfig.characterDataModelDictionary[CharacterId];
			MonsterInfo info;
			GameData.Instance.monsterDataDictionary.TryGetValue(CharacterId, out info);
			MonsterInfo = info;
			Blood = CharacterData.MaxBlood;
			if (gameObject.tag == "Player")
			{
				CustomData.Instance.dataUnion.mainCharacter = this;
			}
			Grounded = BaseCollision.IsGrounded();

			// The hero's seven attacks start disabled; ChangeGunMovement enables the chosen one.
			Attacks = System.Array.Find(GetComponents<Attacks>(), a => a.enabled);
			if (Attacks != null)
			{
				Attacks.Init(this);
				Attacks.InitAttack();
			}
			// Each of the hero's guns gets its data and rounds once, here, before a pickup can add to them.
			foreach (GunAttacks gun in GetComponents<GunAttacks>())
			{
				gun.InitAttack();
			}
			foreach (Movement movement in GetComponents<Movement>())
			{
				if (!(movement is Attacks))
				{
					movement.Init(this);
					movements.Add(movement);
				}
			}
		}

		private void Update()
		{
			Grounded = BaseCollision.IsGrounded();
			if (State != CharacterState.Dead && !handedOver && (currentMovement == null || !currentMovement.ForceMaintainControl()))
			{
				foreach (Movement movement in movements)
				{
					if (movement.WantsControl())
					{
						HandControl(movement);
						break;
					}
				}
			}
			steeredY = false;
			if (currentMovement != null)
			{
				currentMovement.DoMove();
				AnimationState = currentMovement.AnimationState;
				if (AnimationBridge != null)
				{
					AnimationBridge.Play(AnimationState);
				}
			}
			if (!steeredY)
			{
				velocity.y += Gravity * TimeManager.FrameTime;
				Translate(0, velocity.y * TimeManager.FrameTime);
			}
			if (handedOver)
			{
				handedOver = velocity.y > 0 || !BaseCollision.IsGrounded();
			}
			if (State != CharacterState.Dead && Attacks != null && Attacks.enabled && Attacks.WantsAttack() && !attacking)
			{
				attacking = true;
				Attacks.Attack();
			}
		}

		private void HandControl(Movement movement)
		{
			if (movement == currentMovement)
			{
				return;
			}
			if (currentMovement != null)
			{
				currentMovement.LosingControl();
			}
			currentMovement = movement;
			currentMovement.GainingControl();
		}

		public void SetVelocityX(float x)
		{
			velocity.x = x;
		}

		public void SetVelocityY(float y)
		{
			velocity.y = y;
			steeredY = true;
		}

		public void AddVelocity(float x, float y)
		{
			velocity += new Vector2(x, y);
			steeredY = true;
		}

		/// <summary>
		/// Moves the character. With collide, a move down stops on the ground layer and ends the fall.
		/// </summary>
		public void Translate(float x, float y, bool collide = true)
		{
			if (collide && y < 0)
			{
				float gap = BaseCollision.GroundDistance(-y);
				if (gap <= -y)
				{
					y = -gap;
					velocity.y = 0;
				}
			}
			transform.position += new Vector3(x, y, 0);
		}

		/// <summary> Turns the character round by mirroring rootPos. </summary>
		public void SwitchDirection()
		{
			Vector3 scale = rootPos.localScale;
			scale.x = -scale.x;
			rootPos.localScale = scale;
		}

		/// <summary> The hero's chosen weapon, -1 for none (and for characters that cannot change weapon). </summary>
		public int GetWeaponIndex()
		{
			return changeGunMovement == null ? -1 : changeGunMovement.WeaponIndex;
		}

		/// <summary>
		/// Told by an attack when it ends: until then the character starts no other attack.
		/// </summary>
		public void FinishedAttack()
		{
			attacking = false;
		}

		/// <summary>
		/// A hit from a hurt box: Blood falls by the hit's damage; a living enemy plays its hurt movement,
		/// and at 0 the character dies.
		/// </summary>
		public void Damage(DamageInfo info)
		{
			if (State == CharacterState.Dead)
			{
				return;
			}
			Blood = Mathf.Max(0f, Blood - info.damage);
			if (currentMovement != null)
			{
				currentMovement.DoDamage(info);
			}
			if (info.AttackCharacter != null && info.AttackCharacter.CurrentMovement != null)
			{
				info.AttackCharacter.CurrentMovement.HitCharacter(this, info);
			}
			DamageMovement damageMovement = GetComponent<DamageMovement>();
			if (damageMovement != null)
			{
				damageMovement.Damage(info, Blood <= 0);
			}
			if (Blood > 0)
			{
				OpponentDamageMovement hurt = damageMovement as OpponentDamageMovement;
				if (hurt != null)
				{
					hurt.isStart = true;
				}
				return;
			}
			Die(info);
		}

		/// <summary>
		/// Kills the character: its death movements are told (with the fatal hit, null for an
		/// assassination) and the first of them is handed control for good.
		/// </summary>
		public void Die(DamageInfo info)
		{
			Blood = 0;
			State = CharacterState.Dead;
			if (currentMovement != null)
			{
				currentMovement.DoDeath(info);
			}
			PlayerDeathMovement playerDeath = GetComponent<PlayerDeathMovement>();
			OpponentDeathMovement opponentDeath = GetComponent<OpponentDeathMovement>();
			if (playerDeath != null)
			{
				playerDeath.Dead(info);
				// Asking it hands the gun, head and body bones to the death animation; it reads the
				// gun's bones, so only an armed hero is asked.
				if (Attacks != null)
				{
					playerDeath.WantsControl();
				}
			}
			if (opponentDeath != null)
			{
				opponentDeath.Dead(info);
			}
			Movement death = (Movement)playerDeath ?? (Movement)opponentDeath ?? GetComponent<DeathMovement>();
			if (death != null)
			{
				CurrentMovement = death;
			}
		}
	}
}
