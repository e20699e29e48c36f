using System;
using System.Drawing;
using System.Windows.Forms;

namespace cz.ralnoria.telvator.utils.gui
{
    /// <summary>
    /// Table of InfoTableItem rows under a header of InfoTableColumn captions. Columns are resized
    /// by dragging their edges and sorted by clicking their captions (again for the reverse order);
    /// a click selects one row, Ctrl+click adds or removes a row.
    /// </summary>
    public class InfoTable : UserControl
    {
        /// <summary>
        /// Odsazení textu zleva (v pixelech), stejné jako v hlavičce
        /// </summary>
        const int leftPadding = 5;

        InfoTableHeader header;
        Panel rowsPanel;
        Rows rows;
        InfoTableSorter sorter = new InfoTableSorter();
        bool columnsAreAutoSized;
        object objectForMenu;

        public InfoTable()
        {
            Columns = new InfoTableColumnCollection(this);
            Items = new InfoTableItemCollection(this);

            header = new InfoTableHeader();
            header.owner = this;
            header.ClickableColumnHeaders = true;

            rows = new Rows();
            rows.owner = this;
            rowsPanel = new Panel();
            rowsPanel.AutoScroll = true;
            rowsPanel.Dock = DockStyle.Fill;
            rowsPanel.BackColor = SystemColors.Window;
            rowsPanel.Controls.Add(rows);
            // The header scrolls sideways with the rows; a click below the last row clears the
            // selection.
            rowsPanel.Scroll += delegate { header.Left = rowsPanel.AutoScrollPosition.X; };
            rowsPanel.Layout += delegate { header.Left = rowsPanel.AutoScrollPosition.X; };
            rowsPanel.MouseDown += delegate { SelectOnly(null); };

            Controls.Add(rowsPanel);
            Controls.Add(header);
            BorderStyle = BorderStyle.Fixed3D;
            LayoutHeader();
        }

        public InfoTableColumnCollection Columns { get; private set; }
        public InfoTableItemCollection Items { get; private set; }

        /// <summary>
        /// A new snapshot of the selected rows, in table order, on each read.
        /// </summary>
        public InfoTableSelectedItemCollection SelectedItems
        {
            get { return new InfoTableSelectedItemCollection(this); }
        }

        public int SortColumn { get; private set; }
        public SortOrder SortOrder { get; private set; }

        public event ItemDoubleClickEventHandler ItemDoubleClick;

        /// <summary>
        /// Raised with the first selected row when the user presses Delete.
        /// </summary>
        public event ItemDeleteCommandEventHandler ItemDeleteCommand;

        /// <summary>
        /// Shown on a right click over a row; null shows no menu.
        /// </summary>
        public ContextMenuStrip CtxMenu { get; set; }

        /// <summary>
        /// Called before the menu is shown; returning false keeps it hidden.
        /// </summary>
        public PrepareInfoTableContextMenu PrepareContextMenu { get; set; }

        /// <summary>
        /// The object PrepareContextMenu handed back for the menu shown last, or null when it is
        /// not a T.
        /// </summary>
        public T GetObjectForMenu<T>() where T : class
        {
            return objectForMenu as T;
        }

        internal bool IsUpdating { get; private set; }

        int RowHeight
        {
            get { return Font.Height + 4; }
        }

        /// <summary>
        /// Sets the column widths to their longest text. When they all fit, they are widened in
        /// proportion to fill the table, and are fitted again whenever the table is resized until
        /// the user drags a column edge.
        /// </summary>
        public void AutoSizeColumns()
        {
            float[] widths = new float[Columns.Count];
            float sum = 0;
            for (int i = 0; i < Columns.Count; i++)
            {
                widths[i] = TextRenderer.MeasureText(Columns[i].Text, Font).Width + 10;
                foreach (InfoTableItem item in Items)
                {
                    if (item[i] != null)
                        widths[i] = Math.Max(widths[i], TextRenderer.MeasureText(item[i], Font).Width + 10);
                }
                sum += widths[i];
            }

            float available = rowsPanel.Width - 1;
            if (Items.Count * RowHeight > rowsPanel.Height)
                available -= SystemInformation.VerticalScrollBarWidth;

            IsUpdating = true;
            for (int i = 0; i < Columns.Count; i++)
            {
                float w = sum < available ? available * widths[i] / sum : widths[i];
                Columns[i].SetWidthNoUpdate((int)Math.Floor(w));
            }
            IsUpdating = false;
            ColumnsUpdated();
            columnsAreAutoSized = true;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (columnsAreAutoSized)
                AutoSizeColumns();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            LayoutHeader();
            ItemsUpdated();
        }

        void LayoutHeader()
        {
            header.Height = Font.Height + 6;
            Padding = new Padding(0, header.Height, 0, 0);
        }

        internal void ColumnsUpdated()
        {
            header.ColumnsUpdated();
            ItemsUpdated();
        }

        internal void ItemsUpdated()
        {
            rows.Size = new Size(header.Width, Math.Max(1, Items.Count * RowHeight));
            rows.InvalidateIfNotUpdating();
        }

        internal void FireSelectionChanged()
        {
            rows.InvalidateIfNotUpdating();
        }

        /// <summary>
        /// The user dragged the edge of column i; the widths stay as dragged from now on.
        /// </summary>
        internal void ColumnWidthChanged(int i)
        {
            columnsAreAutoSized = false;
            ItemsUpdated();
        }

        /// <summary>
        /// The user clicked caption i: sorts ascending by that column, or reverses the order when
        /// it is already sorted by it.
        /// </summary>
        internal void ColumnClick(int i)
        {
            SortOrder = (i == SortColumn && SortOrder == SortOrder.Ascending) ? SortOrder.Descending : SortOrder.Ascending;
            SortColumn = i;
            sorter.SortColumn = i;
            sorter.Order = SortOrder;
            sorter.ValueKind = Columns[i].valueKind;
            Items.Sort(sorter);
            header.InvalidateIfNotUpdating();
            ItemsUpdated();
        }

        void SelectOnly(InfoTableItem selected)
        {
            foreach (InfoTableItem item in Items)
                item.IsSelected = item == selected;
            FireSelectionChanged();
        }

        InfoTableItem ItemAt(int y)
        {
            int i = y / RowHeight;
            return i >= 0 && i < Items.Count ? Items[i] : null;
        }

        /// <summary>
        /// Paints the rows and turns mouse and keys into selection, double-click, menu and delete.
        /// </summary>
        class Rows : InfoTableChild
        {
            StringFormat strFormat = new StringFormat();

            public Rows()
            {
                SetStyle(ControlStyles.OptimizedDoubleBuffer |
                    ControlStyles.AllPaintingInWmPaint | ControlStyles.Selectable, true);
                BackColor = SystemColors.Window;
                strFormat.LineAlignment = StringAlignment.Center;
                strFormat.FormatFlags |= StringFormatFlags.NoWrap;
                strFormat.Trimming = StringTrimming.EllipsisCharacter;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                if (IsUpdating || owner == null)
                    return;

                int h = owner.RowHeight;
                int last = Math.Min(owner.Items.Count - 1, e.ClipRectangle.Bottom / h);
                for (int r = Math.Max(0, e.ClipRectangle.Top / h); r <= last; r++)
                {
                    InfoTableItem item = owner.Items[r];
                    Brush textBrush = SystemBrushes.WindowText;
                    if (item.IsSelected)
                    {
                        e.Graphics.FillRectangle(SystemBrushes.Highlight, 0, r * h, Width, h);
                        textBrush = SystemBrushes.HighlightText;
                    }
                    int x = 0;
                    for (int c = 0; c < owner.Columns.Count; c++)
                    {
                        int w = owner.Columns[c].Width;
                        if (item[c] != null && w > leftPadding)
                            e.Graphics.DrawString(item[c], owner.Font, textBrush,
                                new RectangleF(x + leftPadding, r * h, w - leftPadding, h), strFormat);
                        x += w;
                    }
                }
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                Focus();
                InfoTableItem item = owner.ItemAt(e.Y);
                if (e.Button == MouseButtons.Left && (ModifierKeys & Keys.Control) != 0 && item != null)
                {
                    item.IsSelected = !item.IsSelected;
                    owner.FireSelectionChanged();
                }
                else if (e.Button != MouseButtons.Right || item == null || !item.IsSelected)
                {
                    // A right click on a selected row keeps the selection for the menu.
                    owner.SelectOnly(item);
                }
            }

            protected override void OnMouseClick(MouseEventArgs e)
            {
                base.OnMouseClick(e);
                InfoTableItem item = owner.ItemAt(e.Y);
                if (e.Button != MouseButtons.Right || item == null || owner.CtxMenu == null)
                    return;
                object objectForMenu = null;
                if (owner.PrepareContextMenu != null &&
                    !owner.PrepareContextMenu(owner.CtxMenu, item, out objectForMenu))
                    return;
                owner.objectForMenu = objectForMenu;
                owner.CtxMenu.Show(this, e.Location);
            }

            protected override void OnMouseDoubleClick(MouseEventArgs e)
            {
                base.OnMouseDoubleClick(e);
                InfoTableItem item = owner.ItemAt(e.Y);
                if (item != null && e.Button == MouseButtons.Left && owner.ItemDoubleClick != null)
                    owner.ItemDoubleClick(owner, item);
            }

            protected override void OnKeyUp(KeyEventArgs e)
            {
                base.OnKeyUp(e);
                InfoTableSelectedItemCollection selected = owner.SelectedItems;
                if (e.KeyCode == Keys.Delete && selected.Count > 0 && owner.ItemDeleteCommand != null)
                    owner.ItemDeleteCommand(owner, selected[0]);
            }
        }
    }
}
