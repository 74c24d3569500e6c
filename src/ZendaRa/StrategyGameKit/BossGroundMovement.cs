/*
 * Walks a boss left and right at a fixed speed taken from the second comma-separated value of its
 * MonsterInfo.MoveSpeed. DoMove follows the AI's digital horizontal input and turns the character
 * to match. AnimationState reads the boss AI state and AIBossGunAttacks to choose a near or far
 * attack, idle or walk. WantsControl lets the movement in only when the boss is grounded, not
 * rising, and its current animation is a gun attack or idle state.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// 怪物／boss一代 的动作
    /// </summary>
	public class BossGroundMovement : GroundMovement
	{
		private float speed;

		private float emptySpeed;

		private float gunSpeed;

		private OpponentInput input;

		private AIGunAttacks aiAttack;

		private int gunIndex;

        // 角色回到地面上之后，调用动画回到idle的速度“朝向角度修正速度”
        public float backToStandSpeed = 7;

        /// <summary>
        /// Cached in Init; AnimationState reads its player distances.
        /// </summary>
        private AIBossGunAttacks aiGun;
        public override AnimationState AnimationState
        {
            get
            {
                // Casts the AI to OpponentBossAI. Any state other than attacking plays walk.
                if (((OpponentBossAI)character.ai).aiState == AIState.attacking)
                {
                    if(GetComponent<AIBossGunAttacks>().isAttacking)
                    {
                        // A player closer than the maximum distance plays attack1, otherwise
                        // attack0. For example, distance 3 against a maximum of 5 gives attack1.
                        if (aiGun.playerDistance < aiGun.maxPlayerDistance)
                        {
                            return AnimationState.attack1;
                        }
                        else
                        {
                            return AnimationState.attack0;
                        }
                    }
                    else {
                        // When not firing, zero horizontal input plays idle0 and any direction
                        // plays walk.
                        if (character.input.HorizontalAxisDigital == 0)
                        {
                            return AnimationState.idle0;
                        }
                        else
                        {
                            return AnimationState.walk;
                        }
                    }
                }
                else
                {
                    return AnimationState.walk;
                }
            }
        }

		// 初始化参数
		public override Movement Init( Character character )
		{
			// MoveSpeed is comma-separated and its second piece is parsed as an int, so "3,5"
			// gives gunSpeed 5. A decimal value or a missing second piece throws.
			string[] moveSpeed = character.MonsterInfo.MoveSpeed.Split(',');
			gunSpeed = int.Parse(moveSpeed[1]);
            aiGun = GetComponent<AIBossGunAttacks>();
			return base.Init( character );
		}


		/// <summary>
		/// 执行动作移动
		/// </summary>
		/// <returns>The move.</returns>
		public override bool DoMove()
		{
			// Every frame uses gunSpeed.
			speed = gunSpeed;
			// Input 1 or -1 sets the x velocity and moves by speed times FrameTime, for example 5
			// times 0.02 gives 0.1 units. The character turns if it faces the other way. Input 0
			// only zeroes the velocity.
			switch (character.input.HorizontalAxisDigital )
			{
				case 1:
					character.SetVelocityX(speed);
					character.Translate(speed * TimeManager.FrameTime, 0);

					// turn the character
					if (character.LastFacedDirection != 1)
						character.SwitchDirection();
					break;

				case -1:
					character.SetVelocityX(-speed);
					character.Translate(-speed* TimeManager.FrameTime, 0);

					// turn the character
					if (character.LastFacedDirection != -1)
						character.SwitchDirection();
					break;

				default:
					character.SetVelocityX(0f);
					break;
			}
			// Always returns true.
			return true;
		}

		/// <summary>
		/// 是否需要执行动作
		/// </summary>
		/// <returns><c>true</c>, if wants control was wanted, <c>false</c> otherwise.</returns>
		public override bool WantsControl()
		{
			// Refuses while airborne or moving upward.
			if( !character.Grounded)return false;
			if (character.Velocity.y > 0)return false;
            // Only the listed gun-attack, replace-attack and idle states let the movement take
            // over; every other current animation returns false.
            switch (character.AnimationState)
            {
                case AnimationState.attackgun0:
                case AnimationState.attackgun1:
                case AnimationState.attackgun2:
                case AnimationState.attackgun3:
                case AnimationState.attackgun4:
                case AnimationState.attackgun5:
                case AnimationState.attackgun6:

                case AnimationState.replace_attackgun0:
                case AnimationState.replace_attackgun1:
                case AnimationState.replace_attackgun2:
                case AnimationState.replace_attackgun3:
                case AnimationState.replace_attackgun4:
                case AnimationState.replace_attackgun5:
                case AnimationState.replace_attackgun6:

                case AnimationState.idle0:
                case AnimationState.IDLE:
                    break;
                default:
                    return false;
            }
            return true;
		}
	}
}
