/*
 * Runs a boss enemy's attack cycle. FindPlayer and LeavePlayer take a Collider2D, set or clear the
 * target and switch the OpponentAI state. WantsAttack alternates between attack windows and pauses
 * between waves using per-frame timers. DoAttack plays the attack sound and calls Fire, which
 * chooses by the horizontal distance that Update refreshes each frame. At or beyond
 * maxPlayerDistance, Fire spawns a pooled bullet from the gun point; closer in, it starts a
 * coroutine that drops a short-lived attack box above the boss. FinishAttack refills cooldown slot
 * 0 and reports back to the character.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace ZendaRa.StrategyGameKit
{
    public class AIBossGunAttacks : Attacks
    {
        [HideInInspector]
        public Transform gunRootTransform1;
        [HideInInspector]
        public Transform gunRootTransform2;
        [HideInInspector]
        public Transform gunPoint;
        [HideInInspector]
        public Transform gunPoint2;

        [HideInInspector]
        public Transform gunMiddle;

        //最大旋转角度
        public float maxRotateDegree;

        //原始旋转角度
        protected Quaternion baseRotation1Right;
        protected Quaternion baseRotation1Left;

        //枪同时旋转的身体部位
        [HideInInspector]
        public Transform rotateTra;

        protected SingleJoyStickInput baseInput;

        [HideInInspector]
        public GunManager gunManager;

        public float adjustAngle1;
        public float adjustAngle2;

        bool isInited = false;
        [HideInInspector]
        public Quaternion currGunRoot1;
        [HideInInspector]
        public Quaternion currGunRoot2;

        [HideInInspector]
        public bool isFindPlayer = false;

        [HideInInspector]
        public Transform player;

        AIState preAIState;

        Transform attackTargetPos;

        Transform selfPos;

        [HideInInspector]
        public bool isTakeOutGun = false;

        public float headRotate;
        public float bodyRotate;
        Transform sendPos;

        [HideInInspector]
        public Transform gunPointTransform;
        [HideInInspector]
        public Transform gunPointTransform2;

        public float aiAttackLastTimer = 0;
        public float delayPerWaveTimer = 0;
        public bool isAttacking = false;
        AnimationState ani = AnimationState.idle0;

        public float bulletDelay;

        /// <summary>
        /// Logs and reports replace_attackgun0 while isTakeOutGun is false, and idle0 once it is
        /// true.
        /// </summary>
        public override AnimationState AnimationState
        {
            get
            {
                if (!isTakeOutGun)
                {
                    Debugx.Log("take out ..");
                    return AnimationState.replace_attackgun0;
                }

                return AnimationState.idle0;
            }
        }

        /// <summary>
        /// X-only distance to the main character, refreshed each Update while alive; Fire compares
        /// it with maxPlayerDistance to choose the attack.
        /// </summary>
        public float playerDistance;

        public float gunRecoil = 6;

        /// <summary>
        /// Fire shoots a bullet when playerDistance is at or above this value and drops the attack
        /// box otherwise: with 4, a player 5 units away is shot at and one 3 units away gets the
        /// box.
        /// </summary>
        public float maxPlayerDistance = 4;

        //调用脚本初始化
        //初始化旋转控制需要的位置和旋转数据
        public override Movement Init(Character character)
        {
            gunRootTransform1 = transform.FindDeepChild("dabi_right");
            gunRootTransform2 = transform.FindDeepChild("dabi2");
            selfPos = transform.FindDeepChild("middlePos");
            sendPos = transform.FindDeepChild("shou1/qiang1/qiang0/qiang0");

            // Tries gunpoint_0 first and falls back to qiangkou0; Fire and CreateBullet read
            // gunPointTransform, so the bullet branch needs one of them present.
            gunPointTransform = transform.FindDeepChild("gunpoint_0");
            if (gunPointTransform == null)
            {
                gunPointTransform = transform.FindDeepChild("qiangkou0");
            }
            gunPointTransform2 = transform.FindDeepChild("shou1/qiang1/qiang0/qiang0");

            baseRotation1Right = transform.rotation;
            // Mirrors the z angle for the left-facing base: a right base of 30 degrees gives 330,
            // which is -30.
            baseRotation1Left = Quaternion.Euler(new Vector3(0, 0, 360 - baseRotation1Right.eulerAngles.z));


            // Starting at the full delay means WantsAttack's strictly-greater test passes on the
            // first call with positive deltaTime after the player is found, so the first wave
            // opens at once.
            delayPerWaveTimer = character.MonsterInfo.DelayTimePerWave;
            return base.Init(character);
        }

        void Update()
        {
            if (character.Blood <= 0)
            {
                return;
            }
            if (cooldownTimers != null)
            {
                for (int cooldownIndex = 0; cooldownIndex < cooldownTimers.Length; cooldownIndex++)
                {
                    // Timers count down only while positive and may end slightly below zero;
                    // WantsAttack treats any value at or below zero as ready.
                    if (cooldownTimers[cooldownIndex] > 0f)
                    {
                        cooldownTimers[cooldownIndex] -= Time.deltaTime;
                    }
                }
            }


            playerDistance = Mathf.Abs(CustomData.Instance.dataUnion.mainCharacter.transform.position.x - transform.position.x);
        }

        void LateUpdate()
        {
            if (character.Blood <= 0)
            {
                return;
            }
        }

        public override void InitAttack()
        {
            string attackId = GameData.Instance.monsterDataDictionary[character.CharacterId].AttackId;
            AttackData = GameData.Instance.attackDataDictionary[attackId];
        }

        /// <summary>
        /// Each call advances one timer by Time.deltaTime, so the timing holds only when this is
        /// called once per frame. While the player is found and the boss is alive, it alternates an
        /// attack window of AttackLastTime with a pause of DelayTimePerWave: with 2 and 3, attacks
        /// are allowed for 2 s, then blocked for 3 s, and so on.
        /// </summary>
        public override bool WantsAttack()
        {
            if (!enabled)
                return false;

            if (isFindPlayer && character.Blood > 0)
            {
                if (isAttacking == true)
                {
                    aiAttackLastTimer += Time.deltaTime;
                    if (aiAttackLastTimer >= character.MonsterInfo.AttackLastTime)
                    {
                        aiAttackLastTimer = 0;
                        isAttacking = false;
                    }
                }
                else
                {
                    delayPerWaveTimer += Time.deltaTime;
                    if (delayPerWaveTimer > character.MonsterInfo.DelayTimePerWave)
                    {
                        delayPerWaveTimer = 0;
                        isAttacking = true;
                    }
                }
            }
            if (isFindPlayer && cooldownTimers[0] <= 0 && character.Blood > 0 && isAttacking == true)
            {
                return true;
            }

            return false;
        }

        protected override void DoAttack(AttackData attackData)
        {
            // The value "No" turns sound off. Id "1001" plays the clip name as given; other ids
            // add "Slow" or "Normal" depending on isSlowTime, so a clip "Shot" becomes "ShotSlow"
            // in slow time.
            if (attackData.AttackAudio != "No")
            {
                if (character.isSlowTime)
                {
                    if (character.CharacterId == "1001")
                    {
                        AudioManager.Instance.PlayTone(attackData.AttackAudio);
                    }
                    else
                    {
                        AudioManager.Instance.PlayTone(attackData.AttackAudio + "Slow");
                    }
                }
                else
                {
                    if (character.CharacterId == "1001")
                    {
                        AudioManager.Instance.PlayTone(attackData.AttackAudio);
                    }
                    else
                    {
                        AudioManager.Instance.PlayTone(attackData.AttackAudio + "Normal");
                    }
                }
            }

            Fire(attackData);

            // Runs FinishAttack 0.05 s later; the close-range branch of Fire schedules another run
            // after MaxScreenBoundGap seconds, so for that attack cooldown slot 0 is refilled and
            // FinishedAttack is called twice.
            Invoke("FinishAttack", 0.05f);
        }

        public virtual void Fire(AttackData attackData)
        {
            if (playerDistance >= maxPlayerDistance)
            {
                float bulletPower = character.Attacks.AttackData.BulletPower;
                Vector3 shootVector = gunPointTransform.right;

                shootVector = character.transform.localScale.x > 0 ? shootVector : -shootVector;

                GameObject effect = Singleton<ParticleManager>.Instance.PlayEffect("fight/SparkyMuzzleFire", gunPointTransform.position, gunPointTransform, character.FacingDirection);
                effect.transform.rotation = gunPointTransform.rotation;

                // Going to idle and advancing the Animator one step before playing the attack
                // state makes the attack animation start over on each shot.
                GetComponentInChildren<Animator>().Play("idle");
                GetComponentInChildren<Animator>().Update(Time.deltaTime);
                GetComponentInChildren<Animator>().Play("attack0");

                // CreateBullet multiplies by 10, so BulletPower 2 gives a bullet speed of 20.
                CreateBullet(shootVector.normalized * bulletPower);
            }
            else
            {
                StartCoroutine(CreateBox());

                GetComponentInChildren<Animator>().Play("idle");
                GetComponentInChildren<Animator>().Update(Time.deltaTime);
                GetComponentInChildren<Animator>().Play("attack1");
                Invoke("FinishAttack", MaxScreenBoundGap);
            }
        }

        public virtual void CreateBullet(Vector3 shootVector)
        {
            GameObject projectileObject = ResourceManager.Instance.GetObjectFromPool("Prefab/Bullet/" + character.Attacks.AttackData.BulletName, true, 20, typeof(Bullet), false);
            projectileObject.transform.position = gunPointTransform.position;
            // Matches the direction flip in Fire: a zero or negative x scale uses the inverse of
            // the gun point rotation.
            projectileObject.transform.rotation = character.transform.localScale.x > 0 ? gunPointTransform.rotation : Quaternion.Inverse(gunPointTransform.rotation);
            Bullet bullet = projectileObject.GetComponent<Bullet>();
            bullet.Init();
            bullet.character = character;
            bullet.Rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
            bullet.Rigidbody2D.velocity = shootVector * 10;
        }

        /// <summary>
        /// Waits 0.6 s for id "1001", 0.04 s for "1000" and not at all for other ids. It then
        /// places a pooled BossAttackBox 3 units above the character at rest, and EnableKnife
        /// deactivates it 0.1 s later.
        /// </summary>
        IEnumerator CreateBox()
        {
            if (character.CharacterId == "1001")
            {
                yield return new WaitForSeconds(0.6f);
            }
            if (character.CharacterId == "1000")
            {
                yield return new WaitForSeconds(0.04f);
            }
            GameObject projectileObject = ResourceManager.Instance.GetObjectFromPool("Prefab/Bullet/BossAttackBox", true, 20, typeof(Bullet), false);
            projectileObject.transform.position = character.transform.position + Vector3.up * 3f;
            Bullet bullet = projectileObject.GetComponent<Bullet>();
            bullet.Init();
            bullet.character = character;
            bullet.Rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
            bullet.Rigidbody2D.velocity = Vector3.zero;
            StartCoroutine(EnableKnife(projectileObject));
        }

        public IEnumerator EnableKnife(GameObject obj)
        {
            yield return new WaitForSeconds(0.1f);
            // Unity's overloaded null test is also true for an object destroyed during the wait.
            if (obj != null)
            {
                obj.SetActive(false);
            }
        }

        public override void FinishAttack()
        {
            // Restarts cooldown slot 0 from CoolDownTimes[0] and reports the end of the attack to
            // the character.
            cooldownTimers[0] = CoolDownTimes[0];
            character.FinishedAttack();
        }

        public void FindPlayer(Collider2D collision)
        {
            if (collision.tag == "Player")
            {
                float selfPosX = transform.position.x;
                float otherPosX = collision.transform.position.x;
                float selfScale = transform.localScale.x;

                // Ignores a player on the side opposite the x scale: a boss at x 10 with scale 1
                // and a player at x 5 gives (10 - 5) * 1 = 5 > 0 and returns, while a player at x
                // 15 gives -5 and is accepted.
                if ((selfPosX - otherPosX) * selfScale > 0)
                    return;

                isFindPlayer = true;
                player = collision.transform;
                ((OpponentAI)character.ai).aiState = AIState.attacking;
                // middlePos is searched under the collider's parent, which must exist.
                attackTargetPos = player.parent.FindDeepChild("middlePos");
            }
        }

        public void LeavePlayer(Collider2D collision)
        {
            if (collision.tag == "Player")
            {
                isFindPlayer = false;
                player = null;
                ((OpponentAI)character.ai).aiState = AIState.moving;
                attackTargetPos = null;

                Debugx.Log("leave player");
            }
        }

    }
}
