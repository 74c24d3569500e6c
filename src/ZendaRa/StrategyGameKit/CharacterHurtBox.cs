using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// A body part's hit area: it hands the damage it takes to its character, as the part that was hit.
	/// </summary>
	public class CharacterHurtBox : MonoBehaviour
	{
		private Character character;

		public Character Character
		{
			get
			{
				if (character == null)
				{
					character = GetComponentInParent<Character>();
				}
				return character;
			}
		}

		public void Damage(DamageInfo info)
		{
			if (info.shootPart == null)
			{
				info.shootPart = gameObject;
			}
			Character.Damage(info);
		}
	}
}
