using System.IO;
using System.Windows.Forms;
using cz.ralnoria.telvator.manager.dialogs;
using cz.ralnoria.telvator.manager.Properties;
using cz.ralnoria.telvator.pkcs11;
using cz.ralnoria.telvator.utils.card;
using cz.ralnoria.telvator.utils.gui;
using DataObject = cz.ralnoria.telvator.pkcs11.DataObject;

namespace cz.ralnoria.telvator.manager.card
{
    /// <summary>
    /// Datovy objekt karty. Info je vyrovnavaci pamet pro zobrazeni, plni ji LoadInfo.
    /// </summary>
    public class CardDataObject : CardP11Object
    {
        public readonly DataObject DataObj;

        public DataObjectBasicInfo Info;

        public CardDataObject(CardInfoFull card, DataObject dataObj) : base(card)
        {
            DataObj = dataObj;
        }

        public void LoadInfo()
        {
            Info = DataObj.Info;
        }

        /// <summary>
        /// Static, so one dialog (and its last folder) is shared by all instances.
        /// </summary>
        private static SaveFileDialog saveDataDialog;

        /// <summary>
        /// Runs an operation that reads the object's value; a private one is read after a login.
        /// </summary>
        private bool ReadOut(CardManagerPanel managerPanel, string processText, CardOperationProc proc, object param)
        {
            if (Info.IsPrivate && !LoginIfNeeded(managerPanel))
                return false;
            return CardOperationDlg.StartAndCheck(managerPanel, processText, proc, param);
        }

        /// <summary>
        /// Saves the object to a password-protected backup file (.dao), with all that its restore
        /// needs: value, label, application, privacy and reserved size.
        /// </summary>
        public void BackupData(CardManagerPanel managerPanel)
        {
            FilePasswordDlg dlg = new FilePasswordDlg(true, Resources.titleBackupData, Resources.fileFilterDao, "dao");
            if (dlg.ShowDialog(managerPanel) != DialogResult.OK)
                return;
            if (ReadOut(managerPanel, Resources.processBackupData, BackupDataProc, new string[] { dlg.FileName, dlg.Password }))
                TelvaTorApplication.ShowMessage(managerPanel, Resources.msgDataBackedUp);
        }

        private void BackupDataProc(object o)
        {
            string[] fileAndPassword = (string[])o;
            CardDataObjectEncryptor backup = new CardDataObjectEncryptor();
            backup.Contents = DataObj.Content;
            backup.IsPublic = !Info.IsPrivate;
            backup.MaxSize = Info.ReservedSize;
            backup.AppId = Info.AppId;
            backup.Label = Info.Label;
            backup.CreateBackupFile(fileAndPassword[0], fileAndPassword[1]);
        }

        /// <summary>
        /// Writes the object's value to a file as it is.
        /// </summary>
        public void ExportData(CardManagerPanel managerPanel)
        {
            if (saveDataDialog == null)
            {
                saveDataDialog = new SaveFileDialog();
                saveDataDialog.Filter = Resources.fileFilterAll;
            }
            if (saveDataDialog.ShowDialog(managerPanel) != DialogResult.OK)
                return;
            if (ReadOut(managerPanel, Resources.processExportData, ExportDataProc, saveDataDialog.FileName))
                TelvaTorApplication.ShowMessage(managerPanel, Resources.msgDataExported);
        }

        private void ExportDataProc(object fileName)
        {
            File.WriteAllBytes((string)fileName, DataObj.Content);
        }

        private void DeleteProc(object o)
        {
            DataObj.Delete();
            card.DataObjects.Remove(this);
            card.UpdateMemoryInfoOnlyData();
        }

        public void Delete(CardManagerPanel managerPanel)
        {
            if (MessageBox.Show(managerPanel, Resources.msgDeleteDataQuestion, Program.AppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                != DialogResult.Yes) return;

            if (!LoginIfNeeded(managerPanel)) return;

            CardOperationDlg.StartAndCheck(managerPanel, Resources.processDeletingData, DeleteProc, null);
            managerPanel.ReselectCurrentPage();
        }

        private void ChangeLabelProc(object label)
        {
            DataObj.Label = (string)label;
            Info.Label = (string)label;
        }

        /// <summary>
        /// Login is asked for only after the user has entered a new label.
        /// </summary>
        public void ChangeLabel(CardManagerPanel managerPanel)
        {
            ChangeLabelDlg dlg = new ChangeLabelDlg();
            dlg.Label = Info.Label;
            if (dlg.ShowDialog(managerPanel) != DialogResult.OK || dlg.Label == Info.Label) return;

            if (!LoginIfNeeded(managerPanel)) return;

            CardOperationDlg.StartAndCheck(managerPanel, Resources.processChangeLabel, ChangeLabelProc, dlg.Label);
            managerPanel.ReselectCurrentPage();
        }
    }
}
