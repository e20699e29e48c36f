/*
 * A ListView specialised for showing property rows such as name and value. The constructor applies
 * the DefaultValue attributes declared on the class, so the shadowed ListView settings start with
 * the values declared here. It adds optional header-click sorting through InfoListSorter, Ctrl+C
 * copying, a context menu shown from code via CtxMenu and the PrepareContextMenu callback, and
 * Delete and double-click events. Rows come in through AddProp and AddPropAlways, and on the UNIX
 * platform they are inserted at the top. AutoSizeColumns fits the widths to the content and is
 * re-run on every resize until some column width changes.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.ComponentModel;
using cz.ralnoria.telvator.utils.Properties;
using System.Drawing;

namespace cz.ralnoria.telvator.utils.gui
{
    /// <summary>
    /// Komponenta zobrazujc informace. Pokud je zadn vce hodnot pro jeden token, jsou oddleny mezerou.
    /// </summary>
    public class InfoList : ListView
    {
        /// <summary>
        /// Udlost - uivatel double-clicknul na item.
        /// </summary>
        public event ItemDoubleClickedEventHandler ItemDoubleClicked
        {
            // Synchronized accessors lock on the instance while handlers are added or removed.
            [System.Runtime.CompilerServices.MethodImplAttribute(
               System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { itemDoubleClicked += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(
               System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { itemDoubleClicked -= value; }
        }
        /// <summary>
        /// Backing delegate. The constructor subscribes an empty handler, so invoking it directly
        /// on double-click does not meet a null delegate.
        /// </summary>
        private ItemDoubleClickedEventHandler itemDoubleClicked;

        /// <summary>
        /// Udlost - uivatel stiskl DEL na vybranm itemu.
        /// </summary>
        public event ItemDeleteKeyUpEventHandler ItemDeleteKeyUp
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { itemDeleteKeyUp += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { itemDeleteKeyUp -= value; }
        }
        /// <summary>
        /// Backing delegate for Delete, likewise given an empty handler in the constructor so it
        /// can be invoked without a null check.
        /// </summary>
        private ItemDeleteKeyUpEventHandler itemDeleteKeyUp;

        /// <summary>
        /// Read once here; AddPropAlways uses it to choose between appending rows and inserting
        /// them at the top.
        /// </summary>
        private TelvaTorPlatform platform;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public InfoList()
        {
            platform = TelvaTorEnvironment.Platform;

            CtxMenu = null;
            ItemForMenu = null;
            // Double buffering with all painting in WM_PAINT reduces flicker when rows are added
            // or re-sorted.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.AllPaintingInWmPaint, true);

            this.KeyUp += new KeyEventHandler(InfoList_KeyUp);
            this.MouseClick += new MouseEventHandler(InfoList_MouseClick);
            this.MouseDoubleClick += new MouseEventHandler(InfoList_MouseDoubleClick);
            itemDoubleClicked += new ItemDoubleClickedEventHandler(InfoList_ItemDoubleClicked);
            itemDeleteKeyUp += new ItemDeleteKeyUpEventHandler(InfoList_ItemDeleteKeyUp);

            this.Resize += new EventHandler(InfoList_Resize);
            this.ColumnWidthChanged += new ColumnWidthChangedEventHandler(InfoList_ColumnWidthChanged);
            this.ColumnClick += new ColumnClickEventHandler(InfoList_ColumnClick);

            // The sorter field initializer has already run before the constructor body, so a ready
            // InfoListSorter is installed here.
            ListViewItemSorter = sorter;

            // Sets every property that has a DefaultValueAttribute and is declared on InfoList
            // itself to that default; for example, View becomes Details and FullRowSelect becomes
            // true. Properties inherited from ListView are skipped by the ComponentType check.
            foreach (PropertyDescriptor pdesc in TypeDescriptor.GetProperties(this))
            {
                DefaultValueAttribute dva = pdesc.Attributes[typeof(DefaultValueAttribute)] as DefaultValueAttribute;
                if (dva != null && pdesc.ComponentType == typeof(InfoList))
                {
                    pdesc.SetValue(this, dva.Value);
                }
            }
        }

        /// <summary>
        /// These shadowing properties exist only to carry InfoList's own DefaultValue attributes,
        /// which the designer and the constructor loop both use.
        /// </summary>
        [DefaultValue(true)]
        public new bool FullRowSelect
        {
            get { return base.FullRowSelect; }
            set { base.FullRowSelect = value; }
        }

        [DefaultValue(View.Details)]
        public new View View
        {
            get { return base.View; }
            set { base.View = value; }
        }

        [DefaultValue(false)]
        public new bool MultiSelect
        {
            get { return base.MultiSelect; }
            set { base.MultiSelect = value; }
        }

        [DefaultValue(ColumnHeaderStyle.Nonclickable)]
        public new ColumnHeaderStyle HeaderStyle
        {
            get { return base.HeaderStyle; }
            set { base.HeaderStyle = value; }
        }

        [DefaultValue(false)]
        public new bool HideSelection
        {
            get { return base.HideSelection; }
            set { base.HideSelection = value; }
        }

        private bool allowSorting;

        /// <summary>
        /// Povol tdn pstupnm na hlavikch sloupc. Toto je Wrapper pro <c>HeaderStyle</c>, kter mus bt povoleno pro tdn.
        /// </summary>
        [DefaultValue(false)]
        [Category("Behavior")]
        public bool AllowSorting
        {
            get
            {
                return this.allowSorting;
            }
            set
            {
                allowSorting = value;
                // The header must be clickable for ListView to raise ColumnClick, which drives the
                // sorting.
                HeaderStyle = allowSorting ? ColumnHeaderStyle.Clickable : ColumnHeaderStyle.Nonclickable;
            }
        }

        /// <summary>
        /// Když false, Ctrl+C zkopíruje druhý sloupec vybraného řádku, má-li seznam více sloupců, jinak první sloupec.
        /// 
        /// Pokud true, vytvo se oddlruben zkopritelny text ze vech sloupc a tak se vlo do Clipboard.
        /// </summary>
        [DefaultValue(false)]
        [Category("Behavior")]
        public bool CopyWholeRow { get; set; }

        /// <summary>
        /// Holds the sort column, direction and value kind between header clicks.
        /// </summary>
        private InfoListSorter sorter = new InfoListSorter();

        /// <summary>
        /// Kontextov menu. Pokud je null, pravoklik se ignoruje a Ctrl+C funguje.
        /// </summary>
        [Category("Behavior")]
        public ContextMenuStrip CtxMenu { get; set; }

        /// <summary>
        /// Je NotSupported - kontextov menu mus obsahovat objekt, na kterm bylo kliknuto, coby Owner. Pokud je napklad nastaveno v designeru, Owner je null.
        /// </summary>
        public override ContextMenuStrip ContextMenuStrip
        {
            // The getter always returns null and the setter accepts only null, so menus must be
            // set through CtxMenu, which DisplayMenu shows explicitly.
            get
            {
                return null;
            }
            set
            {
                if (value != null)
                {
                    throw new NotSupportedException("Use CtxMenu property instead.");
                }
            }
        }

        private void InfoList_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (!allowSorting)
            {
                return;
            }
            // Clicking the current sort column flips the direction, so two clicks on one column
            // give Ascending and then Descending. Clicking another column starts over at Ascending
            // and takes its value kind from an InfoListColumnTag in the column Tag, or Text when
            // there is none.
            if (e.Column == sorter.SortColumn)
            {
                sorter.Order =
                sorter.Order == SortOrder.Ascending ?
                SortOrder.Descending :
                SortOrder.Ascending;
            }
            else
            {
                sorter.SortColumn = e.Column;
                sorter.Order = SortOrder.Ascending;
                InfoListColumnTag t = Columns[e.Column].Tag as InfoListColumnTag;
                if (t != null)
                {
                    sorter.ValueKind = t.ValueKind;
                }
                else
                {
                    sorter.ValueKind = InfoListSorterValueKind.Text;
                }
            }
            Sort();
        }

        /// <summary>
        /// Pokud se mel zobrazit kontextov menu, je zde <c>ListView.Item</c>, na kterm se kliklo.
        /// </summary>
        public ListViewItem ItemForMenu { get; private set; }

        /// <summary>
        /// Vrat objekt, ke ktermu je zobrazovan polokou. Pokud se jedn o jin typ ne <c>T</c>, null. Pouv se vdy v metod Preparecontextmenu, nebo v udlostech.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetObjectForMenu<T>() where T : class
        {
            return objectForMenu as T;
        }

        /// <summary>
        /// Pokud se kontext zobraz, volej udlost
        /// </summary>
        public PrepareInfoListContextMenu PrepareContextMenu { get; set; }

        /// <summary>
        /// Filled through the out parameter of PrepareContextMenu and returned by GetObjectForMenu.
        /// Without a callback it keeps its previous value.
        /// </summary>
        object objectForMenu;

        private void DisplayMenu(ListViewItem lvi, Point location)
        {
            // When the callback returns false, the menu is not shown at all.
            if (PrepareContextMenu != null)
            {
                if (!PrepareContextMenu(CtxMenu, lvi, out objectForMenu))
                {
                    return;
                }
            }
            CtxMenu.Show(location);
        }

        private void InfoList_MouseClick(object sender, MouseEventArgs e)
        {
            // A right click uses the first selected item, and the menu opens at the pointer
            // converted to screen coordinates.
            if (e.Button == MouseButtons.Right && SelectedItems.Count > 0
                && CtxMenu != null)
            {
                ItemForMenu = SelectedItems[0];
                DisplayMenu(ItemForMenu, PointToScreen(e.Location));
            }
        }

        private string GetRowText(ListViewItem item)
        {
            // Joins the item text and every subitem with single spaces; for example, "Name" and
            // "Value" become "Name Value".
            StringBuilder s = new StringBuilder();
            s.Append(item.Text);
            for (int j = 1; j < item.SubItems.Count; j++)
            {
                s.Append(" ");
                s.Append(item.SubItems[j].Text);
            }
            return s.ToString();
        }

        private void InfoList_KeyUp(object sender, KeyEventArgs e)
        {
            // Ctrl+C is honoured only without Alt and Shift, and the CopyWholeRow flag chooses
            // between this branch and the next one.
            if (!e.Alt && !e.Shift && e.Control && e.KeyCode == Keys.C &&
                !CopyWholeRow)
            {
                if (SelectedItems == null || SelectedItems.Count < 1)
                {
                    return;
                }
                // With several columns the second column is copied, and with one column the item
                // text is copied. With no columns nothing is copied.
                if (Columns.Count > 1)
                {
                    Clipboard.SetText(SelectedItems[0].SubItems[1].Text);
                }
                else if (Columns.Count == 1)
                {
                    Clipboard.SetText(SelectedItems[0].Text);
                }
            }
            else if (!e.Alt && !e.Shift && e.Control && e.KeyCode == Keys.C &&
                CopyWholeRow)
            {
                if (SelectedItems == null || SelectedItems.Count < 1)
                {
                    return;
                }
                Clipboard.SetText(GetRowText(SelectedItems[0]));
            }
            else if (e.KeyCode == Keys.Apps)
            {
                // The Apps key opens the menu at the first selected item's position, converted to
                // screen coordinates.
                if (SelectedItems == null || SelectedItems.Count < 1 ||
                    CtxMenu == null)
                {
                    return;
                }
                ItemForMenu = SelectedItems[0];
                DisplayMenu(ItemForMenu,
                    PointToScreen(ItemForMenu.Position));
            }
            else if (e.KeyCode == Keys.Delete)
            {
                if (SelectedItems == null || SelectedItems.Count < 1)
                {
                    return;
                }
                // Raises ItemDeleteKeyUp for the first selected item only.
                itemDeleteKeyUp(this, SelectedItems[0]);
            }
            else if (!e.Alt && !e.Shift && e.Control && e.KeyCode == Keys.A &&
                MultiSelect)
            {
                // Ctrl+A selects every item, but only when MultiSelect is on. BeginUpdate and
                // EndUpdate prevent a redraw for each item.
                BeginUpdate();
                foreach (ListViewItem i in Items)
                {
                    i.Selected = true;
                }
                EndUpdate();
            }
        }

        private void InfoList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // The hit test means a double-click on empty space raises no event.
            ListViewItem item = GetItemAt(e.X, e.Y);
            if (item != null)
            {
                itemDoubleClicked(this, item);
            }
        }

        private void InfoList_ItemDeleteKeyUp(object sender, ListViewItem item)
        {
        }

        private void InfoList_ItemDoubleClicked(object sender, ListViewItem item)
        {
        }

        /// <summary>
        /// Přidá řádek do InfoListu, pouze pokud jsou všechny hodnoty neprázdné.
        /// </summary>
        /// <param name="values"></param>
        public void AddProp(params string[] values)
        {
            // A single null or empty value drops the whole row.
            foreach (string s in values)
            {
                if (s == null || s.Length == 0)
                {
                    return;
                }
            }
            AddPropAlways(values);
        }

        /// <summary>
        /// Přidá řádek vždy. Prázdné hodnoty ve sloupcích kromě prvního jsou nahrazeny textem pro chybějící hodnotu.
        /// </summary>
        /// <param name="values"></param>
        public void AddPropAlways(params string[] values)
        {
            // The first value becomes the item text even when empty. Empty or null values in later
            // columns are replaced by the propNoValue text.
            ListViewItem lviClean = new ListViewItem(values[0]);
            for (int i = 1; i < values.Length; i++)
            {
                lviClean.SubItems.Add(
                    values[i] == null || values[i] == ""
                    ? Resources.propNoValue : values[i]);
            }
            // On UNIX each row is inserted at index 0, so the rows appear in the reverse order of
            // the calls.
            if (platform == TelvaTorPlatform.UNIX)
            {
                Items.Insert(0, lviClean);
            }
            else
            {
                Items.Add(lviClean);
            }
        }

        /// <summary>
        /// Zobraz Ano / Ne k danmu textu
        /// </summary>
        /// <param name="name"></param>
        /// <param name="val"></param>
        public void AddYesNoProperty(string name, bool val)
        {
            AddPropAlways(name,
                val ? Resources.Yes : Resources.No);
        }

        private float GetLongestValue(int columnIndex, Graphics g)
        {
            // Result is the widest cell text of the column or its header, each measured with the
            // list font plus 10 px. Every item must have a subitem at columnIndex.
            float max = 0;
            SizeF maxS;
            foreach (ListViewItem lvi in Items)
            {
                maxS = g.MeasureString(lvi.SubItems[columnIndex].Text, this.Font);
                maxS.Width += 10;
                if (maxS.Width > max)
                {
                    max = maxS.Width;
                }
            }
            maxS = g.MeasureString(this.Columns[columnIndex].Text, this.Font);
            maxS.Width += 10;
            if (maxS.Width > max)
            {
                max = maxS.Width;
            }
            return max;
        }

        private float MaxClientWidth
        {
            get
            {
                // Usable width is the control width minus 5 px.
                return this.Width - 5;
            }
        }

        private float[] ComputeColumnWidths(float[] columnMaxSizes,
            InfoListColumnAutoResizeStyle[] columnResizeStyles,
            float sumFixed,
            float sumWeighted)
        {
            // AllTextVisible columns keep their measured width, and Weighted columns share the
            // remaining width in proportion to their measured widths. For example, a width of 305
            // gives 300; with 100 fixed, 200 remain, and Weighted columns measured at 60 and 40
            // get 120 and 80. Any other style gets width 0.
            float aviableWidth = MaxClientWidth - sumFixed;
            float[] newWidths = new float[columnMaxSizes.Length];

            for (int i = 0; i < newWidths.Length; i++)
            {
                switch (columnResizeStyles[i])
                {
                    case InfoListColumnAutoResizeStyle.AllTextVisible:
                        newWidths[i] = columnMaxSizes[i];
                        break;
                    case InfoListColumnAutoResizeStyle.Weighted:
                        newWidths[i] = aviableWidth * (columnMaxSizes[i] / sumWeighted);
                        break;
                }
            }

            return newWidths;
        }

        /// <summary>
        /// Nastaví šířky sloupců podle jejich obsahu a šířky tabulky.
        /// </summary>
        /// <remarks>
        /// Tato metoda umouje rzn automatick zarovnn sloupc. Volbu zarovnn lze specifikovat v ppad objektu <c>InfoListColumnTag</c> ulome v do <c>ColumnHeader.Tag</c> pro ten sloupec.
        /// </remarks>
        public void AutoSizeColumns()
        {
            // The first pass measures each column, takes its style from an InfoListColumnTag or
            // defaults to Weighted, and totals the fixed and weighted measurements separately.
            Graphics gr = CreateGraphics();
            InfoListColumnAutoResizeStyle[] resizeStyles = new InfoListColumnAutoResizeStyle[this.Columns.Count];
            float[] measuredWidths = new float[this.Columns.Count];
            float sumFixed = 0;
            float sumWeighted = 0;
            for (int i = 0; i < this.Columns.Count; i++)
            {
                ColumnHeader head = Columns[i];
                measuredWidths[i] = GetLongestValue(i, gr);
                if (head.Tag != null && head.Tag is InfoListColumnTag)
                {
                    resizeStyles[i] = ((InfoListColumnTag)head.Tag).AutoResizeStyle;
                }
                else
                {
                    resizeStyles[i] = InfoListColumnAutoResizeStyle.Weighted;
                }
                if (resizeStyles[i] == InfoListColumnAutoResizeStyle.AllTextVisible)
                {
                    sumFixed += measuredWidths[i];
                }
                if (resizeStyles[i] == InfoListColumnAutoResizeStyle.Weighted)
                {
                    sumWeighted += measuredWidths[i];
                }
            }
            gr.Dispose();

            float[] newWidths;

            // When the fixed columns alone fill the width, every column simply gets its measured
            // width.
            if (sumFixed >= MaxClientWidth)
            {
                newWidths = measuredWidths;
            }
            else
            {
                newWidths = ComputeColumnWidths(measuredWidths, resizeStyles, sumFixed, sumWeighted);
            }

            for (int i = 0; i < this.Columns.Count; i++)
            {
                // Widths are floored to whole pixels.
                this.Columns[i].Width = (int)Math.Floor(newWidths[i]);
            }
            // Setting column widths raises ColumnWidthChanged, which clears this flag. Setting it
            // after the loop keeps auto sizing active.
            columnsAreAutoSized = true;
        }

        bool columnsAreAutoSized;

        private void InfoList_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            // Any width change, including the user dragging a column border, turns off auto sizing
            // on resize.
            columnsAreAutoSized = false;
        }

        private void InfoList_Resize(object sender, EventArgs e)
        {
            // Columns are re-fitted to the new width only while the last width change came from
            // AutoSizeColumns.
            if (columnsAreAutoSized)
            {
                AutoSizeColumns();
            }
        }
    } /* class InfoList */
} /* namespace */
