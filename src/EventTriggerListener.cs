using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Hands the pointer events of its object to whoever set onTrigger.
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler
{
    public enum OnTriggerType
    {
        OnPointerClick
    }
    public delegate void OnTriggerDelegate(OnTriggerType triggerType, PointerEventData eventData);
    public OnTriggerDelegate onTrigger;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onTrigger != null)
        {
            onTrigger(OnTriggerType.OnPointerClick, eventData);
        }
    }
}
