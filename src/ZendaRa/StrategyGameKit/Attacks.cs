using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// Base attack of a character. The character asks WantsAttack each frame and then calls Attack;
	/// the attack ends with FinishAttack. Cooldown slot i counts down from CoolDownTimes[i].
	/// </summary>
	public class Attacks : Movement
	{
		[HideInInspector]
		public AttackData AttackData;

		public float[] CoolDownTimes = new float[1];

		protected float[] cooldownTimers;

		/// <summary>
		/// Fraction used as a margin: the physics gun's reach gap and the shot jitter.
		/// </summary>
		protected float MaxScreenBoundGap = 0.2f;

		public override Movement Init(Character character)
		{
			cooldownTimers = new float[CoolDownTimes.Length];
			return base.Init(character);
		}

		public virtual void InitAttack()
		{
		}

		public virtual bool WantsAttack()
		{
			return false;
		}

		public void Attack()
		{
			DoAttack(AttackData);
		}

		protected virtual void DoAttack(AttackData attackData)
		{
		}

		public virtual void FinishAttack()
		{
			character.FinishedAttack();
		}
	}
}
