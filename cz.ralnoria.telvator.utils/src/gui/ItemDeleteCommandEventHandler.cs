/*
 * Declares a handler taking the sender and the InfoTableItem concerned.
 */
using System.Windows.Forms;

namespace cz.ralnoria.telvator.utils.gui
{
    public delegate void ItemDeleteCommandEventHandler(object sender, InfoTableItem item);
}
