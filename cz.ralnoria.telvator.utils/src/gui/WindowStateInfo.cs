using System;
using System.Drawing;
using System.Windows.Forms;

namespace cz.ralnoria.telvator.utils.gui
{
    /// <summary>
    /// Position, size and state of a window, kept in the user settings (serialised as XML, hence
    /// the parameterless constructor and the public properties).
    /// </summary>
    [Serializable]
    public class WindowStateInfo
    {
        public Point Location { get; set; }
        public Size Size { get; set; }
        public bool Maximized { get; set; }

        public WindowStateInfo()
        {
        }

        /// <summary>
        /// A maximised or minimised window keeps the bounds it has when restored.
        /// </summary>
        public WindowStateInfo(Form form)
        {
            Rectangle bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
            Location = bounds.Location;
            Size = bounds.Size;
            Maximized = form.WindowState == FormWindowState.Maximized;
        }

        /// <summary>
        /// A minimised window comes back as a normal one.
        /// </summary>
        public void ApplyTo(Form form)
        {
            form.StartPosition = FormStartPosition.Manual;
            form.Bounds = new Rectangle(Location, Size);
            form.WindowState = Maximized ? FormWindowState.Maximized : FormWindowState.Normal;
        }
    }
}
