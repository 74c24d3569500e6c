using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// 怪物受伤执行的动作
    /// </summary>
	public class OpponentDamageMovement : DamageMovement
    {
        /// <summary> Whether the damage movement has started. </summary>
        public bool isStart;

        /// <summary> The animation. </summary>
        protected AnimationState ani;

        /// <summary>
        /// State of the animation.
        /// </summary>
        /// <returns>The animation state.</returns>
        public override AnimationState AnimationState
		{
			get
			{
				return this.ani;
			}
		}

		/// <summary>
		/// Always reports that the character may keep moving; the damage state itself applies no
		/// motion.
		/// </summary>
		public override bool DoMove()
		{
			return true;
		}

        public override void GainingControl()
        {
        }

		public override bool LosingControl()
		{
			return false;
		}

		/// <summary>
		/// Init the movement with the character.
		/// </summary>
		/// <param name="character"> The character gaining the movement. </param>
		public override Movement Init( Character character )
		{
			return base.Init( character );
		}

        public override bool WantsControl()
		{
            // Control is wanted only while isStart is set from outside; nothing here clears it.
            if (isStart)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
	}
}
