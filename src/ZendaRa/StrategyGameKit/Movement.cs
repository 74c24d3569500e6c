using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	/// <summary> 
	/// Base movement state of a character.
	/// </summary>
	public class Movement : MonoBehaviour
	{
        /// <summary>
        /// Filled by Init from the character; every subclass reads these, so Init must run before
        /// any other member is used.
        /// </summary>
        protected BaseCollision baseCollision;
        protected Character character;
        /// <summary>
        /// Never assigned here; subclasses that leave it at its default compare that default
        /// against the character's state.
        /// </summary>
        protected CharacterState State;


		/// <summary>
		/// Gets the facing direction of the movement, -1, or 1. 0 if this value shouldn't be modified.
		/// </summary>
		/// <value>The facing direction.</value>
		public virtual int FacingDirection
		{
			get
			{
				// Zero means this movement leaves the facing direction alone; subclasses return -1
				// or 1 to force it.
				return 0;
			}
		}

		/// <summary>
		/// Whether or not the character graphic should snap to the ground while in this movement.
		/// </summary>
		/// <value><c>true</c> if snap to ground; otherwise, <c>false</c>.</value>
		public virtual bool ShouldSnapToGround
		{
			get
			{
				return true;
			}
		}

        /// <summary>
        /// The animation to play while doing the movement.
        /// </summary>
        /// <value>The name of the animation state to check.</value>
        public virtual AnimationState AnimationState
		{
			get
			{
				return AnimationState.idle0;
			}
		}

		/// <summary>
		/// Init the movement with the character.
		/// </summary>
		/// <param name="character"> The character gaining the movement. </param>
		public virtual Movement Init( Character character )
		{
			this.character = character;
			this.baseCollision = character.BaseCollision;

			return this;
		}

        /// <summary>
        /// Reset the movement when exiting it.
        /// </summary>
        public virtual void Reset()
        {
        }

        /// <summary>
        /// Does the move if this is the active movement state.
        /// </summary>
        /// <returns><c>true</c>, if character can move afterwards, <c>false</c> otherwise.</returns>
        public virtual bool DoMove()
        {
            // Returning false from the base lets the caller treat an inactive movement as not
            // allowing further motion this frame.
            return false;
        }

		/// <summary>
		/// On damage taken.
		/// </summary>
		/// <param name="info">Damage info.</param>
		public virtual void DoDamage( DamageInfo info )
		{
        }

		/// <summary>
		/// Do death
		/// </summary>
		public virtual void DoDeath( DamageInfo info )
		{
		}

		/// <summary>
		/// On gaining control, first step of movement aquisition
		/// </summary>
		public virtual void GainingControl()
		{
		}

		/// <summary>
		/// On losing control, completion of movement aquisition.
		/// </summary>
		/// <returns><c>true</c>, if control was lost by the current movement, <c>false</c> otherwise.</returns>
		public virtual bool LosingControl()
		{
			return false;
		}

        /// <summary>
        /// Wants to acquire control of the character.
        /// </summary>
        /// <returns><c>true</c>, if control is wanted, <c>false</c> otherwise.</returns>
        public virtual bool WantsControl()
		{
			return false;
		}

		/// <summary>
		/// Same state, this is used when the AI has overriden the character, and wants the other states to know.
		/// </summary>
		/// <returns><c>true</c>, if state is the same, <c>false</c> otherwise.</returns>
		public virtual bool AIMatchCharacterState()
		{
			// Compares this movement's own state field with the character's current state, so it
			// only matches once a subclass has set State.
			if( State == character.State )
				return true;

			return false;
		}

        public virtual void SetDirection(Vector2 direction)
        {
        }

        /// <summary>
        /// On hitting a character.
        /// </summary>
        /// <param name="character">Character.</param>
        /// <param name="info">Info.</param>
        public virtual void HitCharacter(Character character, DamageInfo info)
        {
        }

        public virtual void SwitchDirection()
        {
        }

        /// <summary>
        /// Overridden to return true by movements that must keep control once taken, such as the
        /// player death state.
        /// </summary>
        public virtual bool ForceMaintainControl()
        {
            return false;
        }

        public virtual int AnimationPriority
        {
            get
            {
                return 0;
            }
        }
        /// <summary>
        /// Zero is an empty mask, so by default this movement collides with no layer.
        /// </summary>
        public virtual LayerMask GetCollisionLayerMask()
        {
            return 0;
        }
    }

    /// <summary>
    /// Plain name and description pair; both are fixed at construction since the setters are
    /// protected.
    /// </summary>
    public class MovementInfo
    {
        public MovementInfo(string name, string description)
        {
            Name = name;
            Description = description;
        }

        public string Name { get; protected set; }
        public string Description { get; protected set; }
    }
}
