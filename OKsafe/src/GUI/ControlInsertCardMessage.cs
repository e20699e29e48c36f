/*
 * Static placeholder: one label fills the control and shows the application image above a centred
 * message, with no state or events.
 */
using System.Drawing;
using System.Windows.Forms;

namespace cz.ralnoria.telvator.safe.GUI
{
    /// <summary>
    /// Shown while no database is listed: asks for the card, or for a backup file.
    /// </summary>
    public class ControlInsertCardMessage : UserControl
    {
        public ControlInsertCardMessage()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Label lblMessage = new Label();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            lblMessage.Dock = DockStyle.Fill;
            lblMessage.Image = global::cz.ralnoria.telvator.safe.Properties.Resources.TelvaTorSafe;
            lblMessage.ImageAlign = ContentAlignment.TopCenter;
            lblMessage.Padding = new Padding(20, 40, 20, 20);
            lblMessage.Text = "Insert your smart card into the reader.\r\n\r\nA database backup file (.dao) can be opened with File > Open.";
            lblMessage.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // ControlInsertCardMessage
            // 
            this.Controls.Add(lblMessage);
            this.Name = "ControlInsertCardMessage";
            this.Size = new Size(400, 300);
            this.ResumeLayout(false);
        }
    }
}
