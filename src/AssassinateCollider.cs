/*
 * Acts as one directional zone for detecting assassinations. When an enemy-tagged collider enters
 * while the owner holds a weapon and isn't already assassinating, the zone writes the target and
 * its own assDir into the parent Character's AssassinateMovement and sets isInAssRange. Leaving
 * the zone clears the flag.
 */
using UnityEngine;
using ZendaRa.StrategyGameKit;

public class AssassinateCollider : MonoBehaviour
{
	private Character character;

	private AssassinateMovement ass;

	public static bool isAss;

	public bool isInAssRange;

	public AssassinateDir assDir;

	private void Awake()
	{
		character = transform.GetComponentInParent<Character>();
		if (character != null)
		{
			ass = character.GetComponent<AssassinateMovement>();
		}
	}

	private void Update()
	{
	}

	public void OnTriggerEnter2D(Collider2D collision)
	{
		if (character.GetWeaponIndex() == -1 || collision.tag != "Enemy" || ass.isAssing)
		{
			return;
		}
		// Facing is the sign of the root's x scale. Mathf.Sign returns 1 for zero, so an unscaled
		// root counts as facing right.
		int facing = (int)Mathf.Sign(character.rootPos.localScale.x);
		// Ground zones count only while grounded: facing 1 rejects left_ground and facing -1
		// rejects right_ground.
		if ((assDir == AssassinateDir.left_ground || assDir == AssassinateDir.right_ground) && character.Grounded && ((facing == 1 && assDir != AssassinateDir.left_ground) || (-1 == facing && assDir != AssassinateDir.right_ground)))
		{
			Character target = collision.GetComponent<Character>();
			if (target != null)
			{
				isInAssRange = true;
				ass.assedCharacter = target;
				ass.assDir = assDir;
				ass.isInAssRange = true;
			}
		}
		// Every other direction counts only while airborne: facing 1 rejects left_jump and facing
		// -1 rejects right_jump.
		if (assDir != AssassinateDir.left_ground && assDir != AssassinateDir.right_ground && !character.Grounded && ((facing == 1 && assDir != AssassinateDir.left_jump) || (-1 == facing && assDir != AssassinateDir.right_jump)))
		{
			Character target = collision.GetComponent<Character>();
			if (target != null)
			{
				isInAssRange = true;
				ass.assedCharacter = target;
				ass.assDir = assDir;
				ass.isInAssRange = true;
			}
		}
	}

	public void OnTriggerExit2D(Collider2D collision)
	{
		// Only the zone whose direction is currently stored on the movement clears the flag, so
		// leaving some other zone leaves it set.
		if (character.GetWeaponIndex() != -1 && collision.CompareTag("Enemy") && ass.assDir == assDir)
		{
			ass.isInAssRange = false;
		}
	}
}
