// Stands in for UnityEngine.UI.Selectable, Button, Toggle, ToggleGroup, Slider, InputField and
// Dropdown (Unity UI): the controls keep their state and fire their events when it changes, the
// way a tap or an edit would (Button: onClick.Invoke()).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        bool m_IsOn;
        ToggleGroup m_Group;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public ToggleGroup group
        {
            get => m_Group;
            set { m_Group = value; if (m_Group != null && m_IsOn) m_Group.NotifyToggleOn(this); }
        }

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                if (!value && m_Group != null && !m_Group.allowSwitchOff && m_Group.IsOnlyOn(this)) return;
                m_IsOn = value;
                if (value && m_Group != null) m_Group.NotifyToggleOn(this);
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        readonly List<Toggle> m_Toggles = new List<Toggle>();
        public bool allowSwitchOff { get; set; }

        internal bool IsOnlyOn(Toggle t) => !m_Toggles.Exists(o => o != t && o.isOn && o.group == this);

        internal void NotifyToggleOn(Toggle toggle)
        {
            if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle);
            m_Toggles.RemoveAll(t => t == null || t.group != this);
            foreach (var t in m_Toggles.ToArray())
                if (t != toggle && t.isOn)
                {
                    bool keep = allowSwitchOff;
                    allowSwitchOff = true;
                    t.isOn = false;
                    allowSwitchOff = keep;
                }
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        float m_Value;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        /// <summary>
        /// Changing minValue or maxValue here leaves the current value as it is, whereas Unity's
        /// Slider clamps it again to the new range.
        /// </summary>
        public float minValue { get; set; } = 0f;
        public float maxValue { get; set; } = 1f;

        public float value
        {
            get => m_Value;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] string m_Text = "";
        /// <summary>
        /// Nothing in this stub raises onEndEdit, whereas Unity's InputField raises it when editing
        /// ends, so it fires only on a caller's own Invoke.
        /// </summary>
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

        public string text
        {
            get => m_Text;
            set
            {
                string v = value ?? "";
                if (v == m_Text) return;
                m_Text = v;
                onValueChanged.Invoke(v);
            }
        }

        public void ActivateInputField() { }   // focus only: text comes from the host's "type" command
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }
        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        int m_Value;
        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        public int value
        {
            get => m_Value;
            set
            {
                int v = Mathf.Clamp(value, 0, Mathf.Max(0, options.Count - 1));
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }

        public void AddOptions(List<string> options)
        {
            foreach (var o in options) this.options.Add(new OptionData(o));
        }

        public void ClearOptions()
        {
            options.Clear();
            m_Value = 0;
        }
    }
}
