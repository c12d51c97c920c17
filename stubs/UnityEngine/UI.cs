// Stand-in for the Unity engine (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems):
// graphics keep their state, nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual bool raycastTarget { get; set; } = true;

        public RectTransform rectTransform => (RectTransform)transform;

        internal override void CopyFrom(Component source)
        {
            base.CopyFrom(source);
            Graphic g = (Graphic)source;
            color = g.color;
            raycastTarget = g.raycastTarget;
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
        public bool preserveAspect { get; set; }

        internal override void CopyFrom(Component source)
        {
            base.CopyFrom(source);
            Image i = (Image)source;
            sprite = i.sprite;
            fillAmount = i.fillAmount;
            preserveAspect = i.preserveAspect;
        }
    }

    public class Text : Graphic
    {
        public virtual string text { get; set; } = "";
        public int fontSize { get; set; } = 14;

        /// <summary>The text's length times fontSize (no font is measured here).</summary>
        public virtual float preferredWidth => (text ?? "").Length * fontSize;

        /// <summary>One line of fontSize.</summary>
        public virtual float preferredHeight => fontSize;

        internal override void CopyFrom(Component source)
        {
            base.CopyFrom(source);
            Text t = (Text)source;
            text = t.text;
            fontSize = t.fontSize;
        }
    }

    /// <summary>
    /// Unity's Button invokes onClick itself on a pointer click when interactable. This stub has no
    /// such handler, so onClick runs only when code calls Invoke.
    /// </summary>
    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public static class LayoutRebuilder
    {
        /// <summary>Nothing is laid out here.</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    /// <summary>
    /// Unity's PointerEventData is constructed with an EventSystem, but this stub takes no argument
    /// and holds no pointer data.
    /// </summary>
    public class PointerEventData
    {
    }
}
