// Stand-in for Unity's UnityEngine.EventSystems: pointer event data and the handler interfaces.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    /// <summary>
    /// Only position and delta here; Unity's PointerEventData also needs an EventSystem to be
    /// constructed.
    /// </summary>
    public class PointerEventData
    {
        public Vector2 position, delta;
        public bool IsPointerMoving() => delta.sqrMagnitude > 0;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}
