/*
 * Forwards input each frame: the raw horizontal axis goes to TryMove, attack to TryShoot while
 * held, and jump to TryJump only when pressed.
 */
using UnityEngine;
namespace Spine.Unity.Examples {
	public class SpineboyBeginnerInput : MonoBehaviour {
		public SpineboyBeginnerModel model;
		public string horizontalAxis = "Horizontal";
		public string attackButton = "Fire1";
		public string jumpButton = "Jump";

		void OnValidate () {
			if (model == null)
				model = GetComponent<SpineboyBeginnerModel>();
		}

		void Update () {
			if (model == null)
				return;

			float horizontal = Input.GetAxisRaw(horizontalAxis);
			model.TryMove(horizontal);
		
			if (Input.GetButton(attackButton))
				model.TryShoot();

			if (Input.GetButtonDown(jumpButton))
				model.TryJump();
		}
	}
}
