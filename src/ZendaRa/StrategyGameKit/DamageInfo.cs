using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// One hit: what caused it and its velocity, the body part struck, the attacker, and the blood it takes.
	/// </summary>
	public class DamageInfo
	{
		public GameObject damageCauser;
		public Vector2 damageCauserVelocity;
		public GameObject shootPart;
		public Character AttackCharacter;
		/// <summary> The attacker's current attack's Damage unless the caller sets another amount. </summary>
		public float damage;

		public DamageInfo(GameObject damageCauser, Vector2 damageCauserVelocity, GameObject shootPart, Character attackCharacter)
		{
			this.damageCauser = damageCauser;
			this.damageCauserVelocity = damageCauserVelocity;
			this.shootPart = shootPart;
			AttackCharacter = attackCharacter;
			if (attackCharacter.Attacks != null)
			{
				damage = attackCharacter.Attacks.AttackData.Damage;
			}
		}
	}
}
