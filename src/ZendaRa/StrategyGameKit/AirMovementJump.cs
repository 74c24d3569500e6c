/*
 * Jump movement for a side-view character: while it holds control it moves the character each
 * frame, applying horizontal input or a fixed wall-jump drift, tilting the body near walls, and
 * adding gravity until landing. A jump request comes from the scene's jump button event or the K
 * key. WantsControl accepts it only when a weapon index is set and the current movement is
 * GroundMovementDigital, and GainingControl then launches through DoJump. MoveInY ends the jump
 * through LostJump once the character is grounded with zero vertical speed, which resets the
 * shared jump flags. The animation state comes from the same flags plus a short downward ground
 * probe.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public class AirMovementJump : Movement
    {

        public float speed;
        public float initialVelocity;
        public float jumpHeight;
        public float jumpHeightWithWall;
        public float jumpXSpeedWithWall;
        public float rotateSpeed;
        public float rotateSpeedWithWall;
        public float maxRotateSpeddWithWall;
        public bool jumpStart = false;

        protected float expectedJumpPeak;

        public bool showJumpStartedAnimation; // will start the animation if it is true

        private SingleJoyStickInput input;
        public bool isJumpWall = false;//是否跳在墙上
        public int jumpWallDir;//1右-1左
        public float jumpSpeed = 2f;

        /// <summary>
        /// Marks that the side rays in MoveInX found no wall; any wall hit replaces it with +1 or
        /// -1.
        /// </summary>
        private float Max_WallDistance = 9999;

        public Collision2D lastWall = null;

        public Transform fallDownPos;
        public float fallDownPreDistance = 0.2f;
        /// <summary>
        /// One-slot buffer reused by the animation ground probe, which only needs to know whether
        /// anything was hit and allocates nothing.
        /// </summary>
        protected RaycastHit2D[] fallDownHits = new RaycastHit2D[1];

        public float jumpStayTime = 2f;
        private float jumpStayTimer = 0f;
        public bool isJumpStayFinish = false;

        /// <summary>
        /// Set by the scene's jump button event and cleared by WantsControl when it reads it.
        /// </summary>
        private bool isButtonJump = false;

        /// <summary>
        /// Cached in Init; LostJump walks this array, so Init must run before any landing.
        /// </summary>
        private CharacterTouchCollider[] touchCollider;

        public bool jumpFlagWithWall = false;

        public override Movement Init(Character character)
        {
            // The cast throws if the character's input is not a SingleJoyStickInput, so this
            // movement only works with joystick input.
            input = (SingleJoyStickInput)character.input;
            // Button presses reach JumpButton only after this subscription, so presses before Init
            // are not seen.
            FightSceneView.Instance.jump += JumpButton;
            touchCollider = GetComponentsInChildren<CharacterTouchCollider>();
            return base.Init(character);

        }


        public void JumpButton()
        {
            isButtonJump = true;
        }
  
        /// <summary>
        /// Horizontal motion runs before vertical motion on each frame, and the move is always
        /// reported as handled.
        /// </summary>
        public override bool DoMove()
        {
            MoveInX();

            MoveInY();

            return true;
        }


        public override void GainingControl()
        {
            // Launches only from the ground and only when no jump is running; otherwise taking
            // control just continues the air motion.
            if (!jumpStart && character.Grounded)
            {
                DoJump();
            }
        }

        public override bool LosingControl()
        {
            // Clearing jumpStart lets WantsControl accept a new jump request later.
            jumpStart = false;
            isJumpWall = false;

            return false;
        }

        /// <summary>
        /// 是否想要获得控制权
        /// </summary>
        /// <returns></returns>
        public override bool WantsControl()
        {
            // With no weapon index (-1) no jump is requested, and a pending button press is not
            // cleared, so it stays queued.
            if (character.GetWeaponIndex() == -1)
            {
                return false;
            }

            if (jumpStart)
            {
                // A press during a jump is thrown away so it cannot start a second jump right
                // after landing.
                isButtonJump = false;
                return false;
            }

            if (isButtonJump)
            {
                // The press is cleared even when another movement is active, so in that case it is
                // lost rather than kept for later.
                isButtonJump = false;
                if (character.CurrentMovement is GroundMovementDigital)
                {
                    return true;
                }
            }

            if (Input.GetKeyDown(KeyCode.K) && character.CurrentMovement is GroundMovementDigital)
            {
                return true;
            }


            return false;
        }

        public void DoJump()
        {
            if (!isJumpWall)
            {
                // Solves v² = -2·g·h for the launch speed that peaks at jumpHeight; Gravity must
                // be negative, e.g. g = -20 and h = 2 give v = √80 ≈ 8.94, while g = 0 gives 0 and
                // positive g gives NaN.
                initialVelocity = Mathf.Sqrt(-2f * character.Gravity * jumpHeight);

                jumpStart = true;
                character.SetVelocityY(initialVelocity);
                // Only ground jumps start the X-delta calculation on an optional JumpToRoll
                // component.
                JumpToRoll jtr = GetComponent<JumpToRoll>();
                if (jtr != null) jtr.StartCalculateXDelta();
            }
            else
            {

                Debugx.Log("jump wall");
                // Wall jumps use the same formula with jumpHeightWithWall and skip JumpToRoll.
                initialVelocity = Mathf.Sqrt(-2f * character.Gravity * jumpHeightWithWall);
                jumpStart = true;
                character.SetVelocityY(initialVelocity);
            }


        }


        /// <summary>
        /// 水平速度
        /// </summary>
        /// <returns></returns>
        protected void MoveInX()
        {
            bool isBlockMoving = false;

            // Facing is the sign of the root's X scale: +1 is right and -1 is left, and a zero
            // scale gives +1 because Mathf.Sign(0) is 1.
            int dir = (int)Mathf.Sign(character.rootPos.localScale.x);
            float rayDis = 1.5f;
            // Three 1.5-unit rays from the head, body and listen points point toward the facing
            // side and test the ground and Wall layers; a hit from any of them blocks input-driven
            // X motion below.
            int hitCount = Physics2D.RaycastNonAlloc(character.walkHead.position, dir * character.walkHead.right, character.walkHeadHits, rayDis
                , 1 << LayerMask.NameToLayer("ground") | 1 << LayerMask.NameToLayer("Wall"));
            if (hitCount > 0)
                isBlockMoving = true;

            hitCount = Physics2D.RaycastNonAlloc(character.walkBody.position, dir * character.walkBody.right, character.walkBodyHits, rayDis
               , 1 << LayerMask.NameToLayer("ground") | 1 << LayerMask.NameToLayer("Wall"));
            if (hitCount > 0)
                isBlockMoving = true;

            hitCount = Physics2D.RaycastNonAlloc(character.walkListen.position, dir * character.walkListen.right, character.walkListenHits, rayDis
                , 1 << LayerMask.NameToLayer("ground") | 1 << LayerMask.NameToLayer("Wall"));
            if (hitCount > 0)
                isBlockMoving = true;


            // Wall tilting is skipped entirely while slow time is on.
            if (character.isSlowTime == false)
            {
                RaycastHit2D[] leftHits = new RaycastHit2D[1];
                RaycastHit2D[] rightHits = new RaycastHit2D[1];
                float disl = Max_WallDistance;
                float disr = Max_WallDistance;
                // 5-unit probes look for walls on each side of the character's pivot.
                int leftCount = Physics2D.RaycastNonAlloc(transform.position, Vector2.left, leftHits, 5, 1 << LayerMask.NameToLayer("Wall"));
                int rightCount = Physics2D.RaycastNonAlloc(transform.position, Vector2.right, rightHits, 5, 1 << LayerMask.NameToLayer("Wall"));
                // A left wall gives disl=1, disr=-1, so dirWall is 1 below. A right wall then
                // overwrites these to disl=-1, disr=1, so dirWall is -1, which means the right
                // side wins when both rays hit.
                if (leftCount > 0) { disl = 1; disr = -1; }
                if (rightCount > 0) { disl = -1; disr = 1; }

                if (isJumpWall)
                {
                    if (leftCount != 0 || rightCount != 0)
                    {
                        if (disl == Max_WallDistance && disr == Max_WallDistance)
                        {
                            character.rootPos.rotation *= Quaternion.Euler(0, 0, -jumpWallDir * rotateSpeed * TimeManager.FrameTime);
                        }
                        else
                        {
                            int dirWall = disl > disr ? 1 : -1;
                            // Rotates about Z against dirWall at rotateSpeedWithWall degrees per
                            // second, so a left wall turns the body clockwise.
                            character.rootPos.rotation *= Quaternion.Euler(0, 0, -dirWall * rotateSpeedWithWall * TimeManager.FrameTime);
                        }
                    }
                    else
                        character.rootPos.rotation *= Quaternion.Euler(0, 0, -jumpWallDir * rotateSpeed * TimeManager.FrameTime);
                }
                else
                {
                    if (leftCount != 0 || rightCount != 0)
                    {
                        int dirWall = disl > disr ? 1 : -1;
                        // Vector2.Angle is in degrees; the lean keeps growing only while the
                        // body's up axis is less than maxRotateSpeddWithWall degrees from world
                        // up, which caps the tilt.
                        float angle = Vector2.Angle(Vector2.up, character.rootPos.up);
                        if (angle < maxRotateSpeddWithWall)
                            character.rootPos.rotation *= Quaternion.Euler(0, 0, -dirWall * rotateSpeedWithWall * TimeManager.FrameTime);
                    }
                }

            }
            if (isJumpWall)
            {
                // During a wall jump, X motion is a fixed drift along jumpWallDir at
                // jumpXSpeedWithWall, and input only turns the character.
                character.Translate(jumpWallDir * jumpXSpeedWithWall * TimeManager.FrameTime, 0, false);
                switch (character.input.HorizontalAxisDigital)
                {
                    case (int)HorizontalDirection.Left:
                        if (character.LastFacedDirection != (int)HorizontalDirection.Left)
                            character.SwitchDirection();
                        break;

                    case (int)HorizontalDirection.Right:
                        if (character.LastFacedDirection != (int)HorizontalDirection.Right)
                            character.SwitchDirection();
                        break;

                    default:
                        break;
                }

            }
            else
            {
                switch (character.input.HorizontalAxisDigital)
                {
                    case (int)HorizontalDirection.Left:
                        // When blocked, the character still turns toward the input but keeps its
                        // previous X velocity and does not move.
                        if (isBlockMoving == false)
                        {
                            character.SetVelocityX(-speed);
                            character.Translate(-speed * TimeManager.FrameTime, 0, false);
                        }
                        if (character.LastFacedDirection != (int)HorizontalDirection.Left)
                            character.SwitchDirection();
                        break;

                    case (int)HorizontalDirection.Right:
                        if (isBlockMoving == false)
                        {
                            character.SetVelocityX(speed);
                            character.Translate(speed * TimeManager.FrameTime, 0, false);
                        }
                        if (character.LastFacedDirection != (int)HorizontalDirection.Right)
                            character.SwitchDirection();
                        break;

                    default:
                        // No input sets X velocity to zero and does not translate the character.
                        character.SetVelocityX(0);
                        break;
                }
            }
        }





        protected void MoveInY()
        {
            Debugx.Log("move Y" + character.Grounded + " " + character.Velocity.y);
            // Gravity is added while airborne or while there is still vertical speed, e.g. v =
            // 8.94, g = -20 and a 0.02 frame give v = 8.54.
            if (character.Grounded == false || character.Velocity.y != 0)//不触碰地板或有向上或向下速度
            {
                character.SetVelocityY(character.Velocity.y + character.Gravity * TimeManager.FrameTime);
            }
            else
            {
                // Being grounded with zero vertical speed ends the jump, and the translate below
                // then moves by zero.
                LostJump();
            }

            character.Translate(0, character.Velocity.y * TimeManager.FrameTime, true);
        }



        /// <summary>
        /// Sets vertical speed to zero, clears the jump and wall flags and lastWall, and returns
        /// the state to Ground, so WantsControl can accept a new jump. jumpFlagWithWall is not
        /// touched here.
        /// </summary>
        public void LostJump()
        {
            character.SetVelocityY(0);
            jumpStart = false;
            character.State = CharacterState.Ground;
            isJumpWall = false;
            isJumpStayFinish = false;
            lastWall = null;
            for (int i = 0; i < touchCollider.Length; i++)
            {
                touchCollider[i].last = null;
            }

        }


        /// <summary>
        /// 动画
        /// </summary>
        public override AnimationState AnimationState
        {
            get
            {
                if (showJumpStartedAnimation)
                {

                    // When falling or at rest, a ray of fallDownPreDistance below fallDownPos
                    // looks for ground, and a hit switches to idle0 before the character actually
                    // touches it.
                    if (character.Velocity.y <= 0)
                    {

                        int hitCount = Physics2D.RaycastNonAlloc(fallDownPos.position, Vector2.down, fallDownHits, fallDownPreDistance
                            , 1 << LayerMask.NameToLayer("ground"));
                        if (hitCount > 0)
                            return AnimationState.idle0;
                        if (jumpFlagWithWall)
                            return AnimationState.idle0;
                        return AnimationState.jump0;
                    }
                    // While rising, a wall-flag jump shows idle0 and any other jump shows jump0.
                    if (jumpFlagWithWall)
                        return AnimationState.idle0;
                    return AnimationState.jump0;

                }
                else
                {
                    // Without showJumpStartedAnimation the whole jump plays idle0.
                    return AnimationState.idle0;
                }
            }
        }
    }


}
