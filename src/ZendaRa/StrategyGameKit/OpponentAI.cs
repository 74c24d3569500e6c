using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// An enemy gunner's mind: each frame it looks ahead for the hero, tells its AIGunAttacks when
	/// he comes into or leaves its sight, and walks through OpponentInput: to and fro on its beat
	/// while moving, toward the hero while attacking, and, a pause after losing him, on a beat
	/// around where it saw him last.
	/// </summary>
	public class OpponentAI : MonoBehaviour
	{
		public AIState aiState = AIState.moving;

		/// <summary> Weapon number of the draw, walk and aim animations (take_out_gun0 + gunIndex). </summary>
		public int gunIndex;

		/// <summary> The sight: a box this long ahead of the feet and this high. </summary>
		public float sightRange = 10;
		public float sightHeight = 3;

		/// <summary> The beat: how far from its start it walks before turning. </summary>
		public float patrolRange = 3;

		/// <summary> While attacking it walks toward the hero until this close. </summary>
		public float keepDistance = 2;

		/// <summary> Seconds it stands after losing the hero before it walks again. </summary>
		public float thinkTime = 1;

		protected Character character;
		private OpponentInput input;
		private AIGunAttacks gun;
		private Collider2D seen;
		private float homeX;
		private float thinkTimer;
		private readonly RaycastHit2D[] hits = new RaycastHit2D[16];

		protected virtual void Start()
		{
			character = GetComponent<Character>();
			input = GetComponent<OpponentInput>();
			gun = GetComponent<AIGunAttacks>();
			homeX = transform.position.x;
		}

		private void Update()
		{
			if (character.Blood <= 0)
			{
				input.horizontalAxisDigital = 0;
				return;
			}
			Collider2D sighted = Look();
			if (sighted != null && !Found)
			{
				Spot(sighted);
			}
			else if (sighted == null && Found)
			{
				// The beat moves to where the hero was last seen, so it goes looking there.
				homeX = seen.transform.position.x;
				thinkTimer = 0;
				Lose(seen);
			}
			if (sighted != null)
			{
				seen = sighted;
			}
			input.horizontalAxisDigital = Steer();
		}

		/// <summary>
		/// A hurt box of the living hero (tagged Player) inside the sight box ahead, or null.
		/// </summary>
		private Collider2D Look()
		{
			float dir = character.LastFacedDirection;
			Vector2 centre = new Vector2(transform.position.x + dir * sightRange / 2, transform.position.y + sightHeight / 2);
			int count = Physics2D.BoxCastNonAlloc(centre, new Vector2(sightRange, sightHeight), 0, Vector2.zero, hits, 0, ~0);
			for (int i = 0; i < count; i++)
			{
				CharacterHurtBox box = hits[i].collider.GetComponent<CharacterHurtBox>();
				if (box != null && hits[i].collider.tag == "Player" && box.Character.Blood > 0)
				{
					return hits[i].collider;
				}
			}
			return null;
		}

		protected virtual bool Found
		{
			get
			{
				return gun.isFindPlayer;
			}
		}

		protected virtual void Spot(Collider2D part)
		{
			gun.FindPlayer(part.GetComponent<CharacterHurtBox>().Character.transform);
		}

		protected virtual void Lose(Collider2D part)
		{
			gun.LeavePlayer(part.transform);
		}

		private int Steer()
		{
			int facing = character.LastFacedDirection;
			switch (aiState)
			{
				case AIState.attacking:
					float gap = seen.transform.position.x - transform.position.x;
					return Mathf.Abs(gap) > keepDistance ? (int)Mathf.Sign(gap) : 0;
				case AIState.thinging:
					thinkTimer += Time.deltaTime;
					if (thinkTimer < thinkTime)
					{
						return 0;
					}
					aiState = AIState.moving;
					goto default;
				default:
					float away = transform.position.x - homeX;
					return Mathf.Abs(away) >= patrolRange && Mathf.Sign(away) == facing ? -facing : facing;
			}
		}
	}
}
