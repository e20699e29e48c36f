/*
 * Declares a callback given a menu and ListViewItem, returning a bool plus an output object.
 */
using System;
using System.Windows.Forms;

namespace cz.ralnoria.telvator.utils.gui
{
    public delegate bool PrepareInfoListContextMenu(ContextMenuStrip ctxMenu, ListViewItem itemForMenu, out Object objectForMenu);
}
