using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// A hit area an attack launches: every living character of its target type inside the box
    /// (and the fixed target, if any) loses the attacker's AttackValue times damageRate, can be
    /// blasted up, and gets the box's buff.
    /// </summary>
    public static class DamageBox
    {
        const int MAX_HIT = 20;

        private static readonly RaycastHit2D[] hits = new RaycastHit2D[MAX_HIT];

        public static void CreateDamageBox(DamageBoxData damageBoxData, Character character, Vector3 position, int direction,
            Vector3 velocity, ProjectileData projectileData, Character target = null)
        {
            Vector2 center = new Vector2(position.x + damageBoxData.offset.x * direction, position.y + damageBoxData.offset.y);
            int count = damageBoxData.boxType == BoxType.Circle
                ? Physics2D.CircleCastNonAlloc(center, damageBoxData.boxSize.x / 2, Vector2.zero, hits, 0, ~0)
                : Physics2D.BoxCastNonAlloc(center, damageBoxData.boxSize, 0, Vector2.zero, hits, 0, ~0);
            // One hurt box per character, so a character is hit once however many of its boxes overlap.
            Dictionary<Character, CharacterHurtBox> victims = new Dictionary<Character, CharacterHurtBox>();
            if (target != null)
            {
                victims[target] = target.GetComponentInChildren<CharacterHurtBox>();
            }
            for (int i = 0; i < count; i++)
            {
                CharacterHurtBox hurtBox = hits[i].collider.GetComponent<CharacterHurtBox>();
                if (hurtBox != null && hurtBox.Character != null && !victims.ContainsKey(hurtBox.Character))
                {
                    victims[hurtBox.Character] = hurtBox;
                }
            }
            foreach (KeyValuePair<Character, CharacterHurtBox> victim in victims)
            {
                bool sameSide = victim.Key.tag == character.tag;
                if (victim.Key.State != CharacterState.Dead && victim.Value != null
                    && sameSide == (damageBoxData.targetType == ProjectileTargetType.Self))
                {
                    Hit(damageBoxData, character, victim.Key, victim.Value, direction, velocity);
                }
            }
        }

        private static void Hit(DamageBoxData data, Character attacker, Character victim, CharacterHurtBox hurtBox, int direction, Vector3 velocity)
        {
            if (data.damageRate > 0)
            {
                DamageInfo info = new DamageInfo(null, velocity, null, attacker);
                info.damage = attacker.CharacterData.AttackValue * data.damageRate;
                hurtBox.Damage(info);
            }
            BlastUpMovement blast = victim.GetComponent<BlastUpMovement>();
            if (data.canBlastUp && blast != null && victim.State != CharacterState.Dead)
            {
                blast.blastHeight = data.blastUpHeigh;
                blast.speed = data.targetShiftTime > 0 ? data.targetShift / data.targetShiftTime : 0;
                blast.direction = blast.speed == 0 ? Direction.None : direction > 0 ? Direction.Right : Direction.Left;
                ZendaRaFramework.Instance.StartCoroutine(BlastUp(victim, blast, data.targetShiftTime));
            }
            if (!string.IsNullOrEmpty(data.buffId))
            {
                BuffData buffData = StrategyGameData.Instance.attackDataConfig.buffDataDictionary[data.buffId];
                Type buffClass = typeof(Buff).Assembly.GetType(typeof(Buff).FullName + buffData.buffType);
                ((Buff)victim.gameObject.AddComponent(buffClass)).Init(buffData, victim);
            }
        }

        /// <summary>
        /// Hands the victim's BlastUpMovement control until it lands. The blast replaces the hurt
        /// reaction, and its animation keeps the walking movements (which wait for idle ones) off
        /// until the landing hands the victim back to them. The sideways shift stops after shiftTime.
        /// </summary>
        private static IEnumerator BlastUp(Character victim, BlastUpMovement blast, float shiftTime)
        {
            OpponentDamageMovement hurt = victim.GetComponent<OpponentDamageMovement>();
            if (hurt != null)
            {
                hurt.isStart = false;
            }
            victim.AnimationState = AnimationState.BLASTUP;
            victim.CurrentMovement = blast;
            do
            {
                yield return null;
                shiftTime -= Time.deltaTime;
                if (shiftTime < 0.001f)
                {
                    blast.direction = Direction.None;
                }
            }
            while (victim != null && victim.CurrentMovement == blast && (victim.Velocity.y > 0 || !victim.Grounded));
            if (victim != null && victim.CurrentMovement == blast && victim.State != CharacterState.Dead)
            {
                victim.AnimationState = AnimationState.idle0;
            }
        }
    }
}
