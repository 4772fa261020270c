// Stand-in for TextMesh Pro: text components that hold their text, colour and layout values, count the
// visible characters and give a preferred size from the text; nothing is drawn.
using System.Text.RegularExpressions;
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft = 257, Top = 258, TopRight = 260, Left = 513, Center = 514, Right = 516, BottomLeft = 1025, Bottom = 1026, BottomRight = 1028, Midline = 4610 }
    public enum FontStyles { Normal = 0, Bold = 1, Italic = 2 }

    public class TMP_TextInfo
    {
        internal TMP_Text owner;
        /// <summary>The characters that are shown: rich-text tags and zero-width spaces are left out.</summary>
        public int characterCount { get { return TMP_Text.Visible(owner.text).Length; } }
        public int lineCount { get { return (owner.text ?? "").Split('\n').Length; } }
    }

    public class TMP_Text : UnityEngine.UI.MaskableGraphic
    {
        [SerializeField] string m_text = "";
        public virtual string text { get { return m_text; } set { m_text = value ?? ""; } }
        public TextAlignmentOptions alignment = TextAlignmentOptions.TopLeft;
        public float fontSize = 36f;
        public float fontSizeMax = 72f;
        public float fontSizeMin = 18f;
        public bool enableAutoSizing;
        public FontStyles fontStyle;
        public int maxVisibleCharacters = 99999;
        public Color32 faceColor = new Color32(255, 255, 255, 255);
        TMP_TextInfo info;
        public TMP_TextInfo textInfo { get { return info ?? (info = new TMP_TextInfo { owner = this }); } }
        public float alpha { get { return color.a; } set { color.a = value; } }

        internal static string Visible(string s) { return Regex.Replace(Regex.Replace(s ?? "", "<[^>]*>", ""), "\u200B", ""); }

        public void ForceMeshUpdate() { }
        public void SetText(string s) { text = s; }
        /// <summary>One line per newline; a character is half the font size wide, a line 1.2 times its height.</summary>
        public Vector2 GetPreferredValues(string s) { return GetPreferredValues(s, 0f, 0f); }
        public Vector2 GetPreferredValues(string s, float width, float height)
        {
            float charWidth = fontSize * 0.5f, lineHeight = fontSize * 1.2f;
            int perLine = width > 0 ? Mathf.Max(1, (int)(width / charWidth)) : int.MaxValue;
            float longest = 0f; int lines = 0;
            foreach (string line in Visible(s).Split('\n'))
            {
                longest = Mathf.Max(longest, Mathf.Min(line.Length, perLine) * charWidth);
                lines += Mathf.Max(1, (line.Length + perLine - 1) / perLine);
            }
            return new Vector2(longest, lines * lineHeight);
        }
        public float preferredWidth { get { return GetPreferredValues(text).x; } }
        public float preferredHeight { get { return GetPreferredValues(text).y; } }
    }

    public class TextMeshProUGUI : TMP_Text { }
    public class TextMeshPro : TMP_Text { }

    public class TMP_InputField : UnityEngine.UI.Selectable
    {
        string m_Text = "";
        public TMP_Text textComponent;
        public int caretWidth = 1;
        public int characterLimit;
        /// <summary>What the player typed; the text component shows it.</summary>
        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; if (textComponent != null) textComponent.text = m_Text + "\u200B"; }
        }
    }
}
