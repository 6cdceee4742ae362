// Stand-in for Unity's UI, events and event-system types (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems), written from the game's calls. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (var l in listeners.ToArray()) l();
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>pointerEnter is the object under the pointer; pointerPress the one that took the press.</summary>
    public class PointerEventData
    {
        public Vector2 position;
        public GameObject pointerPress;
        public GameObject pointerEnter;
    }

    public interface IEventSystemHandler { }

    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }

    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }

    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Image : Graphic
    {
        /// <summary>
        /// A new Image has a sprite here, while in Unity its sprite starts as null, so
        /// SetNativeSize acts even on a fresh Image.
        /// </summary>
        public Sprite sprite = new Sprite();
        public Sprite overrideSprite;
        public float fillAmount = 1f;

        public void SetNativeSize()
        {
            if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    /// <summary>Preferred width is characters x font size, wrapped at the rect's width.</summary>
    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;

        public float preferredWidth { get { return (text ?? "").Length * fontSize; } }

        public float preferredHeight
        {
            get
            {
                float width = rectTransform.sizeDelta.x;
                return fontSize * Math.Max(1, width > 0 ? Mathf.CeilToInt(preferredWidth / width) : 1);
            }
        }

        public void CalculateLayoutInputHorizontal() { }
    }

    public class Button : Behaviour, EventSystems.IPointerClickHandler
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// Unity's Button invokes onClick only for the left button and only while active and
        /// interactable; this stub invokes it on every click and has no interactable flag.
        /// </summary>
        public void OnPointerClick(EventSystems.PointerEventData eventData) { onClick.Invoke(); }
    }

    public class GridLayoutGroup : Behaviour
    {
        public int constraintCount;
    }
}
