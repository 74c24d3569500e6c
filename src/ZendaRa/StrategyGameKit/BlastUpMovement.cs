/*
 * Lifts a character to blastHeight above where it started while moving it sideways at a fixed
 * speed. On the first DoMove after control changes hands, it works out the launch speed from
 * gravity and blastHeight and records the peak. Each frame after that, MoveInX and MoveInY set the
 * velocity and translate the character. While rising, the upward speed is recomputed from the
 * height left, so the character slows as it nears the peak.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	public class BlastUpMovement : Movement
	{
		[HideInInspector] public float speed;
		[HideInInspector] public float blastHeight;
		[HideInInspector] public Direction direction;
		
		protected bool jumpStart;
		protected float initialVelocity;
		protected float expectedJumpPeak;

		public override Movement Init(Character character)
		{
			return base.Init (character);
		}
		
		public override bool DoMove()
		{
			// 第一帧时计算初速度
			if (!jumpStart)
			{
				// Gravity is taken to be negative, which makes -2·g·h positive; e.g. g = -20 and h
				// = 5 give sqrt(200) ≈ 14.1.
				initialVelocity = Mathf.Sqrt(-2 * character.Gravity * blastHeight);
				jumpStart = true;
				expectedJumpPeak = character.transform.position.y + blastHeight;
				// 设置初速度
				character.SetVelocityY(initialVelocity);
			}

			// 横向移动
			MoveInX();
			// 纵向移动
			MoveInY();
			
			return true;
		}
		
		/// <summary>
		/// 在水平方向移动
		/// </summary>
		protected void MoveInX()
		{
			switch (direction)
			{
				case Direction.Left:
					character.SetVelocityX(-speed);
					character.Translate(-speed * TimeManager.FrameTime, 0, false);
					break;
				case Direction.Right:
					character.SetVelocityX(speed);
					character.Translate(speed * TimeManager.FrameTime, 0, false);
					break;
				default:
					character.SetVelocityX(0);
					break;
			}
		}
		
		/// <summary>
		/// 在竖直方向移动
		/// </summary>
		protected void MoveInY()
		{
			if (!character.Grounded || character.Velocity.y > 0)
			{
				if (character.Velocity.y > 0 && expectedJumpPeak - character.transform.position.y > 0)
				{
					// This is the speed needed to cover the height left to the peak,
					// sqrt(2·|g|·remaining), so it falls as the character climbs.
					float velocityY = Mathf.Sqrt(-2 * (expectedJumpPeak - character.transform.position.y) * character.Gravity);
					// Keeps the upward step at no less than 0.001 units per frame, so the rise
					// does not stall as the remaining height nears zero.
					if (velocityY * TimeManager.FrameTime < 0.001f)
					{
						velocityY = 0.001f / TimeManager.FrameTime;
					}
					character.SetVelocityY(velocityY);
				}
				else
				{
					// Past the peak, or airborne with no upward speed, gravity builds up into a
					// fall.
					character.AddVelocity(0, TimeManager.FrameTime * character.Gravity);
				}
			}
			else
			{
				// On landing, vertical speed is cleared and the state becomes Ground, unless the
				// character is dead.
				character.SetVelocityY(0);
				if (character.State != CharacterState.Dead)
				{
					character.State = CharacterState.Ground;
				}
			}
			
			character.Translate(0, character.Velocity.y * TimeManager.FrameTime);
		}

		public override AnimationState AnimationState
		{
			get {
				return AnimationState.BLASTUP;
			}
		}

		public override bool LosingControl()
		{
			// Clearing jumpStart makes the next activation recompute the launch from wherever the
			// character is then.
			jumpStart = false;
			return false;
		}

		public override void GainingControl()
		{
			jumpStart = false;
		}
	}
}
