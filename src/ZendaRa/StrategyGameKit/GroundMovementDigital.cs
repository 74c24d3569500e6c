/*
 * Walks a grounded character from digital left/right input. Each DoMove call first casts three
 * short forward rays, from head, body and the listen point, against the ground and Wall layers.
 * Any ray that hits something not tagged HighGround pushes the character back and cancels forward
 * travel for that frame. Otherwise it sets the X velocity and translates by speed, then flips
 * facing to match the input. WantsControl claims control only on the ground while not rising and
 * in an idle or gun-attack animation. The AnimationState getter picks a walk or idle clip from the
 * input and the weapon index cached in Init.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	public class GroundMovementDigital : GroundMovement
	{
		//============ 变量 ============
		public float speed;//角色正常移动速度
		public float backToStandSpeed = 7f;

		//============ 变量 ============
		public override bool DoMove()
		{
			character.rootPos.rotation = Quaternion.Euler(0, 0, 0);

			// Every ray is 1.5 units long.
			float minViableDist = 1.5f;
			bool blockedForward = false;
			// Facing comes from the sign of the root scale: a negative x scale gives -1, and zero
			// counts as 1.
			int xDir = (int)Mathf.Sign(character.rootPos.localScale.x);

			int hits = Physics2D.RaycastNonAlloc(character.walkHead.position, xDir * character.walkHead.right, character.walkHeadHits, minViableDist, (1 << LayerMask.NameToLayer("ground")) | (1 << LayerMask.NameToLayer("Wall")));
			if (hits > 0 && character.walkHeadHits[0].transform.gameObject.tag != "HighGround")
			{
				// The push-back scales with the hit fraction, e.g. a hit at 0.6 of the ray with
				// xDir 1 moves -0.9 × FrameTime.
				character.Translate(-xDir * minViableDist * character.walkHeadHits[0].fraction * 
					TimeManager.FrameTime, 0);
				blockedForward = true;
			}

			// The body and listen rays repeat the head check, so up to three push-backs can add up
			// in one frame.
			hits = Physics2D.RaycastNonAlloc(character.walkBody.position, xDir * character.walkBody.right, character.walkBodyHits, minViableDist, (1 << LayerMask.NameToLayer("ground")) | (1 << LayerMask.NameToLayer("Wall")));
			if (hits > 0 && character.walkBodyHits[0].transform.gameObject.tag != "HighGround")
			{
				character.Translate(-xDir * minViableDist * character.walkBodyHits[0].fraction *
					TimeManager.FrameTime, 0);
				blockedForward = true;
			}

			hits = Physics2D.RaycastNonAlloc(character.walkListen.position, xDir * character.walkListen.right, character.walkListenHits, minViableDist, (1 << LayerMask.NameToLayer("ground")) | (1 << LayerMask.NameToLayer("Wall")));
			if (hits > 0 && character.walkListenHits[0].transform.gameObject.tag != "HighGround")
			{
				character.Translate(-xDir * minViableDist * character.walkListenHits[0].fraction * 
					TimeManager.FrameTime, 0);
				blockedForward = true;
			}
				
			// Being blocked only stops the forward move; facing still switches, so the character
			// can turn away from a wall.
			if (character.input.HorizontalAxisDigital == 1)
			{
				if (!blockedForward)
				{
					character.SetVelocityX(speed);
					character.Translate(speed * TimeManager.FrameTime, 0);
				}
				if (character.LastFacedDirection != 1) 
					character.SwitchDirection();
			}
			else if (character.input.HorizontalAxisDigital == -1)
			{
				if (!blockedForward)
				{
					character.SetVelocityX(-speed);
					character.Translate(-speed * TimeManager.FrameTime, 0);
				}
				if (character.LastFacedDirection != -1) 
					character.SwitchDirection();
			}
			else
			{
				// With no input only the velocity is zeroed; no translation happens.
				character.SetVelocityX(0);
			}
			// The return value is always true.
			return true;
		}
        //根据枚举判断本次状态情况
        public override bool WantsControl()
		{
            if (character.Grounded)
            {
                
                // Velocity.y <= 0 leaves out frames where the character is still rising, such as a
                // jump start.
                if (character.Velocity.y <= 0)
                {
                    switch (character.AnimationState)
                    {
                        case AnimationState.attackgun0:
                        case AnimationState.attackgun1:
                        case AnimationState.attackgun2:
                        case AnimationState.attackgun3:
                        case AnimationState.attackgun4:
                        case AnimationState.attackgun5:
                        case AnimationState.attackgun6:
                        case AnimationState.attackgun_empty:
                        case AnimationState.idle0:
                        case AnimationState.IDLE:
                            // Both GroundMovementCrunch and AirMovementJump must sit on the same
                            // GameObject, since they are fetched on every successful check.
                            GetComponent<GroundMovementCrunch>().isCollider = false;
                            GetComponent<AirMovementJump>().jumpStart = false;
                            return true;
                    }
                }
            }
            return false;
		}
        public ChangeGunMovement changeMovement;
        public bool isWillChangeBullet = false;
		//动画播放
		public override AnimationState AnimationState
		{
			get
			{
				switch (character.input.HorizontalAxisDigital)
				{
					case 1:
					case -1:
                        // A WeaponIndex of -1 selects the empty-handed clip.
                        if (changeMovement.WeaponIndex == -1)
                        {
                            return AnimationState.walk_empty;
                        }
                        else
                        {
                            return AnimationState.walk0;
                        }					
					default:
                        if (changeMovement.WeaponIndex == -1)
                        {
                            return AnimationState.attackgun_empty;
                        }
                        else
                        {
                            return AnimationState.idle0;
                        }
				}
			}
		}

        public override Movement Init(Character character)
        {
            // This must be cached here before the AnimationState getter reads changeMovement.
            changeMovement = GetComponent<ChangeGunMovement>();
            return base.Init(character);
        }
	}
}
