using Spine.Unity;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// Plays the character's AnimationState on its skeletons and turns the ends and events of the
	/// animations into the movements' hooks: a switch, reload, draw, hurt, roll, stand-up or
	/// assassination finishing, and the assassination's moves.
	/// </summary>
	public class AnimationBridge : MonoBehaviour
	{
		public SkeletonAnimation skeletonAnimation;

		/// <summary> The lower body, when the character is split; some movements set its animation themselves. </summary>
		public SkeletonAnimation skeletonAnimation2;

		/// <summary> Where the next roll starts, as a part of its animation (0 to 1); used once. </summary>
		public float rollRatio;

		private Character character;

		private void Start()
		{
			character = GetComponentInParent<Character>();
			if (skeletonAnimation == null)
			{
				skeletonAnimation = GetComponentInChildren<SkeletonAnimation>();
			}
			skeletonAnimation.AnimationState.Complete += OnComplete;
			skeletonAnimation.AnimationState.Event += OnEvent;
		}

		public void Play(AnimationState state)
		{
			string name = state.ToString();
			if (skeletonAnimation.AnimationName == name)
			{
				return;
			}
			bool roll = rollRatio > 0 && (state == AnimationState.rolling0 || state == AnimationState.rolling1);
			foreach (SkeletonAnimation skeleton in new[] { skeletonAnimation, skeletonAnimation2 })
			{
				if (skeleton == null)
				{
					continue;
				}
				skeleton.AnimationName = name;
				if (roll)
				{
					Spine.TrackEntry entry = skeleton.AnimationState.GetCurrent(0);
					entry.TrackTime = rollRatio * entry.Animation.Duration;
				}
			}
			if (roll)
			{
				rollRatio = 0;
			}
		}

		private void OnEvent(Spine.TrackEntry entry, Spine.Event e)
		{
			AssassinateMovement assassinate = character.CurrentMovement as AssassinateMovement;
			if (assassinate != null)
			{
				assassinate.Move(e.Data.Name);
			}
		}

		private void OnComplete(Spine.TrackEntry entry)
		{
			string name = entry.Animation.Name;
			Movement movement = character.CurrentMovement;
			if (movement is ChangeGunMovement && name.StartsWith("replace_attackgun"))
			{
				((ChangeGunMovement)movement).CanChangeWeapon();
			}
			else if (movement is ChangeBulletMovement && name.StartsWith("change_bullet"))
			{
				((ChangeBulletMovement)movement).CanChangeBullet();
			}
			else if (movement is OpponentTakeOutGunMovement && name.StartsWith("take_out_gun"))
			{
				((OpponentTakeOutGunMovement)movement).FinishTakeOutGun();
			}
			else if (movement is OpponentDamageMovement)
			{
				((OpponentDamageMovement)movement).isStart = false;
			}
			else if (movement is GroundMovementCrunch)
			{
				EndRoll((GroundMovementCrunch)movement, name);
			}
			else if (movement is AssassinateMovement && !(movement is OpponentAssassinateMovement) && name.StartsWith("ass_"))
			{
				EndAssassination((AssassinateMovement)movement);
			}
		}

		/// <summary>
		/// A turn of a roll lets a released roll stop, the end of an auto roll (a landing) stands the
		/// hero up, and the end of standing up hands him back to walking and arms the landing check.
		/// </summary>
		private void EndRoll(GroundMovementCrunch crunch, string name)
		{
			if (name == "stand_up")
			{
				crunch.isRollToStandEnd = true;
				JumpToRoll jumpToRoll = character.GetComponentInChildren<JumpToRoll>();
				if (jumpToRoll != null)
				{
					jumpToRoll.isCanCheck = true;
				}
			}
			else if (crunch.isAutoRun)
			{
				crunch.isAutoRun = false;
				crunch.isAutoRuning = false;
				crunch.isRun = false;
				crunch.isRollToStandEnd = false;
				crunch.isRollFinish = true;
			}
			else
			{
				crunch.isCanStopCrunch = true;
			}
		}

		/// <summary>
		/// Ends the hero's assassination: the victim stops its part and dies (with no hit to report),
		/// and the hero returns to standing.
		/// </summary>
		private void EndAssassination(AssassinateMovement assassinate)
		{
			assassinate.isAssing = false;
			Character target = assassinate.assedCharacter;
			OpponentAssassinateMovement victim = target.GetComponent<OpponentAssassinateMovement>();
			if (victim != null)
			{
				victim.isStartAss = false;
			}
			if (target.State != CharacterState.Dead)
			{
				target.Die(null);
			}
			character.AnimationState = AnimationState.idle0;
		}
	}
}
