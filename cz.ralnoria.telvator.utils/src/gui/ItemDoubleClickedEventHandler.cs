/*
 * Declares a handler taking the sender and the double-clicked ListViewItem.
 */
using System.Windows.Forms;

namespace cz.ralnoria.telvator.utils.gui
{
    public delegate void ItemDoubleClickedEventHandler(object sender, ListViewItem item);
}
