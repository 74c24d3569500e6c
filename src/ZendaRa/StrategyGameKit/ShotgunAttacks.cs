/*
 * Aims a two-bone gun from the joystick. Init finds the "dabi1" and "dabi2" bones and records
 * their rotations. While the stick is within maxRotateDegree of the facing direction, the first
 * bone turns toward the stick using its base rotation and adjustAngle1, mirrored when facing left.
 * The second bone follows it with adjustAngle2, plus the turn from the gun point's facing-scaled
 * right axis to the line from the second bone to gunMiddle. When the stick is released, both bones
 * ease back to the last recorded aim. LosingControl also resets the second bone's local position.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
public class ShotgunAttacks : GunAttacks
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
			Vector3 baseVector = gunManager.gunPointTransform.right * character.rootPos.localScale.x;
			Vector3 toVector = gunMiddle.position - gunRootTransform2.position;
			if (character.LastFacedDirection == 1) {
				// Input outside the allowed cone leaves both bones where they are, though their
				// current rotations are still recorded below.
				if (Vector3.Angle (Vector3.right, v) <= maxRotateDegree) {
					gunRootTransform1.rotation = baseRotation1Right * Quaternion.FromToRotation (Vector3.right, v) * Quaternion.Euler (0f, 0f, adjustAngle1);
					gunRootTransform2.rotation = gunRootTransform1.rotation * Quaternion.Euler (0f, 0f, adjustAngle2) * Quaternion.FromToRotation (baseVector, toVector);
				}
			} else if (character.LastFacedDirection == -1) {
				if (Vector3.Angle (Vector3.left, v) <= maxRotateDegree) {
					gunRootTransform1.rotation = baseRotation1Left * Quaternion.FromToRotation (Vector3.left, v) * Quaternion.Euler (0f, 0f, -adjustAngle1);
					gunRootTransform2.rotation = gunRootTransform1.rotation * Quaternion.Euler (0f, 0f, -adjustAngle2) * Quaternion.FromToRotation (baseVector, toVector);
				}
			} else {
				Debugx.Log ("LastFacedDirection zero..");
			}
			currGunRoot1 = gunRootTransform1.rotation;
			currGunRoot2 = gunRootTransform2.rotation;
		} else {
			// A Lerp factor of deltaTime × 2 closes about 3% of the gap per frame at 60 fps.
			gunRootTransform1.rotation = Quaternion.Lerp (gunRootTransform1.rotation, currGunRoot1, Time.deltaTime * 2f);
			gunRootTransform2.rotation = Quaternion.Lerp (gunRootTransform2.rotation, currGunRoot2, Time.deltaTime * 2f);
		}
	}

	public override bool LosingControl ()
	{
		Debug.Log ("shot");
		gunRootTransform2.localPosition = Vector3.zero;
		return base.LosingControl ();
	}
}
}
