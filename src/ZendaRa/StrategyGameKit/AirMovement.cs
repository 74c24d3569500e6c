/*
 * A Movement subclass whose Init only hands the character to the base, whose WantsJump always
 * answers false, and whose DoJump, MoveInX and MoveInY have empty bodies.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public class AirMovement:Movement
    {
        public AirMovement()
        {

        }

        public override Movement Init(Character character)
        {
            return base.Init(character);
        }

        public virtual bool WantsJump()
        {
            return false;
        }

        public virtual void DoJump()
        {
        }

        protected void MoveInX()
        {
        }

        protected void MoveInY()
        {
        }
    }
}
