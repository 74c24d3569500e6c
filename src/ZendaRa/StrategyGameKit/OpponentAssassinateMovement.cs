/*
 * Plays the victim's side of an assassination. It keeps the player class's fields but picks its
 * clip from its own x scale, not the victim's. WantsControl waits for isStartAss, which the
 * player's AssassinateMovement sets along with assDir. Move and DoMove do nothing, so the victim
 * stays in place while the clip plays.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	public class OpponentAssassinateMovement : AssassinateMovement
	{
		/// <summary>
		/// Set by AssassinateMovement.WantsControl. Nothing in this class clears it, so once it is
		/// set WantsControl keeps returning true.
		/// </summary>
		public bool isStartAss;

		public override AnimationState AnimationState
		{
			get
			{
				float dir = Mathf.Sign (transform.localScale.x);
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

		public override bool WantsControl()
		{
			if( isStartAss )
			{
				return true;
			}else
			{
				return false;
			}
		}

		public override void Move(string eventName,bool isStart = true)
		{
		}

		public override bool DoMove ()
		{
			return false;
		}

	}

}
