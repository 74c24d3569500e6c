/*
 * Touch button that fires the fight scene's jump callback as soon as the pointer enters it and
 * shrinks to 80% scale, then returns to full size when the pointer leaves.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class TouchButtonNew : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public void OnPointerExit(PointerEventData eventData)
    {
        transform.localScale = Vector3.one;
    }
    void Awake()
    {
    }
    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {
        if(FightSceneView.Instance.jump!=null)
        FightSceneView.Instance.jump();
        transform.localScale = Vector3.one * 0.8f;
    }
}
