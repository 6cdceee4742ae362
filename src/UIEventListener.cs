/*
 * Turns EventSystem pointer click, enter and exit callbacks on this object into C# events that
 * pass the object itself, so handlers can be attached from code, as ChoiceBar does.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIEventListener : MonoBehaviour,
    IPointerClickHandler,
    IPointerEnterHandler,
    IPointerExitHandler
{
    public delegate void UIEventProxy(GameObject gb);
    public event UIEventProxy OnClick;
    public event UIEventProxy OnMouseEnter;
    public event UIEventProxy OnMouseExit;

    public void OnPointerClick(PointerEventData eventData)
    {
        // An event with no subscribers is skipped.
        if (OnClick != null)
            OnClick(gameObject);
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (OnMouseEnter != null)
            OnMouseEnter(gameObject);
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        if (OnMouseExit != null)
            OnMouseExit(gameObject);
    }
}
