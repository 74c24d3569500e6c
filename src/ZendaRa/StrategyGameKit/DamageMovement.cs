/*
 * Holds control without moving the character; Damage is an empty hook that receives the hit
 * details and whether the hit was fatal.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public class DamageMovement : Movement
    {
        public override bool DoMove()
        {
            return true;
        }


        public override void GainingControl()
        {
            
        }

        public override bool LosingControl()
        {
            return false;
        }

        public override Movement Init(Character character)
        {

            return base.Init(character);

        }
	
        public virtual void Damage(DamageInfo info,bool isDeath)
        {
        }
    }
}
