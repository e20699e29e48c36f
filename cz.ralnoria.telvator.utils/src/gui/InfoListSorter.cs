using System;
using System.Windows.Forms;

namespace cz.ralnoria.telvator.utils.gui
{
	/// <summary>
	/// Orders ListViewItem rows of an InfoList by one column, with the rules of InfoTableSorter
	/// applied to the rows' texts.
	/// </summary>
	public class InfoListSorter : System.Collections.IComparer
	{
		InfoTableSorter sorter = new InfoTableSorter();

		public int SortColumn
		{
			get { return sorter.SortColumn; }
			set { sorter.SortColumn = value; }
		}

		public SortOrder Order
		{
			get { return sorter.Order; }
			set { sorter.Order = value; }
		}

		/// <summary>
		/// The two value-kind enums list the same kinds in the same order.
		/// </summary>
		public InfoListSorterValueKind ValueKind
		{
			get { return (InfoListSorterValueKind)sorter.ValueKind; }
			set { sorter.ValueKind = (InfoTableSorterValueKind)value; }
		}

		public int Compare(Object x, Object y)
		{
			return sorter.Compare(ToTableItem((ListViewItem)x), ToTableItem((ListViewItem)y));
		}

		static InfoTableItem ToTableItem(ListViewItem lvi)
		{
			InfoTableItem item = new InfoTableItem(lvi.Text);
			for (int i = 1; i < lvi.SubItems.Count; i++)
				item.AddSubItem(lvi.SubItems[i].Text);
			return item;
		}
	}
}
