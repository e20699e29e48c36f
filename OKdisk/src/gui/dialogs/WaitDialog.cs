using System.Windows.Forms;

namespace cz.ralnoria.telvator.disk.gui.dialogs
{
    /// <summary>dialog, který se ukáže, když něco chvíli trvá</summary>
    public partial class WaitDialog : Form
    {
        /// <summary>dialog, který se ukáže, když něco chvíli trvá</summary>
        public WaitDialog()
        {
            this.InitializeComponent();

            // Hiding the control box together with cancelling every FormClosing means the user
            // cannot close the window; code that closes it goes through the same handler.
            ControlBox = false;
        }

        /// <summary>nedovolit zavření okna (hlavně si to uhrát kvůli close na křížku)</summary>
        private void PleaseWait_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Every close request is cancelled, including ones made from code.
            e.Cancel = true;
        }
    }
}
