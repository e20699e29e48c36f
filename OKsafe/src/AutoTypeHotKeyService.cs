/*
 * When the registered hot key fires, this service finds active records from every registered data
 * provider whose name occurs in the foreground window's title, ignoring case. If several records
 * match, the user picks one in a dialog. It then returns focus to that window and types a key
 * sequence built from the chosen record. If there are no providers or no record matches, it raises
 * MessageRequest instead. Providers are tracked through DataProviderAdded and DataProviderRemoved.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using cz.ralnoria.telvator.safe.GUI.Dialogs;

namespace cz.ralnoria.telvator.safe {

    internal class AutoTypeHotKeyService : CustomHotKey, ISafeService {

        private static readonly int AUTOTYPE_HOT_KEY_ID = 10;

        private ShowMessageHandler messageRequest;
        /// <summary>
        /// The accessors lock on the instance so that concurrent subscribe and unsubscribe calls
        /// cannot lose a handler.
        /// </summary>
        public event ShowMessageHandler MessageRequest {
            add {
                lock (this) {
                    messageRequest += value;
                }
            }
            remove {
                lock (this) {
                    messageRequest -= value;
                }
            }
        }

        private List<IDataProvider> dataProviders = new List<IDataProvider>();

        public AutoTypeHotKeyService(Keys keys, Form recieveForm) : base(AUTOTYPE_HOT_KEY_ID, keys, recieveForm) {
        }

        protected override void ProcessHotKey() {
            //if there is not dataprovider - show error message and exit
            if (dataProviders.Count == 0) {
                // The delegate is null while nobody subscribes, so it is checked before every
                // raise.
                if (messageRequest != null) {
                    messageRequest(null, ServiceMessageType.NO_PROVIDER);
                }
                return;
            }

            // The handle is captured before the selection dialog can take focus, because it is
            // needed later to bring the target window back before typing.
            IntPtr windowHandle = NativeWin32.GetForegroundWindow();
            string foregrounWindowTitle = GetForegroundWindowTitle(windowHandle);
            //**** MAGIC = find all applicationrecords from all providers and append it to one array
            IApplicationRecord[] recs = FindRecordsFromProviders(foregrounWindowTitle);

            if (recs.Length == 0) {
                if (messageRequest != null) {
                    messageRequest(null, ServiceMessageType.NO_RECORD_FOUND);
                }
                return;
            }

            IApplicationRecord app = SelectApplicationRecord(recs);
            if (app == null) {
                return;
            }

            //set run window to foreground
            NativeWin32.SetForegroundWindow(windowHandle);

            // The record's command sequence is expanded with its login, password and name, then
            // sent with the configured pause between keys.
            string keys = CommandKeyManager.KCodeSequence2SendKeySequence(app.KeysCommand, app.Login, app.Password, app.Name);
            SendKeysUtil.SendKeys(keys, AppSettings.AutoTypePauzeInMS);
        }

        private IApplicationRecord SelectApplicationRecord(IApplicationRecord[] recs) {
            if (recs.Length == 1) {
                return recs[0];
            }
            AppSelectionDlg dlg = new AppSelectionDlg(recs);
            DialogResult res = dlg.ShowDialog();
            // A form shown modally is not disposed when it closes; the choice stays readable.
            dlg.Dispose();
            if (res == DialogResult.OK) {
                return dlg.SelectedApplication;
            } else {
                return null;
            }
        }

        private IApplicationRecord[] FindRecordsFromProviders(string title) {
            List<IApplicationRecord> retArray = new List<IApplicationRecord>();

            foreach (IDataProvider provider in dataProviders) {
                foreach (IApplicationRecord rec in provider.Database.Applications) {
                    // A window titled "Inbox - Mail" matches a record named "mail". Inactive
                    // records are skipped. A record name that is empty matches every title.
                    if (rec.Active && title.ToLower().Contains(rec.Name.ToLower())) {
                        retArray.Add(rec);
                    }
                }
            }
            return retArray.ToArray();
        }

        private string GetForegroundWindowTitle(IntPtr windowHandle) {
            // GetWindowText copies at most capacity minus one characters, so doubling the reported
            // length leaves room for the terminator.
            int capacity = NativeWin32.GetWindowTextLength(windowHandle) * 2;
            StringBuilder stringBuilder = new StringBuilder(capacity);
            NativeWin32.GetWindowText(windowHandle, stringBuilder, stringBuilder.Capacity);
            return stringBuilder.ToString();
        }

        public void DataProviderAdded(IDataProvider provider) {
            // The check keeps a provider from being registered twice, which would add each of its
            // matches twice.
            if (!dataProviders.Contains(provider)) {
                dataProviders.Add(provider);
            }
        }

        public void DataProviderRemoved(IDataProvider provider) {
            if (dataProviders.Contains(provider)) {
                dataProviders.Remove(provider);
            }
        }
    }

}
