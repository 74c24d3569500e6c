/*
 * Walks a gun-carrying opponent, at one speed with the gun put away and another with it out. Init
 * reads both speeds from MoveSpeed and the gun index from the AI. AIGunAttacks.isTakeOutGun then
 * picks both the speed and the clip. WantsControl yields once the AI finds the player, which is
 * when OpponentTakeOutGunMovement wants control, and otherwise lets the movement in only when
 * grounded, not rising, and in a gun or idle state.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// 枪兵的移动动作
    /// </summary>
	public class OpponentGroundMovementDigital : GroundMovement
    {
        private float speed;

        private float emptySpeed;

        private float gunSpeed;

        private OpponentInput input;

        private AIGunAttacks aiAttack;

        private int gunIndex;

        // 角色回到地面上之后，调用动画回到idle的速度“朝向角度修正速度”
        public float backToStandSpeed = 7;

		public override AnimationState AnimationState
		{
			get
			{
				// Moving plays walk_empty or walk0. Standing plays attackgun_empty or attackgun0
				// plus gunIndex, so gunIndex 3 gives attackgun3.
				switch (character.input.HorizontalAxisDigital )
				{
    				case 1:
    				case -1:
                        if (!aiAttack.isTakeOutGun)
                        {
                            return AnimationState.walk_empty;
                        }
                        else
                        {
                            return AnimationState.walk0;
                        }
    				default:
    					if (!aiAttack.isTakeOutGun)
                        {
                            return AnimationState.attackgun_empty;
    					} else {
    						return AnimationState.attackgun0 + gunIndex;
    					}
				}
			}
		}

		// 初始化参数
		public override Movement Init( Character character )
		{
            // These casts assume OpponentInput and OpponentAI.
            input = (OpponentInput)character.input;
            aiAttack = GetComponent<AIGunAttacks>();
            gunIndex = ((OpponentAI)character.ai).gunIndex;
            // "4,2" gives emptySpeed 4 and gunSpeed 2. Each piece is parsed as an int, so decimals
            // throw.
            string[] moveSpeed = character.MonsterInfo.MoveSpeed.Split(',');
            emptySpeed = int.Parse(moveSpeed[0]);
            gunSpeed = int.Parse(moveSpeed[1]);


			return base.Init( character );
		}

        /// <summary>
        /// 执行动作移动
        /// </summary>
        /// <returns>The move.</returns>
        public override bool DoMove()
        {
            // Chosen again every frame, so the speed changes as soon as the gun comes out.
            speed = aiAttack.isTakeOutGun ? gunSpeed : emptySpeed;
            // Input 1 or -1 sets the velocity, moves by speed times FrameTime and turns the
            // character to face that way. Input 0 only zeroes the x velocity.
            switch (character.input.HorizontalAxisDigital)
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
                    character.Translate(-speed * TimeManager.FrameTime, 0);

                    // turn the character
                    if (character.LastFacedDirection != -1)
                        character.SwitchDirection();
                    break;

                default:
                    character.SetVelocityX(0f);
                    break;
            }

            return true;
        }

		/// <summary>
        /// 是否需要执行动作
        /// </summary>
        /// <returns><c>true</c>, if wants control was wanted, <c>false</c> otherwise.</returns>
        public override bool WantsControl()
        {
			if( !character.Grounded)return false;
			if (character.Velocity.y > 0)return false;
            // Once the player is found, this movement gives way.
            if (aiAttack.isFindPlayer)return false;
            // Only the listed gun-attack, replace-attack and idle states allow walking; any other
            // current animation returns false.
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
