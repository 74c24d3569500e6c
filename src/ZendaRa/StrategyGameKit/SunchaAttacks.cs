/*
 * Uses the same joystick aiming as the shotgun attacks, but aims the second bone on its own. Both
 * bones take the facing's base rotation and the stick direction, and differ only by adjustAngle1
 * or adjustAngle2. A stick outside maxRotateDegree of the facing direction leaves the bones
 * unchanged, and a released stick eases them back to the last aim.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
public class SunchaAttacks : GunAttacks
{
	public override Movement Init (Character character)
	{
		Movement movement = base.Init (character);
		gunRootTransform1 = transform.FindDeepChild ("dabi1");
		gunRootTransform2 = transform.FindDeepChild ("dabi2");
		currGunRoot1 = gunRootTransform1.rotation;
		currGunRoot2 = gunRootTransform2.rotation;
		return movement;
	}

	protected override void OnRotateController ()
	{
		Vector3 v = baseInput.JoystickInputVector;
		if (v.magnitude > 0f) {
			if (character.LastFacedDirection == 1) {
				// e.g. with maxRotateDegree 60 and facing right, a stick pointing straight up is
				// 90° away and is ignored.
				if (Vector3.Angle (Vector3.right, v) <= maxRotateDegree) {
					gunRootTransform1.rotation = baseRotation1Right * Quaternion.FromToRotation (Vector3.right, v) * Quaternion.Euler (0f, 0f, adjustAngle1);
					gunRootTransform2.rotation = baseRotation1Right * Quaternion.FromToRotation (Vector3.right, v) * Quaternion.Euler (0f, 0f, adjustAngle2);
				}
			} else if (character.LastFacedDirection == -1) {
				// Facing left measures against Vector3.left and negates both adjust angles,
				// mirroring the right-facing case.
				if (Vector3.Angle (Vector3.left, v) <= maxRotateDegree) {
					gunRootTransform1.rotation = baseRotation1Left * Quaternion.FromToRotation (Vector3.left, v) * Quaternion.Euler (0f, 0f, -adjustAngle1);
					gunRootTransform2.rotation = baseRotation1Left * Quaternion.FromToRotation (Vector3.left, v) * Quaternion.Euler (0f, 0f, -adjustAngle2);
				}
			}
			// Both bones keep their last aim, which they ease back to.
			currGunRoot1 = gunRootTransform1.rotation;
			currGunRoot2 = gunRootTransform2.rotation;
		} else {
			gunRootTransform1.rotation = Quaternion.Lerp (gunRootTransform1.rotation, currGunRoot1, Time.deltaTime * 2f);
			gunRootTransform2.rotation = Quaternion.Lerp (gunRootTransform2.rotation, currGunRoot2, Time.deltaTime * 2f);
		}
	}
}
}
