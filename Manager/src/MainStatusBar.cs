using System.Windows.Forms;

namespace cz.ralnoria.telvator.manager
{
    /// <summary>
    /// Stavovy radek hlavniho okna. Jeden jeho stitek ukazuje bud zpravu programu, nebo napovedu
    /// k polozce menu, nad kterou je mys.
    /// </summary>
    public class MainStatusBar : StatusStrip
    {
        private string message = "";
        private string menuItemToolTipMessage;

        /// <summary>
        /// Index of the label in Items that shows the texts.
        /// </summary>
        public int MessageLabelIndex { get; set; }

        /// <summary>
        /// The help text of the hovered item; null gives the program's message back.
        /// </summary>
        public string MenuItemToolTipMessage
        {
            get { return menuItemToolTipMessage; }
            set
            {
                menuItemToolTipMessage = value;
                ShowText();
            }
        }

        /// <summary>
        /// The program's message, shown while no menu item is hovered.
        /// </summary>
        public string Message
        {
            get { return message; }
            set
            {
                message = value ?? "";
                ShowText();
            }
        }

        /// <summary>
        /// Clears the message, e.g. once the module it spoke of is unloaded.
        /// </summary>
        public void Reset()
        {
            menuItemToolTipMessage = null;
            Message = "";
        }

        private void ShowText()
        {
            if (MessageLabelIndex < Items.Count)
                Items[MessageLabelIndex].Text = menuItemToolTipMessage ?? message;
        }
    }
}
