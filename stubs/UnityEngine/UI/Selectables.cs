// Stands in for UnityEngine.UI's controls (Selectable, Button, Slider, Toggle, InputField) and ScrollRect.
// Setting a value from code fires the control's onValueChanged when it changes, as in Unity.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public virtual bool IsInteractable() => m_Interactable;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        // A click reaches onClick only while the button is active, enabled and interactable.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) m_OnClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        [SerializeField] private float m_MinValue = 0f, m_MaxValue = 1f, m_Value;
        [SerializeField] private bool m_WholeNumbers;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();
        public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value); } }
        public bool wholeNumbers { get => m_WholeNumbers; set { m_WholeNumbers = value; Set(m_Value); } }
        public virtual float value { get => m_Value; set => Set(value); }

        private void Set(float input)
        {
            float v = m_MinValue <= m_MaxValue ? Mathf.Clamp(input, m_MinValue, m_MaxValue) : Mathf.Clamp(input, m_MaxValue, m_MinValue);
            if (m_WholeNumbers) v = Mathf.Round(v);
            if (v == m_Value) return;
            m_Value = v;
            m_OnValueChanged.Invoke(v);
        }
    }

    public class Toggle : Selectable { }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        [SerializeField] private string m_Text = "";
        [SerializeField] private SubmitEvent m_OnSubmit = new SubmitEvent();
        public SubmitEvent onSubmit { get => m_OnSubmit; set => m_OnSubmit = value; }

        public string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }

        // The host's typing: the field is focused (its text selected, so the typing replaces it),
        // the text goes in, then Return submits and ends the edit. Refused (false) when the field
        // is inactive, disabled or not interactable.
        public bool Type(string typed)
        {
            if (!IsActive() || !IsInteractable()) return false;
            text = typed;
            m_OnSubmit.Invoke(m_Text);
            return true;
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
    }
}
