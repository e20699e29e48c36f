using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using cz.ralnoria.telvator.utils.gui;
using cz.ralnoria.telvator.utils.Properties;

namespace cz.ralnoria.telvator.utils.card
{
    /// <summary>
    /// Runs a card operation on a worker thread while a modal window asks the user to wait. The
    /// owner may be null, and the calling thread need not be the UI thread: the window then has a
    /// message loop of its own on the calling thread.
    /// </summary>
    public class CardOperationDlg : Form
    {
        /// <summary>
        /// The CKR_* codes of the card errors that have a text of their own. A card error is known
        /// by its public uint ErrorCode; utils does not reference the PKCS#11 layer.
        /// </summary>
        const uint CKR_PIN_INCORRECT = 0xA0, CKR_PIN_LOCKED = 0xA4;

        readonly CardOperationProc proc;
        readonly object state;
        Exception error;
        bool finished;

        CardOperationDlg(string text, CardOperationProc proc, object state)
        {
            this.proc = proc;
            this.state = state;

            Label label = new Label();
            label.AutoSize = false;
            label.Location = new Point(12, 12);
            label.Size = new Size(296, 30);
            label.Text = text;
            ProgressBar bar = new ProgressBar();
            bar.Style = ProgressBarStyle.Marquee;
            bar.Location = new Point(12, 48);
            bar.Size = new Size(296, 16);
            Controls.Add(label);
            Controls.Add(bar);

            Text = TelvaTorApplication.AppTitle;
            ClientSize = new Size(320, 76);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Thread worker = new Thread(Work);
            worker.IsBackground = true;
            worker.Start();
        }

        void Work()
        {
            try
            {
                proc(state);
            }
            catch (Exception e)
            {
                error = e;
            }
            BeginInvoke((MethodInvoker)delegate
            {
                finished = true;
                Close();
            });
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The window stays until the operation has ended.
            e.Cancel = !finished;
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Runs proc(state) and returns the exception it threw, or null.
        /// </summary>
        public static Exception Start(IWin32Window owner, string text, CardOperationProc proc, object state)
        {
            using (CardOperationDlg dlg = new CardOperationDlg(text, proc, state))
            {
                dlg.StartPosition = owner == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent;
                dlg.ShowDialog(owner);
                return dlg.error;
            }
        }

        /// <summary>
        /// Runs proc(state); when it fails, shows the error and returns false.
        /// </summary>
        public static bool StartAndCheck(IWin32Window owner, string text, CardOperationProc proc, object state)
        {
            Exception e = Start(owner, text, proc, state);
            if (e != null)
                TelvaTorApplication.ShowError(owner, ErrorText(e));
            return e == null;
        }

        /// <summary>
        /// Runs proc(state) and throws again what it threw.
        /// </summary>
        public static void StartAndThrow(IWin32Window owner, string text, CardOperationProc proc, object state)
        {
            Exception e = Start(owner, text, proc, state);
            if (e != null)
                ExceptionDispatchInfo.Capture(e).Throw();
        }

        static string ErrorText(Exception e)
        {
            PropertyInfo code = e.GetType().GetProperty("ErrorCode");
            if (code != null && code.PropertyType == typeof(uint))
            {
                switch ((uint)code.GetValue(e, null))
                {
                    case CKR_PIN_INCORRECT: return Resources.ckrPinIncorrect;
                    case CKR_PIN_LOCKED: return Resources.ckrPinLocked;
                }
            }
            return string.Format(Resources.ckrDefault, e.Message);
        }
    }
}
