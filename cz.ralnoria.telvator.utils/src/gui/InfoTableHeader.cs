/*
 * Header strip of an InfoTable. It paints the owner's column titles with separators and a sort
 * arrow, lets the user drag column borders to resize columns, and reports header clicks to the
 * owner when ClickableColumnHeaders is set. resizeLines holds the cumulative right edge of each
 * column. It is rebuilt by ColumnsUpdated, partly rebuilt while dragging, and read by both border
 * hit-testing and click handling. Drag state lives in resizingHeader: a left press near a border
 * sets it, and a mouse release, a second press or a focus loss clears it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace cz.ralnoria.telvator.utils.gui
{
    /// <summary>
    /// Vlastn InfoTable - zobrazen nadpisu sloupc
    /// </summary>
    class InfoTableHeader : InfoTableChild
    {
        /// <summary>
        /// Odsazen ampq zle leva (v pixelech)
        /// </summary>
        const int leftPadding = 5;

        /// <summary>
        /// Poet pixel ped a za rym tabulky, kdy jet uivatel m mon zmnit drku sloupce
        /// </summary>
        const int resizeBorderHalfWidhth = 3;

        /// <summary>
        /// Formtovn textu sloupce
        /// </summary>
        StringFormat strFormat;

        /// <summary>
        /// Pokud je true, klik na sloupec vyvol udlost vlastn tabulky ColumnClicked. V opanm ppad se chovaj sloupce jako v normln tabulce.
        /// </summary>
        internal bool ClickableColumnHeaders { get; set; }

        /// <summary>
        /// resizeLines[i] is the x of column i's right edge; widths 50 and 80 give [50, 130].
        /// </summary>
        int[] resizeLines = new int[0];

        /// <summary>
        /// Index of the column being resized, or null when no drag is in progress.
        /// </summary>
        int? resizingHeader = null;

        public InfoTableHeader()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.AllPaintingInWmPaint, true);

            ClickableColumnHeaders = false;
            // Titles stay on one vertically centred line and are cut with an ellipsis when too
            // long.
            strFormat = new StringFormat();
            strFormat.LineAlignment = StringAlignment.Center;
            strFormat.Alignment = StringAlignment.Near;
            strFormat.FormatFlags |= StringFormatFlags.NoWrap;
            strFormat.Trimming = StringTrimming.EllipsisCharacter;
        }

        internal void ColumnsUpdated()
        {
            // Rebuilds the edges from the owner's columns. The width is the total plus 1, so the
            // separator drawn at the last edge stays inside the control.
            resizeLines = new int[owner.Columns.Count];

            int x = 0;
            for (int i = 0; i < owner.Columns.Count; i++)
            {
                InfoTableColumn c = owner.Columns[i];
                resizeLines[i] = x + c.Width;
                x += c.Width;
            }
            Width = x + 1;
            InvalidateIfNotUpdating();
        }

        private void DrawHeaderRectangle(Graphics g, int x, int y, int w, int h)
        {
            g.FillRectangle(SystemBrushes.ButtonFace,
                x, y, w, h);

            // The shadow line along the bottom separates the header from the rows.
            g.DrawLine(SystemPens.ButtonShadow,
            x, h, w, h);
        }

        private void DrawSortingArrow(Graphics g, int columnX, int columnWidth, bool ascending)
        {
            Pen arrowPen = SystemPens.ButtonShadow;
            int x = columnX + columnWidth / 2;
            int y = 2;

            x -= 2;
            if (ascending)
            {
                y += 2;
                for (int n = 5; n > 0; n-= 2)
                {
                    g.DrawLine(arrowPen,
                        x, y, x + n, y);
                    x++;
                    y--;
                }
            }
            else
            {
                for (int n = 5; n > 0; n-= 2)
                {
                    g.DrawLine(arrowPen,
                        x, y, x + n, y);
                    x++;
                    y++;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Nothing is painted while the table is updating, not even the background.
            if (IsUpdating)
            {
                return;
            }

            DrawHeaderRectangle(e.Graphics,
                0, 0, Width - 1, Height - 1);

            // The background is painted even without an owner, so an unattached header still shows
            // an empty strip.
            if (owner == null)
            {
                return;
            }

            int x = 0;
            for (int i = 0; i < owner.Columns.Count; i++)
            {
                InfoTableColumn c = owner.Columns[i];
                // The arrow is drawn only on the owner's sort column, and only when the sort order
                // is not None.
                if (owner.SortOrder != SortOrder.None &&
                    owner.SortColumn == i)
                {
                    DrawSortingArrow(e.Graphics,
                        x, c.Width, owner.SortOrder == SortOrder.Ascending);
                }
                e.Graphics.DrawLine(SystemPens.ButtonShadow,
                    x + c.Width, 0, x + c.Width, Height);

                // Titles are drawn only in columns wider than the 5 px left padding, inside a
                // rectangle that starts after the padding.
                if (c.Width > leftPadding)
                {
                    RectangleF r = new RectangleF(x + leftPadding, 1, c.Width - leftPadding, Height - 1);
                    e.Graphics.DrawString(c.Text, owner.Font, SystemBrushes.ControlText, r, strFormat);
                }
                x += c.Width;

            }
        }

        /// <summary>
        /// Vrac informaci o tom, kter drka sloupce se nachz u zadanho bodu. Pokud nejsou blzk dn, vrac -1. Pokud je drek 0, jedn se o drku tabulky.
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        private int GetResizeLineUnderCursor(int x)
        {
            for (int i = 0; i < resizeLines.Length; i++)
            {
                // The border zone is strict on both sides; for an edge at 50, positions 48 to 52
                // match. The first matching edge wins.
                if (x > resizeLines[i] - resizeBorderHalfWidhth &&
                    x < resizeLines[i] + resizeBorderHalfWidhth)
                {
                    return i;
                }
            }
            return -1;
        }

        private void MouseResizing(int x)
        {
            int i = resizingHeader.Value;
            // The new width is the cursor x minus the column's left edge, with a minimum of 5. For
            // example, a left edge of 50 and a cursor at 52 gives 2, which becomes 5.
            int x0 = i == 0 ? 0 : resizeLines[i - 1];
            int newWidth = x > x0 ? x - x0 : 1;
            if (newWidth < 5)
            {
                newWidth = 5;
            }
            // Changing one width moves every later edge, so the edges are recomputed from this
            // column onward.
            owner.Columns[i].SetWidthNoUpdate(newWidth);
            int cx = x0;
            for (int j = i; j < owner.Columns.Count; j++)
            {
                resizeLines[j] = cx + owner.Columns[j].Width;
                cx += owner.Columns[j].Width;
            }
            if (resizeLines.Length > 0)
            {
                Width = resizeLines[resizeLines.Length - 1] + 1;
            }
            else
            {
                Width = 1;
            }
            InvalidateIfNotUpdating();
            // The owner is notified only after the header's edges and width already reflect the
            // change.
            owner.ColumnWidthChanged(i);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // While dragging, every move resizes. Otherwise the cursor shows SizeWE only over a
            // border zone.
            if (resizingHeader.HasValue)
            {
                MouseResizing(e.X);
            }
            else if (GetResizeLineUnderCursor(e.X) > -1)
            {
                Cursor = Cursors.SizeWE;
            }
            else if (Cursor != Cursors.Default)
            {
                Cursor = Cursors.Default;
            }
            base.OnMouseMove(e);
        }

        private void EndResizing()
        {
            resizingHeader = null;
            Cursor = Cursors.Default;
        }

        protected override void OnLostFocus(EventArgs e)
        {
            // Losing focus ends a drag, so later mouse moves do not keep resizing.
            if (resizingHeader.HasValue)
            {
                EndResizing();
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (e.Button == MouseButtons.Left)
            {
                // A left press during a drag ends it instead of starting a new one.
                if (resizingHeader.HasValue)
                {
                    EndResizing();
                }
                else
                {
                    int i = GetResizeLineUnderCursor(e.X);
                    if (i > -1)
                    {
                        resizingHeader = i;
                    }
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && resizingHeader.HasValue)
            {
                EndResizing();
            }
            base.OnMouseUp(e);
        }

        private void CheckColumnClick(Point p)
        {
            for (int i = 0; i < resizeLines.Length; i++)
            {
                // A click inside a border zone is ignored. Otherwise the first column whose right
                // edge lies to the right of the click is reported, and a click past the last edge
                // reports nothing.
                if (p.X > resizeLines[i] - resizeBorderHalfWidhth &&
                    p.X < resizeLines[i] + resizeBorderHalfWidhth)
                {
                    return;
                }
                if (p.X < resizeLines[i])
                {
                    owner.ColumnClick(i);
                    return;
                }
            }
        }

        protected override void OnClick(EventArgs e)
        {
            // The click position is taken from the current cursor, and the click counts only
            // inside the control, outside a drag, and when headers are clickable.
            Point p = PointToClient(Cursor.Position);
            if (p.X <= Width && p.Y <= Height &&
                !resizingHeader.HasValue &&
                ClickableColumnHeaders)
            {
                CheckColumnClick(p);
            }
            base.OnClick(e);
        }
    }
}
