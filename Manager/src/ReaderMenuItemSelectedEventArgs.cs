using System;
using cz.ralnoria.telvator.pkcs11;

namespace cz.ralnoria.telvator.manager
{
    /// <summary>
    /// The reader and which of its items (the card itself or one of its pages) was selected.
    /// </summary>
    public class ReaderMenuItemSelectedEventArgs : EventArgs
    {
        public readonly Slot Slot;
        public readonly ReaderMenuItem MenuItemType;

        public ReaderMenuItemSelectedEventArgs(Slot slot, ReaderMenuItem menuItemType)
        {
            Slot = slot;
            MenuItemType = menuItemType;
        }
    }
}
