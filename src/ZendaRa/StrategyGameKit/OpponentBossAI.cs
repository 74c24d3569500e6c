using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// The boss's mind: the same sight and walking as a gunner's, told to its AIBossGunAttacks.
	/// </summary>
	public class OpponentBossAI : OpponentAI
	{
		private AIBossGunAttacks boss;

		protected override void Start()
		{
			base.Start();
			boss = GetComponent<AIBossGunAttacks>();
		}

		protected override bool Found
		{
			get
			{
				return boss.isFindPlayer;
			}
		}

		protected override void Spot(Collider2D part)
		{
			boss.FindPlayer(part);
		}

		protected override void Lose(Collider2D part)
		{
			boss.LeavePlayer(part);
		}
	}
}
