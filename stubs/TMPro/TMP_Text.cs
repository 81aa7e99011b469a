// Stand-in for TextMeshPro's TMP_Text, written for this project: keeps its text and estimates its preferred size.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public float fontSize = 36f;
        private string m_text = "";

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        public void SetText(string sourceText) { text = sourceText; }

        public void SetText(string sourceText, bool syncTextInputBox) { text = sourceText; }

        /// <summary>
        /// A plain estimate: each character is half the font size wide, lines wrap at the given
        /// width, each line is 1.2 font sizes high.
        /// </summary>
        public Vector2 GetPreferredValues(string text, float width, float height)
        {
            float charWidth = fontSize * 0.5f, widest = 0f;
            int lines = 0;
            foreach (string line in (text ?? "").Split('\n'))
            {
                float w = line.Length * charWidth;
                widest = Mathf.Max(widest, w);
                lines += width > 0f ? Mathf.Max(1, Mathf.CeilToInt(w / width)) : 1;
            }
            return new Vector2(Mathf.Min(widest, width), lines * fontSize * 1.2f);
        }
    }
}
