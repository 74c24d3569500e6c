namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// Grounded movement.
	/// </summary>
	public class GroundMovement : Movement
	{
		/// <summary>
		/// Init the movement with the character.
		/// </summary>
		/// <param name="character"> The character gaining the movement. </param>
		public override Movement Init( Character character )
		{
			return base.Init( character );
		}

        /// <summary>
        /// Gaining control.
        /// </summary>
        public override void GainingControl()
        {
        }

		/// <summary>
		/// Losing control.
		/// </summary>
		/// <returns><c>true</c>, if control was lost, <c>false</c> otherwise.</returns>
		public override bool LosingControl()
		{
			return false;
		}

		/// <summary>
		/// State of the animation.
		/// </summary>
		/// <returns>The animation state.</returns>
		public override AnimationState AnimationState
		{
			get
			{
				// NONE here; subclasses supply the real animation.
				return AnimationState.NONE;
			}
		}

		public override bool DoMove()
		{
			return false;
		}
	}
}
