/*
 * Pooled bullet. CreateProjectile takes one from the pool, places and aims it along the shot, and
 * calls Init. Init resets per-shot state, gives it a dynamic body moving at the shot velocity and
 * schedules its return to the pool. Each Update overlaps a box or circle at its position and acts
 * on the first hit that matters. Ground ends the bullet through HitGround and a Defence-layer
 * object through HitDefence. A character's hurt box launches the configured damage boxes and,
 * depending on the pass-through type, may stop it through HitOpponent. The base Hit methods only
 * disable the component, which stops Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace ZendaRa.StrategyGameKit
{
    // 子弹基类，变量顺序不要修改
    public class Projectile : PoolObject
    {
        //最大碰撞物品数量
        const int MAX_HIT = 10;
        //目标地面图层
        protected int targetGroundLayer;
        //子弹碰撞层
        protected int layerMask;
        //撞击到防弹的地面
        protected bool isHitDefence;
        /// <summary>
        /// Instance IDs of characters already hit, so that one pass does not damage the same
        /// character twice.
        /// </summary>
        protected HashSet<int> targetHashSet;

        /// <summary>
        /// Travel time is distance divided by speed; e.g. 12 units at 6 per second gives 2, and a
        /// speed of zero gives infinity rather than an exception.
        /// </summary>
        protected float duration;
        protected Rigidbody2D rgdbody2D;
        protected SpriteRenderer spriteRenderer;
        protected Character character;
        protected Collider2D collider2D;
        protected ProjectileData projectileData;
        protected RaycastHit2D[] raycastHit2DArray;
        protected string[] damageBoxArray;
        private int groundLayerId;
        private int defenceLayerId;
        /// <summary>
        /// Counts characters passed through by a DamagePass bullet; reset on every Init and
        /// whenever the limit is reached.
        /// </summary>
        private int currPassiveNum;
        /// <summary>
        /// Facing passed to effects and damage boxes; CreateProjectile sets it before Init, and
        /// Init leaves it alone.
        /// </summary>
        private int direction;

        public Rigidbody2D Rigidbody2D
        {
            get
            {
                return rgdbody2D;
            }
        }
        public SpriteRenderer SpriteRenderer
        {
            get
            {
                return spriteRenderer;
            }
        }
        public Character Character
        {
            get
            {
                return character;
            }
        }
        public Collider2D Collider2D
        {
            get
            {
                return collider2D;
            }
        }
        public ProjectileData ProjectileData
        {
            get
            {
                return projectileData;
            }
        }
        /// <summary>
        /// Component lookups happen once per pooled object and are kept when it is reused.
        /// </summary>
        public override void InitOnce()
        {
            base.InitOnce();

            if (rgdbody2D == null)
            {
                rgdbody2D = GetComponent<Rigidbody2D>();

            }
            if (spriteRenderer == null)
            {
                spriteRenderer = GetComponentInChildren<SpriteRenderer>();
            }
            if (collider2D == null)
            {
                collider2D = GetComponentInChildren<Collider2D>();
            }
        }

        public virtual void Init(ProjectileData projectileData, Character parent, Vector2 shootVector)
        {
            enabled = true;
            character = parent;
            this.projectileData = projectileData;
            duration = projectileData.distance / projectileData.speed;
            // 设置刚体
            rgdbody2D.bodyType = RigidbodyType2D.Kinematic;
            collider2D.enabled = true;
            defenceLayerId = LayerMask.NameToLayer("Defence");
            currPassiveNum = 0;
            isHitDefence = false;
            // damageBoxs is a '|'-separated list of damage box ids; e.g. "a|b" yields two ids,
            // launched in that order.
            damageBoxArray = projectileData.damageBoxs.Split('|');
            // The set of characters already hit is created once and emptied on every use, so a
            // pooled projectile starts with no remembered targets.
            if (targetHashSet == null)
            {
                targetHashSet = new HashSet<int>();
            }
            targetHashSet.Clear();
            // 设置刚体
            rgdbody2D.bodyType = RigidbodyType2D.Dynamic;
            rgdbody2D.velocity = shootVector;
            // A fresh buffer of MAX_HIT entries per shot; the casts report at most that many hits,
            // and any beyond that are not seen.
            raycastHit2DArray = new RaycastHit2D[MAX_HIT];
            // SetLayerMask is virtual; the base version hits every layer and treats "ground" as
            // the ground layer, which groundLayerId then copies.
            SetLayerMask();
            groundLayerId = targetGroundLayer;
            // The bullet returns to the pool two seconds after Init whether or not it hit;
            // disabling the component after a hit does not stop this coroutine.
            StartCoroutine(DestroySelf(2.0f));
        }
        private IEnumerator DestroySelf(float time)
        {
            yield return new WaitForSeconds(time);
            ResourceManager.Instance.ReturnObjectToPool(gameObject);
        }

        public virtual void SetLayerMask()
        {
            targetGroundLayer = LayerMask.NameToLayer("ground");
            layerMask = ~0;
        }

        private void Update()
        {
            int boxHitCount = 0;
            switch (projectileData.boxType)
            {
                case BoxType.Square:
                    // A cast with zero distance and a zero direction works as an overlap test at
                    // the current position.
                    boxHitCount = Physics2D.BoxCastNonAlloc(
                         new Vector2(transform.position.x, transform.position.y),
                          projectileData.boxSize, 0, Vector2.zero, raycastHit2DArray, 0, layerMask);
                    break;
                case BoxType.Circle:
                    // The circle's radius is half of boxSize.x; boxSize.y plays no part here.
                    boxHitCount = Physics2D.CircleCastNonAlloc(
                        new Vector2(transform.position.x, transform.position.y),
                          projectileData.boxSize.x / 2, Vector2.zero, raycastHit2DArray, 0, layerMask);
                    break;
            }
            Debugx.Log("count : " + boxHitCount);
            if (boxHitCount <= 0)
            {
                return;
            }
            int instanceId = 0;
            GameObject go = null;
            // Hits are taken in the order the cast returns them, so a ground or Defence hit ends
            // the frame even if a character comes later in the array.
            for (int i = 0; i < boxHitCount; i++)
            {
                go = raycastHit2DArray[i].collider.gameObject;
                if (go.layer == groundLayerId)
                {
                    HitGround();
                    return;
                }
                // isHitDefence is only cleared by Init here; once it is set, the first hit that is
                // not ground ends the frame.
                if (isHitDefence)
                {
                    // 碰到防弹盾
                    return;
                }
                if (go.layer == defenceLayerId)
                {
                    HitDefence(go);
                    return;
                }
                CharacterHurtBox cb = go.GetComponent<CharacterHurtBox>();
                // Opponent-type bullets skip their shooter's own hurt boxes; other target types
                // can hit the shooter.
                if (projectileData.targetType == ProjectileTargetType.Opponent && cb != null
                    && cb.Character == character)
                {
                    continue;
                }
                if (cb == null)
                {
                    continue;
                }
                if (cb.Character == null)
                {
                    continue;
                }
                instanceId = cb.Character.GetInstanceID();
                // Skipping known targets means a bullet that overlaps a hurt box for several
                // frames damages that character only once.
                if (targetHashSet.Contains(instanceId))
                {
                    continue;
                }
                targetHashSet.Add(instanceId);
                switch (projectileData.passThroughType)
                {
                    case PassThroughType.NotPass:
                        // NotPass: the first new character gets the damage boxes aimed at it, and
                        // the bullet stops.
                        targetHashSet.Clear();
                        // The coroutine runs on the ZendaRaFramework instance, so delayed damage
                        // boxes keep launching after this component is disabled.
                        ZendaRaFramework.Instance.StartCoroutine(LauchDamageBox(damageBoxArray, cb.Character));
                        HitOpponent(cb.transform);
                        return;
                    case PassThroughType.DamagePass:
                        // DamagePass with e.g. maxPassiveNum 3: the first two characters get
                        // untargeted damage boxes and the bullet flies on; the third gets aimed
                        // boxes and HitOpponent, and the counter and set are reset.
                        currPassiveNum++;
                        if (currPassiveNum >= projectileData.maxPassiveNum)
                        {
                            currPassiveNum = 0;
                            targetHashSet.Clear();
                            ZendaRaFramework.Instance.StartCoroutine(LauchDamageBox(damageBoxArray, cb.Character));
                            HitOpponent(cb.transform);
                        }
                        else
                        {
                            ZendaRaFramework.Instance.StartCoroutine(LauchDamageBox(damageBoxArray));
                        }
                        // For any other pass-through type the loop moves on to the next hit
                        // without launching anything.
                        return;
                }
            }
        }
        /// <summary>
        /// 发射子弹
        /// </summary>
        /// <param name="projectileData"></param>
        /// <param name="character"></param>
        /// <param name="basePosition"></param>
        /// <param name="direction"></param>
        /// <param name="shootVector"></param>
        public static void CreateProjectile(ProjectileData projectileData, Character character, Vector3 basePosition, Vector3 shootVector, int direction)
        {
            GameObject go = ResourceManager.Instance.GetObjectFromPool(projectileData.resourcePath, true, 20, typeof(Projectile));
            // The rotation maps +x onto the shot direction and turns the start offset with it;
            // e.g. offset (1,0) with a shot straight up puts the bullet 1 unit above basePosition.
            Vector3 colliderOffsetVector = Quaternion.FromToRotation(Vector3.right, shootVector) * projectileData.colliderStartOffset.normalized;
            go.transform.position = basePosition + colliderOffsetVector * projectileData.colliderStartOffset.magnitude;
            go.transform.rotation = Quaternion.FromToRotation(Vector3.right, shootVector);
            if (go.transform.childCount > 0)
            {
                // Only the first child, if there is one, gets the particle start offset.
                go.transform.GetChild(0).localPosition = projectileData.particleStartOffset;
            }
            Projectile projectile = go.GetComponent<Projectile>();
            projectile.direction = direction;
            projectile.Init(projectileData, character, shootVector);
        }

        protected virtual IEnumerator LauchDamageBox(string[] damageBoxArray, Character target = null)
        {
            for (int i = 0; i < damageBoxArray.Length; i++)
            {
                string damageBoxId = damageBoxArray[i];
                // Every id must be a key in damageBoxDataDictionary; the dictionary indexer throws
                // KeyNotFoundException for an unknown one.
                DamageBoxData damageBoxData = StrategyGameData.Instance.attackDataConfig.damageBoxDataDictionary[damageBoxId];
                // Delays add up: each box waits its own delayTime after the one before it.
                if (damageBoxData.delayTime > 0f)
                {
                    yield return new WaitForSeconds(damageBoxData.delayTime);
                }
                // Position and velocity are read when each box launches, so a delayed box appears
                // wherever the bullet is at that moment.
                Vector3 colliderPosition = transform.position;
                // Facing is the direction the projectile was fired in (1 right, -1 left).
                ParticleManager.Instance.PlayEffect(damageBoxData.effectId, colliderPosition, character.transform, direction);
                DamageBox.CreateDamageBox(
                    damageBoxData,
                    character,
                    colliderPosition,
                    direction,
                    new Vector3(rgdbody2D.velocity.x, rgdbody2D.velocity.y, 0f),
                    projectileData,
                    target);
            }
        }

        public virtual void HitGround()
        {
            enabled = false;
        }
        public virtual void HitOpponent(Transform parent)
        {
            enabled = false;
        }
        protected virtual void HitDefence(GameObject target)
        {
            enabled = false;
        }
    }
}
