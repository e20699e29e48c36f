using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace cz.ralnoria.telvator.safe.GUI.Helpers
{
    /// <summary>
    /// Editor of a key sequence in the user form. With ColorizeKeys every {...} key is marked:
    /// a known key gets the background ColorKey, an unknown one the text colour ColorUnknownKey.
    /// </summary>
    public class RichTextBoxEx : RichTextBox
    {
        private bool colorizing;

        public bool ColorizeKeys { get; set; }

        public Color ColorKey { get; set; }

        public Color ColorUnknownKey { get; set; }

        protected override void OnTextChanged(EventArgs e)
        {
            // Marking changes the selection, which must not start another round.
            if (ColorizeKeys && !colorizing)
            {
                Colorize();
            }
            base.OnTextChanged(e);
        }

        private void Colorize()
        {
            colorizing = true;
            int start = SelectionStart, length = SelectionLength;
            SelectAll();
            SelectionBackColor = BackColor;
            SelectionColor = ForeColor;
            // "{{}" and "{}}" are the literal braces; any other {...} is a key
            foreach (Match key in Regex.Matches(Text, @"\{\{\}|\{\}\}|\{[^{}]*\}"))
            {
                Select(key.Index, key.Length);
                if (CommandKeyManager.IsValidUserKey(key.Value))
                {
                    SelectionBackColor = ColorKey;
                }
                else
                {
                    SelectionColor = ColorUnknownKey;
                }
            }
            Select(start, length);
            colorizing = false;
        }
    }
}
