/*
 * Press-state touch button: pointer down sets DOWN or HELD if the touch lands inside bgImage, and
 * pointer up sets UP. Every ButtonState assignment also rescales the button, shrinking it to 80%
 * only for DOWN.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
namespace ZendaRa.StrategyGameKit
{
	public class TouchButton : MonoBehaviour , ITouchButton, IPointerDownHandler, IPointerUpHandler
	{

		public Image bgImage;

		private bool isDown;

        public ButtonState buttonState;
        /// <summary>
        /// The setter drives the visual: any state other than DOWN, including HELD, restores full
        /// scale.
        /// </summary>
        public virtual ButtonState ButtonState
        {
            get
            {
                return buttonState;
            }

            set
            {
                buttonState = value;
                if( buttonState == ButtonState.DOWN )
                {
                    Debugx.Log("缩小");
                    this.transform.localScale = Vector3.one *0.8f ;
                }
                else
                {
                    this.transform.localScale = Vector3.one ;
                }
                
            }
        }

        protected virtual void UpdateFingerState(PointerEventData ped)
		{
		    // Resetting first means a touch outside bgImage's rectangle leaves the state at NONE
		    // and the button at full size.
		    this.ButtonState = ButtonState.NONE;


            if (RectTransformUtility.RectangleContainsScreenPoint(this.bgImage.rectTransform, ped.position, FightSceneView.Instance.MainCamera))
            {
                // A pointer that is already moving when pressed counts as HELD rather than DOWN,
                // so the button does not shrink.
                if (ped.IsPointerMoving())
                {
                    this.ButtonState = ButtonState.HELD;
                }
                else
                {
                    this.ButtonState = ButtonState.DOWN;
                }
            }


		}


		protected virtual void Released()
		{
		}

        public virtual void OnPointerDown(PointerEventData ped)
        {
            UpdateFingerState(ped);
        }

        public virtual void OnPointerUp(PointerEventData ped)
        {
            this.ButtonState = ButtonState.UP;
        }




    }
}
