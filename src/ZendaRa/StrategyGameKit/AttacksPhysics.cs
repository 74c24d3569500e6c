/*
 * Each physics step, moves the gun rigidbody to an offset from the rotation center given by the
 * joystick's raw input vector, capped at a radius fixed once in Init. Init must run before
 * FixedUpdate, because it casts the input and computes that radius.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	public class AttacksPhysics : Attacks
	{
		//============ 变量 ============
		public Rigidbody2D gunRigidbody2D;
		public Transform gunRotateCenterTransform;
		private SingleJoyStickInput baseInput;
		private float maxLength;
		//============ 变量 ============
		public override Movement Init(Character character)
		{
			baseInput = (SingleJoyStickInput)character.Input;
			// The radius is the gun's starting distance from the center minus the inherited gap,
			// e.g. a distance of 3 and a gap of 0.5 gives 2.5.
			maxLength = (gunRigidbody2D.transform.position - gunRotateCenterTransform.position).magnitude - MaxScreenBoundGap;

			return base.Init(character);
		}


		private void FixedUpdate()
		{
			var localMove = Vector3.ClampMagnitude(baseInput.UnNormalizedInputVector, maxLength);
			// With zero input the gun stays where it last was rather than snapping back to the
			// center.
			if (localMove.magnitude > 0)
			{
				var targetWorldPos = gunRotateCenterTransform.position + localMove;
				gunRigidbody2D.MovePosition(targetWorldPos);
			}
		}
	}
}
