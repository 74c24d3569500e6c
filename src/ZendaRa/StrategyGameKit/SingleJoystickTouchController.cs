using UnityEngine;
using UnityEngine.UI;

namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// Sits on the hero disabled; SingleJoyStickInput.Init gives it the joystick's pad and enables it,
	/// and from then on the pad is shown.
	/// </summary>
	public class SingleJoystickTouchController : MonoBehaviour
	{
		public Image singleJoystickBackgroundImage;

		void OnEnable()
		{
			singleJoystickBackgroundImage.enabled = true;
		}
	}
}
