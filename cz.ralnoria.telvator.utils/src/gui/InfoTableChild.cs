using System;
using System.Windows.Forms;

namespace cz.ralnoria.telvator.utils.gui
{
    /// <summary>
    /// Part of an InfoTable (header, rows) that knows its table and paints nothing while the table
    /// is updating.
    /// </summary>
    class InfoTableChild : Control
    {
        /// <summary>
        /// The table this part belongs to; set by the table.
        /// </summary>
        internal InfoTable owner;

        protected bool IsUpdating
        {
            get { return owner != null && owner.IsUpdating; }
        }

        internal void InvalidateIfNotUpdating()
        {
            if (!IsUpdating)
            {
                Invalidate();
            }
        }
    }
}
