/*
 * Handles an opponent's death. Dead is the entry point. It disables the collider and stores the
 * damage info. It restores gravity on every child rigidbody and pushes the hit part with a kill
 * force. It posts a win or plays a sound by character id, pays out gold, and switches the hinge
 * joints to a ragdoll. It then rolls for an item drop and schedules the object's destruction.
 * WantsControl needs both zero or less blood and stored damage info, so Dead must run with
 * non-null info before the movement can take over.
 */
using System.Collections;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	public class OpponentDeathMovement : Movement
	{
		/// <summary>
		/// Stored by Dead; WantsControl returns false while it is null.
		/// </summary>
		public DamageInfo damageInfo;

		private bool isDeadth = false;

		/// <summary>
		/// Set to idle0 in Init and not changed in this class, so AnimationState returns idle0.
		/// </summary>
		private AnimationState animation;

        /// <summary>
        /// Seconds DestroySelf waits before destroying the GameObject.
        /// </summary>
        public float destoryTime = 3;

		public override Movement Init( Character character )
		{
			animation = AnimationState.idle0;
			return base.Init( character );
		}
	
		public override AnimationState AnimationState
		{
			get
			{
				return animation;
			}
		}

		public override bool WantsControl()
		{
			// Both conditions are needed: no blood left and damage info already stored.
			if( character.Blood <= 0 )
			{
                if (damageInfo == null)
                {
                    return false;
                }
				return true;
			}else{
				return false;
			}
		}

        public void Dead(DamageInfo damageInfo)
        {
            // Disables the root collider first; the child colliders are made solid later by
            // EnableCollier.
            GetComponent<Collider2D>().enabled = false;
            this.damageInfo = damageInfo;
            if (damageInfo != null)
            {
                RebackToNormalGravity();
                // 死亡后力的作用
                Rigidbody2D rigidbody = damageInfo.shootPart.GetComponent<Rigidbody2D>();
                if (rigidbody != null)
                {
                    // The force is the normalized causer velocity times 10000 times KillPower. For
                    // example, direction (3,4) with KillPower 2 gives (0.6,0.8) times 20000, that
                    // is (12000,16000).
                    rigidbody.AddForce(damageInfo.damageCauserVelocity.normalized * 10000 * damageInfo.AttackCharacter.Attacks.AttackData.KillPower);
                    // CharacterId must parse as an int. Ids above 200 post GameWin and set the
                    // progress value; other ids play one of three damage sounds, because
                    // Random.Range(1,4) with ints gives 1 to 3.
                    if (int.Parse(character.CharacterId) > 200)
                    {
						XJEventManager.Instance.PostNotification("GameWin", this, null);
                        GameData.Instance.profileList[0].MainMissionProgress = "101";
                    }
                    else
                    {
                        int soundIndex = Random.Range(1, 4);
						AudioManager.Instance.PlayTone("OpponentDamage" + soundIndex.ToString());
                    }
                }
				EnableCollier();
            }
            else
            {
                RebackToNormalGravity();
                EnableCollier();
                int soundIndex = Random.Range(1, 4);
				AudioManager.Instance.PlayTone("OpponentDamage" + soundIndex.ToString());
            }
            // Gold is added on both paths; the cast to int drops any fraction of Coin.
            GameData.Instance.profileList[0].Gold += (int)character.MonsterInfo.Coin;
            if (character.CharacterId == "1001")
            {
                AudioManager.Instance.PlayTone("Boss1Dead");
            }
            if (character.CharacterId == "1000")
            {
                AudioManager.Instance.PlayTone("Boss2Dead");
            }
            // Joints on objects named "up" are turned off and all others turned on, so the body
            // hangs as a ragdoll.
            HingeJoint2D[] joints = character.GetComponentsInChildren<HingeJoint2D>();
            for (int i = 0; i < joints.Length; i++)
            {
                if (joints[i].gameObject.name == "up")
                {
                    joints[i].enabled = false;
                }
                else
                {
                    joints[i].enabled = true;
                }
            }
            // Turning off the Animator leaves the bones to physics.
            character.GetComponentInChildren<Animator>().enabled = false;
            // 掉落物品
            string[] items = GameData.Instance.monsterDataDictionary[character.CharacterId].DropItem;
            // DropItem must have at least two entries, and the second must parse as an int.
            int randomNum = Random.Range(0, 100);
            // DropItem holds the item id at index 0 and a chance at index 1; Range(0,100) gives 0
            // to 99, so a chance of 30 drops on 30 of 100 rolls.
            if (randomNum < int.Parse(items[1]))
            {
                // Takes a pooled item and places it 4 units above the body.
                GameObject droppedItem = ResourceManager.Instance.GetObjectFromPool("Prefab/ItemObject/ItemObject", true, 10, typeof(ItemObject), false);
                droppedItem.transform.position = character.transform.position+ Vector3.up*4;
                ItemObject itemObject = droppedItem.GetComponent<ItemObject>();
                itemObject.itemId = items[0];
                Debugx.Log(items[0]);
                if (itemObject != null)
                {
                    itemObject.StartToFallDown();
                }
            }

            Debugx.Log("ass....test...");
            // Starts the coroutine by name, so the method name must stay DestroySelf.
            StartCoroutine("DestroySelf");
        }

        IEnumerator DestroySelf()
        {
            yield return new WaitForSeconds(destoryTime);
            Destroy(this.gameObject);
        }

        /// <summary>
        /// 更改刚体属性，还原初始状态
        /// </summary>
        public void RebackToNormalGravity()
        {
            // Applies to every child rigidbody: gravity scale 1 and the named layer.
            Rigidbody2D[] rigidbodys = character.GetComponentsInChildren<Rigidbody2D>();
            for (int i = 0; i < rigidbodys.Length; i++)
            {
                rigidbodys[i].gravityScale = 1;
                rigidbodys[i].gameObject.layer = LayerMask.NameToLayer("OppoentSelf");
            }
        }

		public  void EnableCollier(){
			// Find looks only at direct children, so "Spine Animation" must sit directly under the
			// root.
			Collider2D[] colliders = character.transform.Find("Spine Animation").GetComponentsInChildren<Collider2D>();
			for (int i = 0; i < colliders.Length; i++)
			{
				colliders[i].isTrigger = false;
			}
		}
     }
}
