/*
 * Declares a handler taking the sender and the double-clicked InfoTableItem, as CertListView uses.
 */
using System.Windows.Forms;

namespace cz.ralnoria.telvator.utils.gui
{
    public delegate void ItemDoubleClickEventHandler(object sender, InfoTableItem item);
}
