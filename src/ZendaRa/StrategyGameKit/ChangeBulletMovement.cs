/*
 * Movement state for reloading. A reload starts when isChangeBulet is set: WantsControl then hands
 * both gun bones to the animation and takes control. While it is active, DoMove walks the
 * character from the digital horizontal axis and picks the second skeleton's walk or idle clip.
 * AnimationState chooses the reload clip using the weapon index held by the ChangeGunMovement on
 * the same object. CanChangeBullet ends the reload: it reloads through the gun attacks, gives the
 * bones back to code control, clears the flag and plays a reload sound.
 */
using UnityEngine.UI;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public class ChangeBulletMovement : Movement
    {

        //移动速度
        public float speed;
        SingleJoyStickInput input;
        bool isDown;
        public bool isChangeBulet;
        AnimationState ani;
        public override Movement Init(Character character)
        {
            // The cast expects the character's input to be a SingleJoyStickInput; any other type
            // throws InvalidCastException.
            input = (SingleJoyStickInput)character.input;

            // Before base.Init stores the character, the one passed in is replaced by the
            // Character found on this object or its parents.
            character = GetComponentInParent<Character>();

            return base.Init(character);
        }
        public void CanChangeBullet()
        {

            ((GunAttacks)character.Attacks).ChangeBullet();
            character.AnimationState = AnimationState.idle0;
            // Clearing isChangeBulet stops WantsControl from taking control again on the next
            // check.
            isChangeBulet = false;
            ((GunAttacks)character.Attacks).gunRootTransform1.GetComponent<Spine.Unity.SkeletonUtilityBone>().mode = Spine.Unity.SkeletonUtilityBone.Mode.Override;
            ((GunAttacks)character.Attacks).gunRootTransform2.GetComponent<Spine.Unity.SkeletonUtilityBone>().mode = Spine.Unity.SkeletonUtilityBone.Mode.Override;

			string name = ((GunAttacks)character.Attacks).AttackData.ChangeBulletAudio;
			// The sound is the weapon's ChangeBulletAudio name with "Slow" or "Normal" appended,
			// chosen by the character's slow-time flag.
			if(character.isSlowTime)
			{
				AudioManager.Instance.PlayTone(name+"Slow");
			}else
			{
				AudioManager.Instance.PlayTone(name+"Normal");
			}
        }
        public override AnimationState AnimationState
        {
            get
            {
                int index=character.GetComponent<ChangeGunMovement>().WeaponIndex;
                // The reload animation of the current weapon, so the change_bullet values must stay
                // in order.
                ani=AnimationState.change_bullet0+index;
                return ani;
            }
        }
        public bool GetKeyDown(ref int index)
        {
            // Checks weapon buttons 0 to 6 in order and reports the first one pressed this frame;
            // index is left unchanged when none is pressed.
            for(int i=0;i<7;i++)
            {
                if(input.GetWeaponAction(i) == ButtonState.DOWN)
                {
                    index=i;
                    return true;
                }
            }
            return false;
        }

        public override bool WantsControl()
        {
            if(isChangeBulet)
            {
                // Follow mode lets the reload animation drive both gun bones until CanChangeBullet
                // sets them back to Override.
                Debug.Log("follow animation");
                ((GunAttacks)character.Attacks).gunRootTransform1.GetComponent<Spine.Unity.SkeletonUtilityBone>().mode = Spine.Unity.SkeletonUtilityBone.Mode.Follow;
                ((GunAttacks)character.Attacks).gunRootTransform2.GetComponent<Spine.Unity.SkeletonUtilityBone>().mode = Spine.Unity.SkeletonUtilityBone.Mode.Follow;

                return true;
            }
            return false;
        }

        public override void GainingControl()
        {        
        }

        public override bool LosingControl()
        {
            return false;
        }

       

        public override bool DoMove()
        {
            Debugx.Log("gunbullet...");
            // The clip on the second skeleton tracks only whether the axis is non-zero, not which
            // way it points.
            character.AnimationBridge.skeletonAnimation2.AnimationName = (character.input.HorizontalAxisDigital != 0) ? "walk0" : "idle0";
            switch (character.input.HorizontalAxisDigital)
            {
                case 1:
                    character.SetVelocityX(speed);
                    character.Translate(speed * TimeManager.FrameTime, 0, false);
                    // Facing flips only when it differs from the direction of travel, so holding a
                    // direction does not toggle it every frame.
                    if (character.LastFacedDirection != 1)
                    {
                        character.SwitchDirection();
                    }
                    break;
                case -1:
                    character.SetVelocityX(-speed);
                    character.Translate(-speed * TimeManager.FrameTime, 0, false);
                    if (character.LastFacedDirection != -1)
                    {
                        character.SwitchDirection();
                    }
                    break;
                default:
                    // With no horizontal input, sideways speed is zeroed and the character is not
                    // translated.
                    character.SetVelocityX(0);
                    break;
            }

            return true;
        }
    }
}
