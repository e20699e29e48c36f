/*
 * Declares a handler taking the sender and a Windows Forms ListViewItem.
 */
using System.Windows.Forms;

namespace cz.ralnoria.telvator.utils.gui
{
    public delegate void ItemDeleteKeyUpEventHandler(object sender, ListViewItem item);
}
