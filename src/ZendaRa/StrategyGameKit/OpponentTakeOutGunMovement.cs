using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// Opponent takes out its gun.
	/// </summary>
	public class OpponentTakeOutGunMovement : Movement
	{
		public bool isStartAss;

		private AIGunAttacks aiAttack;

		private int gunIndex;
		public override AnimationState AnimationState
		{
			get
			{
				if(!aiAttack.isTakeOutGun)
				{
					// Enum arithmetic: take_out_gun and attackgun entries must stay consecutive
					// per gun index.
					return AnimationState.take_out_gun0 + gunIndex;
				}else{
					return AnimationState.attackgun0 + gunIndex;
				}
			}
		}

        /// <summary>
        /// 拿出枪完毕之后的相关状态切换
        /// </summary>
		public void FinishTakeOutGun()
		{
			Debugx.Log ("has taken out gun");
			// Called when drawing finishes; from then the animation switches to the matching
			// attackgun state.
			aiAttack.isTakeOutGun = true;
		}

		public override Movement Init( Character character )
		{
			aiAttack = GetComponent<AIGunAttacks>();
			Movement movement = base.Init( character );
			// gunIndex is read after base.Init, and casts the AI to OpponentAI, which other AI
			// types fail.
			gunIndex = ((OpponentAI)character.ai).gunIndex;

			return movement;
		}

		/// <summary>
		/// Determines whether this instance wants control of the character.
		/// </summary>
		/// <returns><c>true</c> if this instance wants control otherwise, <c>false</c>.</returns>
		public override bool WantsControl()
		{
			if( aiAttack.isFindPlayer )
			{
				return true;
			}else{
				return false;
			}
		}

		public override bool DoMove()
		{
			return false;
		}
	}
}
