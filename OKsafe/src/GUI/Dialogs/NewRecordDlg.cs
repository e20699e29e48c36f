/*
 * Lets the user pick a record kind with three radio buttons and a database from a
 * DataProviderSelector; the caller reads both choices after the dialog closes.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using cz.ralnoria.telvator.safe.GUI.Helpers;

namespace cz.ralnoria.telvator.safe.GUI.Dialogs
{
    /// <summary>
    /// Asks which kind of record to add and to which of the open databases.
    /// </summary>
    public class NewRecordDlg : Form
    {
        public enum RECORD_KIND { APPLICATION, WEP_PAGE, NOTE }

        private DataProviderSelector dataProviderSelector;
        private RadioButton[] kinds;

        /// <summary>
        /// Sorting on p != selected puts false before true, so selected moves to the front; OrderBy
        /// is stable, so the others keep their order, and a selected provider absent from the list
        /// changes nothing.
        /// </summary>
        public NewRecordDlg(IDataProvider[] providers, IDataProvider selected)
        {
            InitializeComponent();
            // the selector chooses the first one it is given
            dataProviderSelector.LoadDataProviders(providers.OrderBy(p => p != selected).ToArray());
        }

        public RECORD_KIND SelectedRecordType
        {
            // The radio buttons share one parent and the first starts checked, so one is checked;
            // its index is cast to the enum, whose order must match kinds.
            get { return (RECORD_KIND)System.Array.FindIndex(kinds, k => k.Checked); }
        }

        public IDataProvider SelectedProvider
        {
            get { return dataProviderSelector.SelectedProvider; }
        }

        private void InitializeComponent()
        {
            Label label1 = new Label();
            Button btnOK = new Button();
            Button btnCancel = new Button();
            this.dataProviderSelector = new DataProviderSelector();
            this.kinds = new RadioButton[] { new RadioButton(), new RadioButton(), new RadioButton() };
            this.SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(12, 15);
            label1.Text = "Database:";
            // 
            // dataProviderSelector
            // 
            this.dataProviderSelector.Location = new Point(12, 35);
            this.dataProviderSelector.Name = "dataProviderSelector";
            this.dataProviderSelector.Size = new Size(276, 21);
            this.dataProviderSelector.TabIndex = 0;
            // 
            // kinds
            // 
            string[] texts = { "Application", "Web page", "Note" };
            for (int i = 0; i < kinds.Length; i++)
            {
                kinds[i].AutoSize = true;
                kinds[i].Location = new Point(12, 70 + 24 * i);
                kinds[i].TabIndex = 1 + i;
                kinds[i].Text = texts[i];
                this.Controls.Add(kinds[i]);
            }
            kinds[0].Checked = true;
            // 
            // btnOK
            // 
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(132, 150);
            btnOK.Size = new Size(75, 25);
            btnOK.TabIndex = 4;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(213, 150);
            btnCancel.Size = new Size(75, 25);
            btnCancel.TabIndex = 5;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // NewRecordDlg
            // 
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
            this.ClientSize = new Size(300, 187);
            this.Controls.Add(label1);
            this.Controls.Add(this.dataProviderSelector);
            this.Controls.Add(btnOK);
            this.Controls.Add(btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewRecordDlg";
            this.ShowInTaskbar = false;
            this.Text = "New record";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
