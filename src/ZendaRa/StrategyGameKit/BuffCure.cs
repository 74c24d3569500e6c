/*
 * Heals a living character by buffData.value on each tick, clamped between 0 and its maximum
 * blood.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    // 回血BUFF
    public class BuffCure : Buff
    {
        protected override void DoBuff()
        {
            if (character.State != CharacterState.Dead)
            {
                character.Blood = Mathf.Clamp(character.Blood + buffData.value, 0,
                    character.CharacterData.MaxBlood);
            }
        }
    }
}
