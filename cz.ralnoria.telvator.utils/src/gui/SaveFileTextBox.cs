using System.Windows.Forms;

namespace cz.ralnoria.telvator.utils.gui
{
    /// <summary>
    /// A file text box that chooses the name of a file to save.
    /// </summary>
    public class SaveFileTextBox : FileTextBox
    {
        public SaveFileTextBox()
            : base(new SaveFileDialog())
        {
            fileOp = "Save";
        }
    }
}
