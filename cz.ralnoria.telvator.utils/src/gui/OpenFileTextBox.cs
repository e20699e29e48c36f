using System.Windows.Forms;

namespace cz.ralnoria.telvator.utils.gui
{
    /// <summary>
    /// A file text box that chooses an existing file to open.
    /// </summary>
    public class OpenFileTextBox : FileTextBox
    {
        public OpenFileTextBox()
            : base(new OpenFileDialog())
        {
            fileOp = "Open";
        }
    }
}
