/*
 * Movement state for switching weapons. Init gathers every Attacks component on the character and
 * every GunManager among its children, and publishes this instance through the static Instance.
 * WantsControl takes control when a weapon button press or a pending pickup names a weapon that is
 * both different from the current one and listed among the player's weapons. It then disables the
 * old attacks, enables and initialises the chosen ones, binds their GunManager and sets isDown.
 * While it is active, DoMove lets the character walk. CanChangeWeapon clears isDown and returns
 * the gun bones to code control.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;

namespace ZendaRa.StrategyGameKit
{
    public class ChangeGunMovement : Movement
    {
        /// <summary>
        /// Holds whichever instance ran Init most recently.
        /// </summary>
        public static ChangeGunMovement Instance;
        //移动速度
        public float speed;
        public List<Attacks> attackList = new List<Attacks>();
        List<GunManager> gunManagerList = new List<GunManager>();
        SingleJoyStickInput input;
        bool isDown;
		public bool isPickUp;
		public int pickWeaponIndex;
        /// <summary>
        /// -1 means no weapon is selected yet, so the first press of any index counts as a change.
        /// </summary>
        int weaponIndex = -1;
        AnimationState ani;

        public override Movement Init(Character character)
        {
            Instance = this;
            input = (SingleJoyStickInput)character.input;

            character = GetComponentInParent<Character>();

            // WantsControl uses one weapon index for both attackList and gunManagerList, so the
            // order of each must match the button numbering.
            attackList.AddRange(character.GetComponents<Attacks>());

            gunManagerList.AddRange(character.GetComponentsInChildren<GunManager>());
            // Ends any attack in progress before the first weapon is chosen.
            character.FinishedAttack();
            return base.Init(character);
        }
        public void CanChangeWeapon()
        {
            
            // Clearing isDown allows further switches and switches AnimationState back to the
            // attackgun clip.
            isDown = false;
            ((GunAttacks)character.Attacks).gunRootTransform1.GetComponent<Spine.Unity.SkeletonUtilityBone>().mode = Spine.Unity.SkeletonUtilityBone.Mode.Override;
            ((GunAttacks)character.Attacks).gunRootTransform2.GetComponent<Spine.Unity.SkeletonUtilityBone>().mode = Spine.Unity.SkeletonUtilityBone.Mode.Override;



        }
        public override AnimationState AnimationState
        {
            get
            {
				if (!isDown)
				{
					// The weapon's attackgun animation before the switch, its replace_attackgun one
					// while it is in progress.
					ani=AnimationState.attackgun0+WeaponIndex;
				}else
				{
					ani=AnimationState.replace_attackgun0+WeaponIndex;
				}
                return ani;
            }
        }

        public int WeaponIndex
        {
            get { return weaponIndex; }
            set
            {
                weaponIndex = value;
                // Setting the index also tells FightSceneView to show the new gun.
                FightSceneView.Instance.UpdateGun(weaponIndex);

            }
        }
        public bool IsDown
        {
            get { return isDown; }
            set { isDown = value; }
        }
        public void AddBullet(int index, int num)
        {
            ((GunAttacks)attackList[index]).MaxBulletNum += num;
        }
        public bool GetKeyDown(ref int index)
        {
			// A pending pickup takes priority over button presses.
			if (isPickUp)
			{
				index = pickWeaponIndex;
				return true;
			}
            for (int i = 0; i < 7; i++)
            {
                if (input.GetWeaponAction(i) == ButtonState.DOWN)
                {
                    index = i;
                    return true;
                }
            }

            return false;
        }

        public override bool WantsControl()
        {
            int changeIndex = 0;
            // A press only counts when it names a different weapon and no switch is already
            // running.
            if (GetKeyDown(ref changeIndex) && WeaponIndex != changeIndex && !isDown)
            {

                int weaponCount = CustomData.Instance.dataUnion.currWeapon.Count;
                // Owned weapons are stored as strings of 1000 plus the index; e.g. index 2 must
                // appear as "1002", or the switch is refused.
                if (!CustomData.Instance.dataUnion.currWeapon.Contains("" + (1000 + changeIndex)))
                {
                    isPickUp = false;
                    return false;
                }
                WeaponIndex = changeIndex;

                // Only the selected Attacks stays enabled.
                if (character.Attacks != null)
                {
                    character.Attacks.enabled = false;
                }
                character.Attacks = attackList[WeaponIndex];
                character.Attacks.enabled = true;
                character.Attacks.Init(character);
                character.GunManager = gunManagerList[WeaponIndex];
                ((GunAttacks)character.Attacks).gunManager = character.GunManager;
                character.GunManager.Init();
				// A pickup keeps the gun bones in their current mode; a button switch hands them
				// to the animation.
				if (!isPickUp)
				{
               		((GunAttacks)character.Attacks).gunRootTransform1.GetComponent<Spine.Unity.SkeletonUtilityBone>().mode = Spine.Unity.SkeletonUtilityBone.Mode.Follow;
                	((GunAttacks)character.Attacks).gunRootTransform2.GetComponent<Spine.Unity.SkeletonUtilityBone>().mode = Spine.Unity.SkeletonUtilityBone.Mode.Follow;

				}
				isPickUp = false;
                // isDown marks a switch in progress: it blocks further switches and selects the
                // replace_attackgun clip until CanChangeWeapon clears it.
                isDown = true;
                return true;
            }
            // A refused pickup is dropped, so weapon presses count again.
            isPickUp = false;
            return false;
        }
		//捡到武器
		public void PickUpWeapon(int index)
		{
			// Clearing isDown lets the pickup pass WantsControl even if a switch was still
			// running.
			isDown=false;
			isPickUp=true;
			pickWeaponIndex=index;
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

            // Walking works as in the reload state: the clip follows whether there is any
            // horizontal input, and facing flips only on a change of direction.
            character.AnimationBridge.skeletonAnimation2.AnimationName = (character.input.HorizontalAxisDigital != 0) ? "walk0" : "idle0";
            switch (character.input.HorizontalAxisDigital)
            {
                case 1:
                    character.SetVelocityX(speed);
                    character.Translate(speed * TimeManager.FrameTime, 0, false);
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
                    character.SetVelocityX(0);
                    break;
            }

            return true;
        }
    }
}
