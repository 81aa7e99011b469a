// Stand-in for TextMeshPro's TMP_Dropdown, written for this project: options and a value that raises onValueChanged when it changes.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
        }

        public class DropdownEvent : UnityEvent<int> { }

        /// <summary>
        /// Optional: shows the chosen option's text.
        /// </summary>
        public TMP_Text captionText;
        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        private int m_Value;

        /// <summary>
        /// Like Unity: ignored while there are no options, clamped to them, raises onValueChanged
        /// only when it changes.
        /// </summary>
        public int value
        {
            get { return m_Value; }
            set { Set(value, true); }
        }

        public void SetValueWithoutNotify(int input) { Set(input, false); }

        private void Set(int input, bool notify)
        {
            if (input == m_Value || options.Count == 0) return;
            m_Value = Mathf.Clamp(input, 0, options.Count - 1);
            RefreshShownValue();
            if (notify) onValueChanged.Invoke(m_Value);
        }

        public void AddOptions(List<OptionData> options)
        {
            this.options.AddRange(options);
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        public void RefreshShownValue()
        {
            if (captionText != null) captionText.text = m_Value < options.Count ? options[m_Value].text : "";
        }
    }
}
