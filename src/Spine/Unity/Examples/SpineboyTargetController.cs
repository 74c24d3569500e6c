/*
 * Moves a named skeleton bone under the mouse each frame by converting the cursor to world space
 * with the assigned camera, then into the skeleton's local space.
 */
using UnityEngine;

namespace Spine.Unity.Examples {
	public class SpineboyTargetController : MonoBehaviour {

		public SkeletonAnimation skeletonAnimation;
		[SpineBone("", "skeletonAnimation", true)]
		public string boneName;
		public Camera camera;
		Bone bone;

		void OnValidate () {
			if (skeletonAnimation == null)
				skeletonAnimation = GetComponent<SkeletonAnimation>();
		}

		// Use this for initialization
		void Start () {
			bone = skeletonAnimation.Skeleton.FindBone(boneName);
		}

		// Update is called once per frame
		void Update () {

			Vector3 mousePosition = Input.mousePosition;
			Vector3 worldPosition = camera.ScreenToWorldPoint(mousePosition);
			Vector3 localPos = this.skeletonAnimation.transform.InverseTransformPoint(worldPosition);
			// Mirroring X undoes the horizontal flip, so the bone still lands under the cursor.
			if (skeletonAnimation.Skeleton.FlipX)
				localPos.x *= -1;
			bone.SetPosition(localPos);
		}
	}
}
