using System;
using System.Collections.Generic;

namespace cz.ralnoria.telvator.utils.gui
{
    /// <summary>
    /// Column of an InfoTable: caption, width in pixels and how its cells are read for sorting.
    /// </summary>
    public class InfoTableColumn
    {
        int width = 60;

        internal InfoTable owner;

        internal InfoTableSorterValueKind valueKind = InfoTableSorterValueKind.Text;

        public InfoTableColumn(string text)
        {
            Text = text;
        }

        public string Text { get; set; }

        /// <summary>
        /// Setting the width lays the owning table out again.
        /// </summary>
        public int Width
        {
            get { return width; }
            set
            {
                width = value;
                if (owner != null) owner.ColumnsUpdated();
            }
        }

        /// <summary>
        /// Sets the width without telling the table; the caller lays it out afterwards.
        /// </summary>
        public void SetWidthNoUpdate(int width)
        {
            this.width = width;
        }

        public void SetValueKind(InfoTableSorterValueKind kind)
        {
            valueKind = kind;
        }
    }

    /// <summary>
    /// Columns of an InfoTable; each added column belongs to the table.
    /// </summary>
    public class InfoTableColumnCollection
    {
        List<InfoTableColumn> columns = new List<InfoTableColumn>();
        InfoTable table;

        internal InfoTableColumnCollection(InfoTable table)
        {
            this.table = table;
        }

        public int Count
        {
            get { return columns.Count; }
        }

        public InfoTableColumn this[int index]
        {
            get { return columns[index]; }
        }

        public void AddRange(InfoTableColumn[] newColumns)
        {
            foreach (InfoTableColumn c in newColumns)
            {
                c.owner = table;
                columns.Add(c);
            }
            table.ColumnsUpdated();
        }
    }
}
