// Stand-in for UnityEngine.UI's controls (Selectable, Button, Toggle, Slider, ScrollRect): they keep
// their values, and a toggle fires onValueChanged when its value changes. Nothing is drawn and no
// listener is bound to a button here (the editor binds those), so a pointer event changes nothing.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public void OnPointerDown(PointerEventData eventData) { }
        public void OnPointerUp(PointerEventData eventData) { }
        public void OnPointerEnter(PointerEventData eventData) { }
        public void OnPointerExit(PointerEventData eventData) { }
    }

    public class Button : Selectable
    {
        public void OnPointerClick(PointerEventData eventData) { }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;

        /// <summary>Setting a different value fires onValueChanged.</summary>
        public bool isOn
        {
            get => on;
            set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
        }
    }

    public class Slider : Selectable
    {
        float max = 1, val;

        public float maxValue { get => max; set { max = value; this.value = val; } }
        /// <summary>Kept between 0 and maxValue.</summary>
        public float value { get => val; set => val = Mathf.Clamp(value, 0, max); }
    }

    public class ScrollRect : UIBehaviour
    {
        public float verticalNormalizedPosition { get; set; } = 1;
        public void OnBeginDrag(PointerEventData eventData) { }
        public void OnDrag(PointerEventData eventData) { }
        public void OnEndDrag(PointerEventData eventData) { }
    }
}
