/*
 * Drives a pooled projectile fired by a Character. Init must run each time it is taken out, to
 * reset hit tracking and the collider and to start a 5-second timeout that hands it back to
 * ResourceManager's pool. While it flies, FixedUpdate turns it along its velocity. On trigger
 * contact it damages a foreign hurtbox, sparks on ground or walls, or pushes a MoveItem, and after
 * each hit it destroys itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class Bullet : PoolObject
{
	private Rigidbody2D rigidbody2D;

	private SpriteRenderer spriteRenderer;

	public Character character;

	/// <summary>
	/// Records which characters this shot has already damaged, so a character with several
	/// hurtboxes takes damage once. Init clears it so a reused bullet can hit again.
	/// </summary>
	private HashSet<GameObject> hitCharacters = new HashSet<GameObject>();

	public Rigidbody2D Rigidbody2D => rigidbody2D;

	public SpriteRenderer SpriteRenderer => spriteRenderer;

	public void Init()
	{
		hitCharacters.Clear();
		rigidbody2D = GetComponent<Rigidbody2D>();
		spriteRenderer = GetComponent<SpriteRenderer>();
		Collider2D bulletCollider = GetComponent<Collider2D>();
		if (bulletCollider != null)
		{
			// Turns the collider back on in case DestroySelf disabled it.
			bulletCollider.enabled = true;
		}
		// Stopping coroutines first keeps an earlier timeout from returning a reused bullet early.
		StopAllCoroutines();
		StartCoroutine("RecoverSelf");
	}

	public IEnumerator RecoverSelf()
	{
		yield return new WaitForSeconds(5f);
		ResourceManager.Instance.ReturnObjectToPool(gameObject, false);
	}

	public virtual void DestroySelf()
	{
		Collider2D bulletCollider = GetComponent<Collider2D>();
		if (bulletCollider != null)
		{
			bulletCollider.enabled = false;
		}
		Destroy(gameObject);
	}

	public void FixedUpdate()
	{
		// FromToRotation from right to velocity gives the heading in degrees; a velocity of (0,1)
		// yields 90, pointing the sprite upward.
		rigidbody2D.rotation = Quaternion.FromToRotation(Vector3.right, rigidbody2D.velocity).eulerAngles.z;
	}

	public void OnTriggerEnter2D(Collider2D collision)
	{
		CharacterHurtBox hurtBox = collision.GetComponent<CharacterHurtBox>();
		if (hurtBox != null)
		{
			// Hurtboxes of the shooter itself are ignored so the bullet can't hit its owner at
			// spawn.
			if (hurtBox.Character == character)
			{
				return;
			}
			HitCharacter(hurtBox);
			DestroySelf();
		}
		// These checks are independent ifs, not else-ifs, so every matching branch runs for one
		// collider.
		if (collision.gameObject.layer == LayerMask.NameToLayer("ground") || collision.gameObject.layer == LayerMask.NameToLayer("Wall"))
		{
			HitGround(collision.gameObject);
			DestroySelf();
		}
		if (collision.gameObject.layer == LayerMask.NameToLayer("MoveItem"))
		{
			HitMoveItem(collision.gameObject);
			DestroySelf();
		}
	}

	public virtual void HitCharacter(CharacterHurtBox hurtBox)
	{
		if (!hitCharacters.Contains(hurtBox.Character.gameObject))
		{
			hitCharacters.Add(hurtBox.Character.gameObject);
			// The bullet's velocity goes into the damage info along with the shooting character.
			DamageInfo damageInfo = new DamageInfo(null, rigidbody2D.velocity, null, character);
			hurtBox.Damage(damageInfo);
			if (character.CharacterId == "1001")
			{
				Singleton<ParticleManager>.Instance.PlayEffect("Fire/Fire", transform.position, null, character.FacingDirection, false);
				AudioManager.Instance.PlayTone("BombDamage");
			}
		}
	}

	public virtual void HitGround(GameObject groundObj)
	{
		if (spriteRenderer.enabled)
		{
			GameObject effect = Singleton<ParticleManager>.Instance.PlayEffect("Blink/Blink", transform.position, null, character.FacingDirection, false);
			// The int overload of Random.Range excludes its upper bound, so soundIndex is 1 and
			// the tone names are AttackGround1Slow or AttackGround1Normal.
			int soundIndex = UnityEngine.Random.Range(1, 2);
			if (character.isSlowTime)
			{
				AudioManager.Instance.PlayTone("AttackGround" + soundIndex + "Slow");
			}
			else
			{
				AudioManager.Instance.PlayTone("AttackGround" + soundIndex + "Normal");
			}
			Vector2 normalized = rigidbody2D.velocity.normalized;
			effect.transform.rotation = Quaternion.FromToRotation(Vector3.right, normalized);
		}
	}

	public virtual void HitMoveItem(GameObject moveItem)
	{
		if (spriteRenderer.enabled)
		{
			Rigidbody2D itemBody = moveItem.GetComponent<Rigidbody2D>();
			if (itemBody != null)
			{
				// The impulse uses the unit direction times 50, so its strength doesn't depend on
				// bullet speed; applying it at the bullet's position can also spin the item.
				itemBody.AddForceAtPosition(rigidbody2D.velocity.normalized * 50f, transform.position, ForceMode2D.Impulse);
			}
		}
	}
}
