// Stands in for the engine's UnityEngine.UI.Text: a label. Its preferred size is measured from the text with fixed
// glyph widths (half the font size, a full one for CJK), as no font is loaded.
using System;
using System.Linq;

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic, ILayoutElement
    {
        [SerializeField]
        private string m_Text = string.Empty;
        [SerializeField]
        private int m_FontSize = 14;
        [SerializeField]
        private FontStyle m_FontStyle = FontStyle.Normal;
        [SerializeField]
        private TextAnchor m_Alignment = TextAnchor.UpperLeft;

        public Text()
        {
            color = new Color(50f / 255f, 50f / 255f, 50f / 255f, 1f);
        }

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }

        public FontStyle fontStyle
        {
            get { return m_FontStyle; }
            set { m_FontStyle = value; }
        }

        public TextAnchor alignment
        {
            get { return m_Alignment; }
            set { m_Alignment = value; }
        }

        float LineWidth(string line)
        {
            return line.Sum(c => c >= 0x2E80 ? 1f : 0.5f) * m_FontSize;
        }

        public float preferredWidth
        {
            get { return m_Text.Split('\n').Select(LineWidth).DefaultIfEmpty(0f).Max(); }
        }

        // Lines wrapped at the rectangle's width.
        public float preferredHeight
        {
            get
            {
                if (m_Text.Length == 0)
                {
                    return 0f;
                }
                float width = rectTransform.rect.width;
                // Each line's width is divided by the rectangle's width without word breaks, where
                // the engine wraps at words, and each line counts as 1.15 font sizes tall, where
                // the engine uses the font's line height.
                int lines = m_Text.Split('\n').Sum(l => width > 0f ? Math.Max(1, (int)Math.Ceiling(LineWidth(l) / width)) : 1);
                return lines * m_FontSize * 1.15f;
            }
        }

        public float minWidth
        {
            get { return 0f; }
        }

        public float minHeight
        {
            get { return 0f; }
        }
    }
}
