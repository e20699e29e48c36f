using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace cz.ralnoria.telvator.utils.gui
{
    /// <summary>
    /// A textbox with a button that chooses a folder in a folder browser.
    /// </summary>
    public class FolderTextBox : UserControl
    {
        private TextBox txtPath = new TextBox();
        private Button bSelect = new Button();
        private FolderBrowserDialog folderDialog = new FolderBrowserDialog();

        public FolderTextBox()
        {
            Size = new Size(400, 23);
            txtPath.SetBounds(0, 1, 364, 20);
            txtPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            // TextChanged of this control follows the path box.
            txtPath.TextChanged += delegate { OnTextChanged(EventArgs.Empty); };
            bSelect.SetBounds(370, 0, 30, 23);
            bSelect.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            bSelect.Text = "...";
            bSelect.UseVisualStyleBackColor = true;
            bSelect.Click += new EventHandler(bSelect_Click);
            Controls.Add(txtPath);
            Controls.Add(bSelect);
        }

        /// <summary>
        /// The text the folder browser shows above its tree.
        /// </summary>
        [Category("Appearance"), Localizable(true)]
        public string DialogDescription
        {
            get { return folderDialog.Description; }
            set { folderDialog.Description = value; }
        }

        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return txtPath.Text; }
            set { txtPath.Text = value; }
        }

        /// <summary>
        /// The browser starts at the typed folder; Cancel leaves the path as it is.
        /// </summary>
        private void bSelect_Click(object sender, EventArgs e)
        {
            folderDialog.SelectedPath = txtPath.Text;
            if (folderDialog.ShowDialog(this) == DialogResult.OK)
            {
                txtPath.Text = folderDialog.SelectedPath;
            }
        }
    }
}
