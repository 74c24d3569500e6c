/*
 * Drives a pickup for the item named by itemId. Init picks its sprite from the fifth UI sprite
 * collection, and either trigger contact or solid contact with the Player hands the matching
 * GameData entry to Character.UseItem and destroys the pickup. StartToFallDown makes it a solid
 * falling body, and hitting ground freezes it back into a static trigger.
 */
using UnityEngine;
using ZendaRa.StrategyGameKit;
using ZendaRa;

public class ItemObject : PoolObject
{
	public string itemId;

	private ItemData itemData;

	private Rigidbody2D rig;

	private Collider2D itemCollider;

	private void Start()
	{
		Init();
	}

	/// <summary>
	/// Stores the id and collider only; the sprite is set by the parameterless Init that Start
	/// calls.
	/// </summary>
	public void Init(string id)
	{
		itemId = id;
		itemCollider = GetComponent<Collider2D>();
	}

	public void Init()
	{
		// itemId must parse as an integer, or int.Parse throws. Offsets 7 to 12 reuse sprites 1 to
		// 6 and offset 13 uses sprite 7: "100009" gives offset 9 and sprite 3, while "100003"
		// keeps sprite 3.
		int offset = int.Parse(itemId) - 100000;
		int spriteIndex = offset;
		if (offset >= 7 && offset <= 12)
		{
			spriteIndex = offset - 6;
		}
		if (offset == 13)
		{
			spriteIndex = 7;
		}
		GetComponentInChildren<SpriteRenderer>().sprite = ZendaRaData.Instance.spriteCollectionConfig.uiSpriteCollectionList[4].spriteList[spriteIndex];
		rig = GetComponent<Rigidbody2D>();
		itemCollider = GetComponent<Collider2D>();
	}

	private void Update()
	{
	}

	public void OnTriggerEnter2D(Collider2D collision)
	{
		Debugx.Log("ontriger");
		if (collision.tag == "Player")
		{
			Debugx.Log("ontriger : player..");
			Character player = collision.GetComponentInParent<Character>();
			itemData = GameData.Instance.itemDataDictionary[itemId];
			rig = GetComponent<Rigidbody2D>();
			// A pickup touched by a character with no blood stays in the world.
			if (player.Blood > 0f)
			{
				Debugx.Log("add a item : " + itemId);
				player.UseItem(itemData);
				DestroySelf();
			}
		}
	}

	public void DestroySelf()
	{
		Destroy(gameObject);
	}

	public void StartToFallDown()
	{
		rig = GetComponent<Rigidbody2D>();
		itemCollider = GetComponent<Collider2D>();
		// Making the collider solid lets the item rest on ground, and OnCollisionEnter2D then
		// turns it back into a trigger.
		rig.bodyType = RigidbodyType2D.Dynamic;
		rig.gravityScale = 1f;
		itemCollider.isTrigger = false;
	}

	public void OnCollisionEnter2D(Collision2D collision)
	{
		if (collision.gameObject.layer == LayerMask.NameToLayer("ground"))
		{
			rig = GetComponent<Rigidbody2D>();
			itemCollider = GetComponent<Collider2D>();
			rig.bodyType = RigidbodyType2D.Static;
			rig.gravityScale = 0f;
			itemCollider.isTrigger = true;
		}
		// While the collider is solid, trigger events don't fire, so this path handles pickup by
		// the player during the fall.
		if (collision.gameObject.tag == "Player")
		{
			Character player = collision.gameObject.GetComponentInParent<Character>();
			itemData = GameData.Instance.itemDataDictionary[itemId];
			if (player.Blood > 0f)
			{
				Debugx.Log("add a item : " + itemId);
				player.UseItem(itemData);
				DestroySelf();
			}
		}
	}
}
