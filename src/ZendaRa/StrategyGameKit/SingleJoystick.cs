using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// The on-screen joystick, on the image of its pad. UnNormalizedInput is the pointer's offset from
	/// the pad's center in half pad sizes, so the pad's edge is 1; InputVector is the same clamped to
	/// length 1. Letting go returns both to zero.
	/// </summary>
	public class SingleJoystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
	{
		public Vector3 InputVector { get; private set; }

		public Vector3 UnNormalizedInput { get; private set; }

		public void OnPointerDown(PointerEventData ped)
		{
			OnDrag(ped);
		}

		public void OnDrag(PointerEventData ped)
		{
			RectTransform pad = GetComponent<Image>().rectTransform;
			Rect rect = pad.rect;
			Vector2 offset = (Vector2)pad.InverseTransformPoint(ped.position) - rect.center;
			UnNormalizedInput = new Vector3(offset.x * 2 / rect.width, offset.y * 2 / rect.height, 0);
			InputVector = Vector3.ClampMagnitude(UnNormalizedInput, 1);
		}

		public void OnPointerUp(PointerEventData ped)
		{
			InputVector = Vector3.zero;
			UnNormalizedInput = Vector3.zero;
		}
	}
}
