/*
 * Edits the name and text of one note record inside a host form. LoadData binds the record, its
 * data provider and a GUI updater, fills the two text boxes, and locks them when the provider is
 * read-only. Every edit runs CheckChanges, which compares the trimmed box contents with the
 * record, shows lblInfo while they differ, and raises RecordModifiedStatusChanged. Save copies the
 * trimmed text into the record, has the provider store it through CardOperationDlg, and notifies
 * the updater. Leaving the control with unsaved edits asks whether to save, discard or stay.
 */
using System;
using System.Windows.Forms;
using cz.ralnoria.telvator.utils;
using cz.ralnoria.telvator.utils.card;
using cz.ralnoria.telvator.utils.gui;

namespace cz.ralnoria.telvator.safe.GUI
{

    public partial class ControlNote : UserControl, IRecordGUI
    {
        /// <summary>
        /// Raised when lblConvert is clicked; the control itself does no conversion.
        /// </summary>
        public event EventHandler ConvertProviderClicked;
        public event RecordModifiedStatusChangedHandler RecordModifiedStatusChanged; 

        /// <summary>
        /// Set by LoadData and read by CheckChanges on every edit, so LoadData must run before the
        /// text boxes change.
        /// </summary>
        INoteRecord record;
        IDataProvider provider;
        IRecordGUIUpdater updaterGUI;

        /// <summary>
        /// Calls the parameterless constructor first so the controls exist before LoadData fills
        /// them.
        /// </summary>
        internal ControlNote(IDataProvider provider, INoteRecord note, IRecordGUIUpdater updaterGUI)
            : this()
        {
            LoadData(provider, note, updaterGUI);
        }

        public ControlNote()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Yes keeps focus here if Save fails. No reloads the stored values, dropping the edits.
        /// Cancel keeps focus without saving.
        /// </summary>
        private void ControlNote_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            bool changed = CheckChanges();
            if (!changed) return;

            DialogResult result = TelvaTorApplication.ShowMessage(this.ParentForm, safe.Properties.Resources.MSG_SAVE_RECORD_QUESTION, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            switch (result)
            {
                case DialogResult.Yes:
                    bool ok = Save();
                    e.Cancel = !ok;                    
                    break;
                case DialogResult.No:
                    e.Cancel = false;
                    LoadData(provider, record, updaterGUI);
                    break;
                case DialogResult.Cancel:
                    e.Cancel = true;
                    break;                
            }
        }

        private void edText_TextChanged(object sender, EventArgs e)
        {
            CheckChanges();
        }

        private void edName_TextChanged(object sender, EventArgs e)
        {
            CheckChanges();
        }

        private bool CheckChanges()
        {
            string text = edText.Text.Trim();
            string name = edName.Text.Trim();

            // The record text and name are trimmed too, as Save stores them.
            bool modified = !text.Equals(record.Text.Trim()) || !name.Equals(record.Name.Trim());

            // Clicking lblInfo saves, so it shows only while there is something to save.
            lblInfo.Visible = modified;              
            
            if (RecordModifiedStatusChanged != null)
            {
                RecordModifiedStatusChanged(record, modified);
            }
            
            return modified;
        }



        #region IRecordGUI Members

        /// <summary>
        /// The record is stored before the boxes are filled, because setting Text raises
        /// TextChanged, which runs CheckChanges. The final call updates the indicator and the event
        /// even when the text is unchanged and no TextChanged fires. A record that isn't an
        /// INoteRecord fails at the cast.
        /// </summary>
        public void LoadData(IDataProvider provider, ICustomRecord record, IRecordGUIUpdater updaterGUI)
        {
            this.provider = provider;
            this.record = (INoteRecord)record;
            edName.Text = this.record.Name;
            edText.Text = this.record.Text;
            this.updaterGUI = updaterGUI;
            edName.ReadOnly = provider.IsReadOnly;
            edText.ReadOnly = provider.IsReadOnly;
            // The convert link is offered only for a read-only provider that reports it can
            // convert.
            lblConvert.Visible = provider.IsReadOnly && provider.CanConvert;

            CheckChanges();
        }

        public bool Save()
        {
            try
            {
                // The record takes the new values before provider.Save runs and keeps them even if
                // saving fails.
                record.Name = edName.Text.Trim();
                record.Text = edText.Text.Trim();

                // A non-null result is rethrown so it reaches the same error handling as every
                // other failure.
                Exception error = CardOperationDlg.Start(this, safe.Properties.Resources.MainForm_SavingRecord,
                       new CardOperationProc(delegate(object o) { provider.Save(); }), null);
                if (error != null) throw error;

                // The record and the boxes now match, so this hides lblInfo and reports the record
                // as unmodified.
                CheckChanges();

                updaterGUI.UpdateRecord(record);

                return true;
            }
            catch (Exception)
            {
                // Any exception, including one from UpdateRecord, ends in this one generic message
                // and a false result.
                TelvaTorApplication.ShowError(this.ParentForm, safe.Properties.Resources.MSG_SAVING_RECORD_UNKNOWN_ERROR);
                return false;
            }
        }        
        #endregion

        private void ControlNote_Load(object sender, EventArgs e)
        {

        }

        private void lblInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Save();
        }


        private void lblConvert_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (ConvertProviderClicked != null)
            {
                ConvertProviderClicked(this, EventArgs.Empty);
            }
        }
    }
}
