/*
 * Stand-in of Unity's UnityEngine.Events, UnityEngine.EventSystems and UnityEngine.UI: events with
 * runtime listeners, the pointer and drag handlers the host calls as the event system would, and
 * the UI components the screens use. A click counts only on an active, interactable control.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        private List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();

        public void Invoke() => Array.ForEach(calls.ToArray(), call => call());
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();

        public void Invoke(T0 arg0) => Array.ForEach(calls.ToArray(), call => call(arg0));
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IEventSystemHandler { }

    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }

    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    #region Graphics

    public class Graphic : MonoBehaviour
    {
        private static Material defaultMaterial = new Material("Default UI Material");
        private Material assigned;
        public Color color = Color.white;

        // The assigned material, else the one shared by all graphics.
        public Material material
        {
            get { return assigned != null ? assigned : defaultMaterial; }
            set { assigned = value; }
        }

        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        public void SetNativeSize()
        {
            if (sprite != null)
            {
                // Sets sizeDelta to the sprite's raw pixel size. Unity's Image divides that size
                // by pixelsPerUnit and also sets anchorMax to anchorMin first.
                rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
            }
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture;

        public void SetNativeSize()
        {
            if (texture != null)
            {
                // Uses the raw texture size. Unity's RawImage also scales the size by uvRect and
                // sets anchorMax to anchorMin.
                rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
            }
        }
    }

    #endregion

    #region Controls

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        internal bool Clickable => gameObject.activeInHierarchy && interactable;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            // The event data is ignored, so any pointer button clicks here and on the Toggle.
            // Unity's Button and Toggle react only to the left button.
            if (Clickable)
            {
                onClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        private bool on;
        public ToggleEvent onValueChanged = new ToggleEvent();

        // A new value calls onValueChanged.
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on != value)
                {
                    on = value;
                    onValueChanged.Invoke(on);
                }
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (Clickable)
            {
                isOn = !isOn;
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        private float min, max = 1f, current;
        public SliderEvent onValueChanged = new SliderEvent();

        public float minValue { get { return min; } set { min = value; Set(current); } }
        public float maxValue { get { return max; } set { max = value; Set(current); } }

        // Kept within minValue..maxValue; a change calls onValueChanged.
        public float value { get { return current; } set { Set(value); } }

        private void Set(float v)
        {
            v = Math.Max(min, Math.Min(max, v));
            if (v != current)
            {
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class InputField : Selectable
    {
        /// <summary>
        /// Plain field: setting it calls no onValueChanged, unlike the text setter of Unity's
        /// InputField.
        /// </summary>
        public string text = "";
    }

    #endregion
}
