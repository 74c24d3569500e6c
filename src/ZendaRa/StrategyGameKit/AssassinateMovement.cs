/*
 * Runs the player's assassination move and drives the victim's matching move. WantsControl starts
 * it when the cooldown is off, a weapon is held, the button goes down in range and no
 * assassination is under way. It then flags the victim's OpponentAssassinateMovement, copies
 * assDir to it and starts the cooldown coroutine. Animation events then call Move, whose event
 * name picks one of eight speed tables and a direction. Each frame DoMove moves the character by
 * the current entry of that table.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// 暗杀动作
    /// </summary>
	public class AssassinateMovement : Movement 
	{
		/// <summary> 本丸对地面怪并且在怪的右边 </summary>
		public float[] ground_right_0;
		/// <summary> 本丸对地面怪并且在怪的右边 </summary>
		public float[] ground_right_1;

		/// <summary> 本丸对地面怪并且在怪的左边 </summary>
		public float[] ground_left_0;
		/// <summary> 本丸对地面怪并且在怪的左边 </summary>
		public float[] ground_left_1;

		/// <summary> 本丸对空中怪并且在怪的右边 </summary>
		public float[] jump_right_0;
		/// <summary> 本丸对空中怪并且在怪的右边 </summary>
		public float[] jump_right_1;

		/// <summary> 本丸对空中怪并且在怪的左边 </summary>
		public float[] jump_left_0;
		/// <summary> 本丸对空中怪并且在怪的左边 </summary>
		public float[] jump_left_1;

		/// <summary>
		/// Speed table picked by Move from the eight public arrays. It stays null until an event
		/// whose name contains "ass" and "ground" or "jump" arrives.
		/// </summary>
		private float[] assSpeed;

		/// <summary>
		/// Only Move changes this, and only for ground or jump events; while it is false DoMove
		/// changes nothing.
		/// </summary>
		private bool isMoving = false;

		/// <summary>
		/// Index into assSpeed, parsed from the sixth underscore-separated piece of the event name.
		/// </summary>
		private int speedIndex = 0;

		/// <summary> 移动方向 </summary>
		public int moveDir = 0;

		/// <summary> 暗杀类型 </summary>
		public AssassinateDir assDir;
		/// <summary> 冷却时间 </summary>
		[HideInInspector]
		public float assTimer;

		[HideInInspector]
		public float assTime = 8;

		/// <summary> 是否在暗杀cd中 </summary>
		[HideInInspector]
		public bool isInCd;
		/// <summary> 是否在暗杀范围内 </summary>
		public bool isInAssRange;

		/// <summary> 是否暗杀中 </summary>
		public bool isAssing;

		/// <summary> 暗杀的对象 </summary>
		public Character assedCharacter;

		// 初始化参数
		public override Movement Init( Character character )
		{
			return base.Init( character );
		}

		/// <summary>
	    /// 获得动作
	    /// </summary>
		public override void GainingControl()
		{
		}

		//失去动作中断
		public override bool LosingControl()
		{
			return false;
		}

		/// <summary>
		/// Picks the clip from assDir and the sign of the victim's x scale, so assedCharacter must
		/// be set before this is read. For example, right_ground with a positive scale gives
		/// ass_ground_right_1, and left_ground with a negative scale also gives ass_ground_right_1.
		/// Mathf.Sign returns 1 for zero, so a zero scale counts as positive. Any other assDir
		/// falls back to ass_ground_right_1.
		/// </summary>
		public override AnimationState AnimationState
		{
			get
			{
				float dir = Mathf.Sign (assedCharacter.transform.localScale.x);
				if(assDir == AssassinateDir.right_ground)
				{
					return dir == 1 ? AnimationState.ass_ground_right_1: AnimationState.ass_ground_left_1; 
				}
				else if(assDir == AssassinateDir.left_ground)
				{
					return dir == -1 ? AnimationState.ass_ground_right_1 : AnimationState.ass_ground_left_1; 
				}
				else if(assDir == AssassinateDir.right_jump)
				{
					return dir == 1 ? AnimationState.ass_jump_right_1: AnimationState.ass_jump_left_1; 
				}
				else if(assDir == AssassinateDir.left_jump)
				{
					return dir == -1 ? AnimationState.ass_jump_right_1 : AnimationState.ass_jump_left_1; 
				}
				return AnimationState.ass_ground_right_1;
			}
		}



		/// <summary>
		/// 满足暗杀的条件
		/// </summary>
		public override bool WantsControl()
		{
			// While the cooldown runs, no input can start an assassination.
			if(isInCd)
			{
				return false;
			}

			// A weapon index of -1 blocks the move.
			if(character.GetWeaponIndex() == -1)return false;

			// Casts the input to SingleJoyStickInput, so this movement only works on characters
			// using that input.
			if(((SingleJoyStickInput)character.input).assassinateButton.ButtonState == ButtonState.DOWN && 
			   isInAssRange  && !isAssing)
			{
				// The jump kinds refuse while the character is still rising and start only at the
				// top of the jump or while falling.
				if(assDir == AssassinateDir.left_jump || assDir == AssassinateDir.right_jump)
				{
					if(character.Velocity.y > 0)
					{
						return false;
					}
				}
				// Set before returning so the next frame's call does not trigger a second
				// assassination.
				isAssing = true;
				// Setting isStartAss makes the victim's WantsControl return true. Copying assDir
				// lets both AnimationState getters pick the same kind of clip.
				OpponentAssassinateMovement ass = assedCharacter.GetComponent<OpponentAssassinateMovement>();
				if(ass != null)
				{
					ass.isStartAss = true;
					ass.assDir = assDir;
				}

				// The cooldown flag and its coroutine start together, at the moment the
				// assassination starts.
				isInCd = true;
				StartCoroutine(FightSceneView.Instance.IAssassinateCoolDown());

				return true;
			}
			return false;
		}

		/// <summary>
		/// 移动
		/// </summary>
		public virtual void Move(string eventName,bool isStart = true)
		{
			// Names without "ass" are ignored. Other names must split into at least six pieces,
			// and pieces four and five must be integers, or this throws.
			if(eventName.Contains("ass"))
			{
				string actionAction = eventName.Split('_')[2];
				string dirStr = eventName.Split('_')[3];
				int actionIndex = int.Parse(eventName.Split('_')[4]);
				speedIndex = int.Parse(eventName.Split('_')[5]);

				// For example, a ground event whose pieces 2 to 5 are "start", "right", "1" and
				// "3" picks ground_right_1 with speedIndex 3. An action index other than 0 or 1
				// keeps the previous table.
				if(eventName.Contains("ground"))
				{
					if (actionIndex == 0)
					{
						assSpeed = dirStr=="right"? ground_right_0 : ground_left_0;
					}
					if(actionIndex == 1)
					{
						assSpeed = dirStr=="right" ? ground_right_1 : ground_left_1;
					}

					isMoving = isStart;
				}

				if(eventName.Contains("jump"))
				{
					if (actionIndex == 0)
						assSpeed = dirStr=="right" ? jump_right_0 : jump_left_0;

					if(actionIndex == 1)
						assSpeed = dirStr=="right" ? jump_right_1 : jump_left_1;

					isMoving = isStart;
				}

				// Only "start" sets a direction, taken from the sign of rootPos's x scale.
				// Anything else sets 0, which makes DoMove zero the x velocity.
				if(actionAction=="start")
				{
					moveDir = (int)Mathf.Sign(character.rootPos.localScale.x);
				}else{
					moveDir = 0;
				}
			}
		}

		public override bool DoMove ()
		{
			if(isMoving)
			{
                // Stops the move when the event's index runs past the table.
                if (speedIndex >= assSpeed.Length)
                {
                    return false;
                }
				// For example, with the table {2, 5, 3}, speedIndex 1 and moveDir -1, the x
				// velocity becomes -5 and the character moves -5 times FrameTime.
				float speed = assSpeed[speedIndex];
				switch (moveDir)
				{
					case 1:
						// set the character speed
						character.SetVelocityX(speed);
						character.Translate(speed * TimeManager.FrameTime, 0);

						// turn the character
						if (character.LastFacedDirection != 1)
							character.SwitchDirection();
						break;

					case -1:
						// set the character speed
						character.SetVelocityX(-speed);
						character.Translate(-speed * TimeManager.FrameTime, 0);

						// turn the character
						if (character.LastFacedDirection != -1)
							character.SwitchDirection();
						break;

					default:
						character.SetVelocityX(0f);
						break;
				}
			}
			// Every path returns false.
			return false;
		}
	}

}
