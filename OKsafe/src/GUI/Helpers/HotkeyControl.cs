using System.Windows.Forms;

namespace cz.ralnoria.telvator.safe.GUI.Helpers
{
    /// <summary>
    /// Text box that takes the key combination pressed in it as a hotkey: Hotkey is the key,
    /// HotkeyModifiers the Ctrl, Alt and Shift held with it. Backspace or Delete alone clears it.
    /// </summary>
    public class HotkeyControl : TextBox
    {
        private Keys hotkey = Keys.None;
        private Keys modifiers = Keys.None;

        public HotkeyControl()
        {
            ShortcutsEnabled = false;
            Redraw();
        }

        public Keys Hotkey
        {
            get { return hotkey; }
            set { hotkey = value; Redraw(); }
        }

        public Keys HotkeyModifiers
        {
            get { return modifiers; }
            set { modifiers = value; Redraw(); }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            e.Handled = e.SuppressKeyPress = true;
            if ((e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete) && e.Modifiers == Keys.None)
            {
                hotkey = modifiers = Keys.None;
            }
            else if (e.KeyCode == Keys.ShiftKey || e.KeyCode == Keys.ControlKey || e.KeyCode == Keys.Menu)
            {
                // a modifier alone is shown until the key comes
                hotkey = Keys.None;
                modifiers = e.Modifiers;
            }
            else
            {
                hotkey = e.KeyCode;
                modifiers = e.Modifiers;
            }
            Redraw();
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void Redraw()
        {
            string text = ((modifiers & Keys.Control) != 0 ? "Ctrl + " : "")
                + ((modifiers & Keys.Alt) != 0 ? "Alt + " : "")
                + ((modifiers & Keys.Shift) != 0 ? "Shift + " : "");
            Text = hotkey == Keys.None && text == "" ? "None" : text + (hotkey == Keys.None ? "" : hotkey.ToString());
            SelectionStart = Text.Length;
        }
    }
}
