/*
 * Eases the camera each LateUpdate toward the target plus offset, clamped per axis to the min–max
 * box.
 */
using UnityEngine;

namespace Spine.Unity.Examples {
	public class ConstrainedCamera : MonoBehaviour {
		public Transform target;
		public Vector3 offset;
		public Vector3 min;
		public Vector3 max;
		public float smoothing = 5;

		void LateUpdate () {
			var targetPosition = target.position + offset;
			targetPosition.x = Mathf.Clamp(targetPosition.x, min.x, max.x);
			targetPosition.y = Mathf.Clamp(targetPosition.y, min.y, max.y);
			targetPosition.z = Mathf.Clamp(targetPosition.z, min.z, max.z);
			// With smoothing 5 and a 0.02 s frame it covers 10% of the remaining gap; Lerp clamps
			// factors above 1, snapping.
			transform.position = Vector3.Lerp(transform.position, targetPosition, smoothing * Time.deltaTime);
		}
	}
}
