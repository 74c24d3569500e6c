/*
 * Runs the character's roll. WantsControl starts a roll when the roll button goes down, or L is
 * held, while the current movement is GroundMovementDigital, and it resets every roll flag at that
 * point. An auto-run flag holds control without input. In a manual roll DoMove moves the character
 * forward along its facing until a short ray hits ground or a wall. Releasing the button sets
 * isUp, and the roll stops on a later frame once isCanStopCrunch is also true. AnimationState
 * picks rolling, stand-up or gun clips from the same flags, and it also straightens the root bone.
 */
using System.Collections;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    ///  人物的翻滚动作
    /// </summary>
	public class GroundMovementCrunch : Movement
    {

        /// <summary>
        /// Roll speed in units per second, multiplied by FrameTime in DoMove.
        /// </summary>
        public float speed;

        /// <summary>
        /// Set in Init by casting the character's input, so the character must use
        /// SingleJoyStickInput.
        /// </summary>
        private SingleJoyStickInput input;

        /// <summary> The is run. </summary>
        public bool isRun;

        /// <summary> The is auto run. </summary>
        public bool isAutoRun;

        /// <summary> The is my run. </summary>
        public bool isMyRun;

        /// <summary> The is reverse roll. </summary>
        public bool isReverseRoll;

        /// <summary> The is roll to stand end. </summary>
        public bool isRollToStandEnd;

        /// <summary> The is auto runing. </summary>
        public bool isAutoRuning;

        /// <summary> The is roll finish. </summary>
        public bool isRollFinish;

        /// <summary> The is revert finish. </summary>
        private bool isRevertFinish;
        
        /// <summary> The is collider. </summary>
        public bool isCollider;

        /// <summary> 
        /// 下落的方向
        /// </summary>
        public float fallDir;

        /// <summary> The is up. </summary>
        public bool isUp;

        /// <summary> The is can stop crunch. </summary>
        public bool isCanStopCrunch;

        /// <summary> roll_height position </summary>

        public Transform rollHeightPos;

        // 检测翻滚高度的射线检测结果
        private RaycastHit2D[] rollPosHits = new RaycastHit2D[1];

		// 初始化参数
		public override Movement Init( Character character )
		{
			input = (SingleJoyStickInput)character.input;
            // Found by name at any depth. DoMove raycasts from it, so the child must exist.
            rollHeightPos = character.transform.FindDeepChild("rollHeightPos");
			return base.Init( character );
		}

        // 让小九回正
        public void UpToSelf()
        {
        }

		/// <summary>
		/// This getter has side effects: several branches rotate rootPos every time it is read.
		/// </summary>
		public override AnimationState AnimationState {
			get {
                // Manual roll: a rolling clip while isRun is set, then stand_up, then a gun clip
                // once isRollToStandEnd is set.
                if(!isAutoRun)
                {
                    if (isRun)
                    {
                        if (isReverseRoll)
                        {
                            return AnimationState.rolling1;
                        }
                        return AnimationState.rolling0;
                    }
                    else if (!isRollToStandEnd)
                    {
                        // 与地面垂直是的方向差 四元素结果
                        var quaternion = Quaternion.FromToRotation(character.rootPos.up, Vector2.up);
                        // 依此方向差 计算 得出新方向
                        character.rootPos.rotation = character.rootPos.rotation * quaternion;
                        // The rotation turns about z only, so the product turns rootPos until its
                        // up matches world up. A root tilted 30° is turned back by -30° before
                        // stand_up plays.
                        UpToSelf();
                        return AnimationState.stand_up;
                    }
                    else
                    {
                        // attackgun0 plus the weapon index relies on the attackgun values being
                        // consecutive; index 2 gives attackgun2.
                        AnimationState animation = AnimationState.attackgun0;

                        ChangeGunMovement change = GetComponent<ChangeGunMovement>();
                        if(change!=null)
                        {
                            animation = AnimationState.attackgun0 + change.WeaponIndex;
                        }
                        
                        return animation;
                    }
                }
                else
                {
                    // Auto run also straightens the root every time, then plays rolling1 or
                    // rolling0.
                    var quaternion = Quaternion.FromToRotation(character.rootPos.up, Vector2.up);

                    character.rootPos.rotation = character.rootPos.rotation * quaternion;
                    UpToSelf();
                    if (isReverseRoll)
                    {
                        return AnimationState.rolling1;
                    }
                    if(isRollFinish)
                    {
                    }
                    return AnimationState.rolling0;
                }
			}
		}

        /// <summary>
        /// Sets isRevertFinish one frame after the coroutine starts.
        /// </summary>
        public IEnumerator RevertStand()
        {
            yield return null;
            isRevertFinish = true;
        } 
		
        public override bool WantsControl()
        {
			// A weapon index of -1 blocks rolling, auto run included.
			if(character.GetWeaponIndex() == -1)return false;

			// Auto run keeps control with no input check.
			if (isAutoRun)
			{
				return true;
			}

            // A fresh roll clears every flag and sets only isRun and isMyRun. It can start only
            // from GroundMovementDigital.
            if (input.rollingButton.ButtonState == ButtonState.DOWN &&
               character.CurrentMovement is GroundMovementDigital)
            {
                isAutoRun = false;
                isReverseRoll = false;
                isRun = true;
                isRollToStandEnd = false;
                isAutoRuning = false;
                isRevertFinish = false;
                isRollFinish = false;
                isCollider = false;
                isMyRun = true;
                isUp = false;
                return true;
            }
            // for pc test
            else if (UnityEngine.Input.GetKey(KeyCode.L) &&
                    character.CurrentMovement is GroundMovementDigital)
            {
                // Same reset for the L key. GetKey is true on every frame the key is held, not
                // only the first.
                isAutoRun = false;
                isReverseRoll = false;
                isRun = true;
                isRollToStandEnd = false;
                isAutoRuning = false;
                isRevertFinish = false;
                isRollFinish = false;
                isCollider = false;
                isMyRun = true;
                isUp = false;
                return true;
            }
            return false;
        }

        public override bool DoMove()
        {
            // Logs on every frame of the roll.
            Debugx.Log("run rolling...");
            if (!isAutoRun)
            {
                // Rolling stops only after the button or L is released and isCanStopCrunch has been
                // set from outside.
                if (isUp && isCanStopCrunch)
                {
                    isRun = false;
                    isMyRun = false;
                    isCanStopCrunch = false;
                    return true;
                }
                else
                {
                    // A release only sets isUp; the stop check above runs on a later frame.
                    if (input.rollingButton.ButtonState == ButtonState.UP || UnityEngine.Input.GetKeyUp(KeyCode.L))
                    {
                        isUp = true;
                    }
                }
                
                if (isMyRun)
                {
                    // Casts a 2-unit ray from rollHeightPos along the facing direction against the
                    // ground and Wall layers. A one-slot buffer is enough because only the hit
                    // count is used. A hit returns before the move and before the turning switch,
                    // so the roll holds still against the obstacle.
                    int rollPosCount = Physics2D.RaycastNonAlloc(rollHeightPos.position, Mathf.Sign(character.rootPos.localScale.x) * rollHeightPos.right, rollPosHits, 2f, 1 << LayerMask.NameToLayer("ground") | 1 << LayerMask.NameToLayer("Wall"));
                    if (rollPosCount > 0)
                    {
                        return true;
                    }
                    // For example, speed 10, FrameTime 0.02 and a facing of -1 move the character
                    // -0.2 units.
                    character.Translate(Mathf.Sign(character.rootPos.localScale.x) * speed * TimeManager.FrameTime, 0);
                }
            }
            else
            {
                    // Auto run moves along fallDir and returns before the turning switch.
                    character.Translate(fallDir * speed * TimeManager.FrameTime, 0);
                    return true;
            }

            // 转向
            switch (character.input.HorizontalAxisDigital)
            {

                // Turning runs only in manual mode after the move. Zero input zeroes the x
                // velocity, but Translate has already moved the character.
                case 1:
                    // turn the character
                    if (character.LastFacedDirection != 1)
                        character.SwitchDirection();
                    break;

                case -1:
                    // turn the character
                    if (character.LastFacedDirection != -1)
                        character.SwitchDirection();
                    break;
                default:
                    character.SetVelocityX(0f);
                    break;
            }
            // Every path returns true.
            return true;
        }
    }
}
