/*
 * Runs a gun-wielding enemy. FindPlayer and LeavePlayer set or clear the target transform and
 * switch the OpponentAI state. LateUpdate turns the head, body and both gun roots toward the
 * target within maxRotateDegree. WantsAttack alternates attack windows with pauses between waves.
 * DoAttack plays the sound and calls Fire, which spawns a pooled bullet along the gun point, shows
 * a muzzle effect and kicks gunRootTransform1 by gunRecoil degrees; the aim code then eases it
 * back on later frames. Fire and CreateBullet are virtual, and subclasses call Init first, then
 * repoint the gun point transforms at their own muzzles.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public class AIGunAttacks : Attacks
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

        /// <summary>
        /// 最大旋转角度
        /// </summary>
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

        public Transform attackTargetPos;

        Transform selfPos;

        [HideInInspector]
        public bool isTakeOutGun = false;

        /// <summary>
        /// Per-shot kick in degrees on gunRootTransform1's z rotation, multiplied by the raw x
        /// scale: 6 with scale -1 gives -6, and with scale 1.5 gives 9.
        /// </summary>
        public float gunRecoil = 6;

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
        public override Movement Init(Character character)
        {
            gunRootTransform1 = transform.FindDeepChild("dabi_right");
            gunRootTransform2 = transform.FindDeepChild("dabi2");
            selfPos = transform.FindDeepChild("middlePos");
            sendPos = transform.FindDeepChild("shou1/qiang1/qiang0/qiang0");

            gunPointTransform = transform.FindDeepChild("shou1/qiang1/qiang0/qiang0");
            gunPointTransform2 = transform.FindDeepChild("shou1/qiang1/qiang0/qiang0");

            baseRotation1Right = transform.rotation;
            // Mirrors the z angle for the left-facing base: a right base of 30 degrees gives 330,
            // i.e. -30; the aim code combines it with rotations measured from Vector3.left.
            baseRotation1Left = Quaternion.Euler(new Vector3(0, 0, 360 - baseRotation1Right.eulerAngles.z));

            // Starting at the full delay lets WantsAttack's strictly-greater test open the first
            // wave on the first call after the player is found and the gun is out.
            delayPerWaveTimer = character.MonsterInfo.DelayTimePerWave;
            return base.Init(character);
        }
        void Update()
        {
            if(character.Blood<=0)
            {
                return;
            }
            if (cooldownTimers != null)
            {
                for (int cooldownIndex = 0; cooldownIndex < cooldownTimers.Length; cooldownIndex++)
                {
                    if (cooldownTimers[cooldownIndex] > 0f)
                    {
                        cooldownTimers[cooldownIndex] -= Time.deltaTime;
                    }
                }
            }
        }
        void LateUpdate()
        {
            if(character.Blood<=0)
            {
                return;
            }
            // LateUpdate runs after Update and after the Animator has evaluated the frame, so the
            // head, body and gun rotations written here are the ones rendered.
            OnRotateController();
        }

        protected virtual void OnRotateController()
        {
            if (isFindPlayer && player != null && isTakeOutGun)
            {
                Vector3 vec = (attackTargetPos.position - selfPos.position).normalized;

                // Vector3.Angle is unsigned (0 to 180), so sign restores up or down: a direction
                // of (0.8, 0.6) gives about 36.87 degrees with sign +1, and (0.8, -0.6) gives the
                // same angle with sign -1.
                float rotateAngle = Vector3.Angle(vec, Vector3.right);
                float sign = vec.y > 0 ? 1 : -1;
                Quaternion rotate1=new Quaternion();
                Quaternion rotate2=new Quaternion();

                if (character.LastFacedDirection == 1)
                {
                    // An aim more than maxRotateDegree away from the facing side changes nothing,
                    // so the head, body and guns keep their last pose.
                    if (Vector3.Angle(Vector3.right, vec) <= maxRotateDegree)
                    {
                        rotate1 = baseRotation1Right * Quaternion.FromToRotation(Vector3.right, vec);
                        rotate2 = baseRotation1Right * Quaternion.FromToRotation(Vector3.right, vec);

                        // Head and body turn by a fraction of the aim angle: headRotate 0.5 at
                        // 36.87 degrees up gives a head z of about 18.4.
                        character.Head.rotation = Quaternion.Euler(new Vector3(0, 0, sign * rotateAngle * headRotate));
                        character.Body.rotation = Quaternion.Euler(new Vector3(0, 0, sign * rotateAngle * bodyRotate));

                        // For rotations about z only, multiplying by the body's inverse subtracts
                        // its angle: with bodyRotate 0.3 and a 36.87 degree aim, both gun targets
                        // drop by about 11 degrees.
                        Quaternion reverseRotate1 = Quaternion.Inverse(character.Body.rotation);
                        rotate1 *= reverseRotate1;
                        rotate2 *= reverseRotate1;

                        // Eases toward the target instead of snapping: at 60 fps t is about 0.033,
                        // so each frame covers roughly 3% of the remaining gap. This is also how a
                        // recoil kick from Fire settles back.
                        gunRootTransform1.rotation = Quaternion.Lerp(gunRootTransform1.rotation, rotate1,Time.deltaTime*2);
                        gunRootTransform2.rotation = Quaternion.Lerp(gunRootTransform2.rotation, rotate2, Time.deltaTime * 2);
                    }
                }
                else if (character.LastFacedDirection == -1)
                {
                    if (Vector3.Angle(Vector3.left, vec) <= maxRotateDegree)
                    {
                        rotate1 = baseRotation1Left * Quaternion.FromToRotation(Vector3.left, vec);
                        rotate2 = baseRotation1Left * Quaternion.FromToRotation(Vector3.left, vec);

                        rotateAngle = Vector3.Angle(vec, Vector3.left);

                        character.Head.rotation = Quaternion.Euler(new Vector3(0, 0, -sign * rotateAngle * headRotate));
                        character.Body.rotation = Quaternion.Euler(new Vector3(0, 0, -sign * rotateAngle * bodyRotate));

                        Quaternion reverseRotate1 = Quaternion.Inverse(character.Body.rotation);

                        rotate1 *= reverseRotate1;
                        rotate2 *= reverseRotate1;

                        gunRootTransform1.rotation = Quaternion.Lerp(gunRootTransform1.rotation, rotate1, Time.deltaTime * 2);
                        gunRootTransform2.rotation = Quaternion.Lerp(gunRootTransform2.rotation, rotate2, Time.deltaTime * 2);
                    }
                }
            }
        }

        public override void InitAttack()
        {
            string attackId = GameData.Instance.monsterDataDictionary[character.CharacterId].AttackId;
            AttackData = GameData.Instance.attackDataDictionary[attackId];
        }

        public override bool WantsAttack()
        {
            if (!enabled)
                return false;

            // No shooting while the current movement is OpponentAssassinateMovement; the wave
            // timers also pause then.
            if (character.CurrentMovement is OpponentAssassinateMovement)
                return false;

            // Each call advances one timer by Time.deltaTime, so the timing holds only at one call
            // per frame. With AttackLastTime 2 and DelayTimePerWave 3, attacks are allowed for 2
            // s, then blocked for 3 s, repeating while the player is found and the gun is out.
            if (isFindPlayer && isTakeOutGun && character.Blood>0)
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

            if (isFindPlayer && cooldownTimers[0] <= 0 && isTakeOutGun && character.Blood > 0 && isAttacking == true)
            {
                return true;
            }

            return false;
        }

        protected override void DoAttack(AttackData attackData)
        {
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

            // Fire in this class also schedules FinishAttack at 0.1 s, so two runs follow each
            // attack.
            Invoke("FinishAttack", 0.1f);
        }

        public virtual void Fire(AttackData attackData)
        {
            // The shot goes along the gun point's right vector, reversed for a zero or negative x
            // scale; CreateBullet scales it by 10, so BulletPower 2 gives speed 20.
            float bulletPower = character.Attacks.AttackData.BulletPower;
            Vector3 shootVector = gunPointTransform.right;

            shootVector = character.transform.localScale.x > 0 ? shootVector : -shootVector;

            GameObject effect = Singleton<ParticleManager>.Instance.PlayEffect("fight/SparkyMuzzleFire", gunPointTransform.position, gunPointTransform, character.FacingDirection);
            effect.transform.rotation = gunPointTransform.rotation;

            CreateBullet(shootVector.normalized * bulletPower);

            // A direct cast of character.Attacks; when that is this component, the kick lands on
            // its own gunRootTransform1, which the aim code in LateUpdate then eases back.
            Transform gunTransform = ((AIGunAttacks)character.Attacks).gunRootTransform1;
            gunTransform.rotation *= Quaternion.Euler(0, 0, gunRecoil * character.transform.localScale.x);

            Invoke("FinishAttack", 0.1f);
        }

        public virtual void CreateBullet(Vector3 shootVector)
        {
            GameObject projectileObject = ResourceManager.Instance.GetObjectFromPool("Prefab/Bullet/" + character.Attacks.AttackData.BulletName, true, 20, typeof(Bullet), false);
            projectileObject.transform.position = gunPointTransform.position;
            // The bullet's facing, like the velocity direction, follows the object's scale.
            projectileObject.transform.rotation = character.transform.localScale.x > 0 ? gunPointTransform.rotation : Quaternion.Inverse(gunPointTransform.rotation);
            Bullet bullet = projectileObject.GetComponent<Bullet>();
            bullet.Init();
            bullet.character = character;
            bullet.Rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
            bullet.Rigidbody2D.velocity = shootVector * 10;
        }



        public override void FinishAttack()
        {
            cooldownTimers[0] = CoolDownTimes[0];
            character.FinishedAttack();
        }

        /// <summary>
        /// Takes a transform without checking its tag, and ignores a target on the side opposite
        /// the x scale. Self at x 10 with scale 1 and other at x 5 gives 5 &gt; 0 and returns;
        /// other at x 15 gives -5 and is accepted.
        /// </summary>
        public void FindPlayer(Transform other)
        {
            float selfPosX = transform.position.x;
            float otherPosX = other.position.x;
            float selfScale = transform.localScale.x;

            if ((selfPosX - otherPosX) * selfScale > 0)
                return;

            isFindPlayer = true;
            player = other;
            ((OpponentAI)character.ai).aiState = AIState.attacking;
            // middlePos is searched under the target transform itself, and the aim code needs it
            // found.
            attackTargetPos = player.FindDeepChild("middlePos");
        }

        public void LeavePlayer(Transform other)
        {
            // Clears the target and sets the AI state to thinging; with isFindPlayer false, aiming
            // and the wave timers stop.
            isFindPlayer = false;
            player = null;
            ((OpponentAI)character.ai).aiState = AIState.thinging;
            attackTargetPos = null;
        }
    }
}
