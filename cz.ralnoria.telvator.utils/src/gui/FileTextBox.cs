/*
 * A user control pairing a label and a path text box with a select button. The button runs
 * SelectFile, which seeds the file dialog passed to the constructor from the current path and
 * writes the chosen file name back into the text box. DefaultExt, Filter, FilterIndex and
 * SupportMultiDottedExtensions pass straight through to that dialog. Edits in the inner text box
 * are raised again as this control's own TextChanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace cz.ralnoria.telvator.utils.gui
{
    /// <summary>
    /// A textbox which supports opening file dialog to choose a file 
    /// using given file dialog.
    /// </summary>
    public partial class FileTextBox : UserControl
    {
        /// <summary>
        /// Only the second constructor sets this; the parameterless one leaves it null. DefaultExt,
        /// Filter and FilterIndex check for null and fall back to "", "" and 0.
        /// </summary>
        protected readonly FileDialog fileDialog;

        protected string fileOp = "Unknown";

        public FileTextBox()
        {
            InitializeComponent();
        }

        public FileTextBox(FileDialog fileDialog)
        {
            InitializeComponent();
            this.fileDialog = fileDialog;
        }

        /// <summary>
        /// Hides the inherited TextChanged so it tracks typing in txtPath; txtPath_TextChanged
        /// raises it with the inner text box as the sender.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Browsable(true)]
        new public event EventHandler TextChanged;

        public string FileOperation
        {
            get { return fileOp; }
            set { }
        }

        [Category("Appearance"), Localizable(true)]
        public string LabelText
        {
            get { return this.label1.Text; }
            set { this.label1.Text = value; }
        }

        [Category("Appearance"), Localizable(true)]
        public string DefaultExt
        {
            get { return (fileDialog != null) ? fileDialog.DefaultExt : ""; }
            set { if (fileDialog != null) { fileDialog.DefaultExt = value; } }
        }

        [Category("Appearance"), Localizable(true)]
        public string Filter
        {
            get { return (fileDialog != null) ? fileDialog.Filter : ""; }
            set { if (fileDialog != null) { fileDialog.Filter = value; } }
        }

        [Category("Appearance"), Localizable(true)]
        public int FilterIndex
        {
            get { return (fileDialog != null) ? fileDialog.FilterIndex : 0; }
            set { if (fileDialog != null) { fileDialog.FilterIndex = value; } }
        }

        /// <summary>
        /// Text reads and writes txtPath, so the path is the control's text and assigning it raises
        /// TextChanged.
        /// </summary>
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get
            {
                return txtPath.Text;
            }
            set
            {
                txtPath.Text = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Browsable(true)]
        public bool ReadOnly
        {
            get { return txtPath.ReadOnly; }
            set { txtPath.ReadOnly = value; }
        }

        [Category("Behavior"), Browsable(true)]
        public bool SupportMultiDottedExtensions
        {
            get
            {
                return fileDialog.SupportMultiDottedExtensions;
            }
            set
            {
                fileDialog.SupportMultiDottedExtensions = value;
            }
        }

        public void SelectFile()
        {
            // A blank or whitespace path leaves the dialog as it was. For "C:\data\a.txt" the
            // dialog gets FileName "a.txt" and InitialDirectory "C:\data".
            if (txtPath.Text.Trim() != "")
            {
                fileDialog.FileName = System.IO.Path.GetFileName(txtPath.Text);
                fileDialog.InitialDirectory = System.IO.Path.GetDirectoryName(txtPath.Text);
            }

            // The path changes only on OK, so cancelling keeps the old text.
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {                
                txtPath.Text = fileDialog.FileName;
            }
        }

        ///////////////////////////////////////////////
        //  EVENT HANDLERS
        ///////////////////////////////////////////////

        private void bSelect_Click(object sender, System.EventArgs e)
        {
            SelectFile();
        }

        private void txtPath_TextChanged(object sender, EventArgs e)
        {
            // The check skips the call when nobody has subscribed.
            if (this.TextChanged != null)
                TextChanged(sender, e);
        }

    }
}
