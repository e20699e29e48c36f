using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace cz.ralnoria.telvator.utils.gui
{
    /// <summary>
    /// A message box with a "don't ask again" check box.
    /// </summary>
    public partial class DisableableMessageBox : Form
    {
        public enum Type { OK, OKCancel, NO_YES }

        public enum Answer { OK, Cancel, YES_ANSWER, NO_ANSWER }

        public DisableableMessageBox(Type type, string caption, string text, string disableCheckText)
        {
            InitializeComponent();
            this.Text = caption;
            lblText.Text = text;
            chkDisable.Text = disableCheckText;
            bOK.Visible = type != Type.NO_YES;
            bCancel.Visible = type == Type.OKCancel;
            bYes.Visible = bNo.Visible = type == Type.NO_YES;
        }

        public bool IsDisableChecked
        {
            get { return chkDisable.Checked; }
        }

        /// <summary>
        /// Closing the box without a button answers Cancel.
        /// </summary>
        public Answer display(IWin32Window owner)
        {
            switch (ShowDialog(owner))
            {
                case DialogResult.OK:
                    return Answer.OK;
                case DialogResult.Yes:
                    return Answer.YES_ANSWER;
                case DialogResult.No:
                    return Answer.NO_ANSWER;
                default:
                    return Answer.Cancel;
            }
        }

        /// <summary>
        /// An answer given with "don't ask again" ticked is kept as the value regValueName under
        /// HKCU\regKeyPath and from then on returned without showing the box. Cancel is never
        /// kept. defaultAnswer is the button that Enter presses.
        /// </summary>
        public Answer display(IWin32Window owner, Answer defaultAnswer, string regKeyPath, string regValueName)
        {
            string key = @"HKEY_CURRENT_USER\" + regKeyPath;
            object stored = Registry.GetValue(key, regValueName, null);
            if (stored != null)
            {
                return (Answer)Enum.Parse(typeof(Answer), stored.ToString());
            }

            Button accept = defaultAnswer == Answer.YES_ANSWER ? bYes : defaultAnswer == Answer.NO_ANSWER ? bNo : defaultAnswer == Answer.Cancel ? bCancel : bOK;
            AcceptButton = accept;
            ActiveControl = accept;

            Answer answer = display(owner);
            if (IsDisableChecked && answer != Answer.Cancel)
            {
                Registry.SetValue(key, regValueName, answer.ToString());
            }
            return answer;
        }
    }
}
