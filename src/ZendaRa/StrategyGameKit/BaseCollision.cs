using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// The character's contact with the ground layer, measured by a ray down from its feet.
	/// </summary>
	public class BaseCollision
	{
		/// <summary> The ray starts this far above the feet, so feet resting on the ground still see it. </summary>
		private const float Skin = 0.1f;
		/// <summary> Feet at most this far above the ground count as grounded. </summary>
		private const float GroundedGap = 0.05f;

		private readonly Character character;
		private readonly RaycastHit2D[] hits = new RaycastHit2D[1];

		public BaseCollision(Character character)
		{
			this.character = character;
		}

		/// <summary>
		/// How far the ground lies below the feet, looking at most range down; infinity when it is farther.
		/// </summary>
		public float GroundDistance(float range)
		{
			Vector2 origin = (Vector2)character.feetPos.position + Vector2.up * Skin;
			int count = Physics2D.RaycastNonAlloc(origin, Vector2.down, hits, range + Skin, 1 << LayerMask.NameToLayer("ground"));
			return count > 0 ? hits[0].distance - Skin : float.PositiveInfinity;
		}

		public bool IsGrounded()
		{
			return GroundDistance(GroundedGap) <= GroundedGap;
		}
	}
}
