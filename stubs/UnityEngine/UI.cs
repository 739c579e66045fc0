/*
 * Stand-in for Unity's UI (UnityEngine.UI), events (UnityEngine.Events) and the pointer handler
 * interfaces (UnityEngine.EventSystems). Controls hold their state; nothing is drawn.
 */
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public GameObject pointerDrag;
        public Vector2 position;
    }

    public interface IEventSystemHandler
    {
    }

    public interface IDropHandler : IEventSystemHandler
    {
        void OnDrop(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public Font font;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        private float _fillAmount = 1;

        public float fillAmount
        {
            get { return _fillAmount; }
            set { _fillAmount = Mathf.Clamp01(value); }
        }
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }

    public class Toggle : Selectable
    {
        public ToggleEvent onValueChanged = new ToggleEvent();
        private bool _isOn;

        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn != value)
                {
                    _isOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public class ToggleEvent : UnityEvent<bool>
        {
        }
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// minValue and maxValue are plain fields, so changing them leaves value outside the new
        /// range until it is next set; Unity clamps it again at once.
        /// </summary>
        public float minValue;
        public float maxValue = 1;
        public SliderEvent onValueChanged = new SliderEvent();
        private float _value;

        public float value
        {
            get { return _value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (_value != v)
                {
                    _value = v;
                    onValueChanged.Invoke(v);
                }
            }
        }

        public class SliderEvent : UnityEvent<float>
        {
        }
    }

    public class InputField : Selectable
    {
        public string text = string.Empty;
    }

    public class Scrollbar : Selectable
    {
        /// <summary>
        /// A plain field: it is not clamped to 0 to 1 and fires no event, unlike Unity's Scrollbar.
        /// </summary>
        public float value;
    }

    public class ScrollRect : Behaviour
    {
        public float horizontalNormalizedPosition;
        public float verticalNormalizedPosition;
    }
}
