/*
 * Models the rows of an InfoTable and the collections that hold them. An InfoTableItem keeps its
 * cells as a string list whose first entry is Text, turning null into an empty string. On each
 * change it calls its owning table's ItemsUpdated or FireSelectionChanged. InfoTableItemCollection
 * wraps an ArrayList and sets or clears each item's InfoTable back-reference as the item is added
 * or removed, then notifies the table. InfoTableSelectedItemCollection is a read-only snapshot of
 * the items whose IsSelected flag was set when it was built.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;

namespace cz.ralnoria.telvator.utils.gui
{
	[Serializable]
	[DefaultProperty("Text")]
	[DesignTimeVisible(false)]
	[ToolboxItem(false)]
    public class InfoTableItem : ICloneable
	{
		/// <summary>
		/// Cell texts: index 0 is Text and later entries are subitems. Both constructors seed index
		/// 0, so the list is never empty after construction.
		/// </summary>
		private List<string> subitems = new List<string>();
		private string _imageKey;

        /// <summary>
        /// Read by InfoTableSelectedItemCollection. Writing it directly, instead of through
        /// Selected, skips FireSelectionChanged.
        /// </summary>
        internal bool IsSelected;

        /// <summary>
        /// The collection sets this back-reference on add, insert or replace and clears it on
        /// removal. While it is null, changes notify no table.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public InfoTable InfoTable { get; internal set; }

		public InfoTableItem()
		{
			subitems.Add("");
		}

		public InfoTableItem(string text)
		{
			subitems.Add(text == null ? "" : text);
		}

		public int SubItemCount { get { return subitems.Count; } }
		/// <summary>
		/// Returns the item so calls can be chained. For example, new
		/// InfoTableItem("a").AddSubItem("b") gives the cells ["a", "b"].
		/// </summary>
		public InfoTableItem AddSubItem(string value)
		{
			subitems.Add(value == null ? "" : value);
			if (InfoTable != null) InfoTable.ItemsUpdated();
			return this;
		}
		public string this[int i]
		{
			get
			{
				// Reading past the end gives null instead of throwing: with 2 cells, this[5] is
				// null.
				if (subitems.Count <= i) return null;
				return subitems[i];
			}
			set
			{
				// The setter does not grow the list. The index must already exist, or List throws
				// ArgumentOutOfRangeException.
				subitems[i] = (value == null ? "" : value);
				if (InfoTable != null) InfoTable.ItemsUpdated();
			}
		}
		
		[DefaultValue("")]
		[Localizable(true)]
		public string Text
		{
			get
			{
				if (subitems.Count >= 1) return this[0];
				return ""; // not null? somebody will ignore it
			}
			set { this[0] = value; }
		}

		public string ImageKey
		{
			get
			{
				return _imageKey;
			}
			set
			{
				_imageKey = value;
				if (InfoTable != null) InfoTable.ItemsUpdated();
			}
		}

		public bool Selected
		{
			get
			{
				return IsSelected;
			}
			set
			{
                IsSelected = value;
                // Selection changes call FireSelectionChanged instead of the ItemsUpdated call
                // that the other setters make.
                if (InfoTable != null) InfoTable.FireSelectionChanged();
			}
		}

		[TypeConverter(typeof(StringConverter))]
		[Bindable(true)]
		public object Tag { get; set; }

		#region ICloneable Members

		public object Clone()
		{
			// MemberwiseClone would share the subitem list, so a fresh copy is made. Tag,
			// ImageKey, IsSelected and InfoTable are copied as they are, so the clone still refers
			// to the original table.
			InfoTableItem o = (InfoTableItem)MemberwiseClone();
			o.subitems = new List<string>();
			foreach (string s in subitems) o.subitems.Add(s);
			return o;
		}

		#endregion
	}

	[ListBindable(false)]
	public class InfoTableItemCollection : IList
    {
        ArrayList items;       
        public InfoTable InfoTable { get; private set; }

        public InfoTableItemCollection(InfoTable table)
		{
			InfoTable = table;
			items = new ArrayList();
		}

		#region Methods from IList
		/// <summary>
		/// Returns the new index, Count - 1. For example, adding to 3 items returns 3.
		/// </summary>
		public int Add(InfoTableItem value)
		{
			items.Add(value);
			value.InfoTable = InfoTable;
			InfoTable.ItemsUpdated();
			return items.Count - 1;
		}

		public bool Contains(InfoTableItem value)
		{
			return items.Contains(value);
		}

		public int IndexOf(InfoTableItem value)
		{
			return items.IndexOf(value);
		}

		public void Insert(int index, InfoTableItem value)
		{
			items.Insert(index, value);
			value.InfoTable = InfoTable;
			InfoTable.ItemsUpdated();
		}

		public void Remove(InfoTableItem value)
		{
			items.Remove(value);
			// Clears the back-reference even if value wasn't in the list, because ArrayList.Remove
			// ignores missing items.
			value.InfoTable = null;
			InfoTable.ItemsUpdated();
		}

		public InfoTableItem this[int index]
		{
			get
			{
				return (InfoTableItem)items[index];
			}
			set
			{
				// Detaches the replaced item first, so it stops notifying the table.
				this[index].InfoTable = null;
				items[index] = value;
				value.InfoTable = InfoTable;
				InfoTable.ItemsUpdated();
			}
		}

		#endregion

		#region Methods from IList explicitly

		int IList.Add(object value)
		{
			return Add((InfoTableItem)value);
		}

		public void Clear()
		{
			// Detaches every item before clearing, so none of them keeps notifying the table.
			foreach (InfoTableItem o in items) o.InfoTable = null;
			items.Clear();
			InfoTable.ItemsUpdated();
		}

		bool IList.Contains(object value)
		{
			// Values that aren't InfoTableItem give false or -1 here instead of throwing.
			if (!(value is InfoTableItem)) return false;
			return Contains((InfoTableItem)value);
		}

		int IList.IndexOf(object value)
		{
			if (!(value is InfoTableItem)) return -1;
			return IndexOf((InfoTableItem)value);
		}

		void IList.Insert(int index, object value)
		{
			// Values that aren't InfoTableItem are ignored silently.
			if (!(value is InfoTableItem)) return;
			Insert(index, (InfoTableItem)value);
		}

		public bool IsFixedSize
		{
			get { return false; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		void IList.Remove(object value)
		{
			if (!(value is InfoTableItem)) return;
			Remove((InfoTableItem)value);
		}

		public void RemoveAt(int index)
		{
			this[index].InfoTable = null;
			items.RemoveAt(index);
			InfoTable.ItemsUpdated();
		}

		object IList.this[int index]
		{
			get
			{
				return items[index];
			}
			set
			{
				this[index].InfoTable = null;
				items[index] = (InfoTableItem)value;
				((InfoTableItem)value).InfoTable = InfoTable;
				InfoTable.ItemsUpdated();
			}
		}

		#endregion

		#region Methods from ICollection

		void ICollection.CopyTo(Array array, int index)
		{
			items.CopyTo(array, index);
		}

		public int Count
		{
			get { return items.Count; }
		}

		public bool IsSynchronized
		{
			get { return items.IsSynchronized; }
		}

		public object SyncRoot
		{
			get { return items.SyncRoot; }
		}

		#endregion

		#region Methods from IEnumerable

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}

		#endregion
		
		#region New methods

		/// <summary>
		/// Insertion sort. For [3,1,2], i=0 moves 1 ahead of 3 to give [1,3,2], then i=1 moves 2
		/// ahead of 3 to give [1,2,3]. Unlike the other mutators, it does not call ItemsUpdated.
		/// </summary>
		public void Sort(IComparer comparer)
		{
			for (int i = 0; i < items.Count - 1; i++)
			{
				int j = i + 1;
				object x = items[j];
				// A strict less-than leaves equal items behind their predecessors, so the sort is
				// stable. j > 0 stops the shift at the front.
				while (j > 0 && comparer.Compare(x, items[j-1]) < 0)
				{
					items[j] = items[j-1];
					j--;
				}
				items[j] = x;
			}
		}

		#endregion
	}

	[ListBindable(false)]
	public class InfoTableSelectedItemCollection : IList
	{
		/// <summary>
		/// Filled once in the constructor. Later selection changes do not show up unless a new
		/// instance is built.
		/// </summary>
		ArrayList items;
		public InfoTable InfoTable { get; private set; }

        public InfoTableSelectedItemCollection(InfoTable table)
		{
			InfoTable = table;
			items = new ArrayList();
			// Keeps table order, not the order in which rows were selected.
			foreach (InfoTableItem i in table.Items)
                if (i.IsSelected) items.Add(i);
		}

		#region Methods from IList

		public bool Contains(InfoTableItem value)
		{
			return items.Contains(value);
		}

		public int IndexOf(InfoTableItem value)
		{
			return items.IndexOf(value);
		}

		public InfoTableItem this[int index]
		{
			get
			{
				return (InfoTableItem)items[index];
			}
		}

		/// <summary>
		/// Drops snapshot entries that are no longer in the table's Items. It does not add rows
		/// that were selected later.
		/// </summary>
		internal void RemoveNonExisting()
		{
			ArrayList list = new ArrayList();
			foreach (InfoTableItem i in items)
				if (InfoTable.Items.Contains(i))
					list.Add(i);
			items = list;
		}

		#endregion

		#region Methods from IList explicitly

		int IList.Add(object value)
		{
			// Every mutator throws NotSupportedException, consistent with IsReadOnly and
			// IsFixedSize being true.
			throw new NotSupportedException();
		}

		public void Clear()
		{
			throw new NotSupportedException();
		}

		bool IList.Contains(object value)
		{
			if (!(value is InfoTableItem)) return false;
			return Contains((InfoTableItem)value);
		}

		int IList.IndexOf(object value)
		{
			if (!(value is InfoTableItem)) return -1;
			return IndexOf((InfoTableItem)value);
		}

		void IList.Insert(int index, object value)
		{
			throw new NotSupportedException();
		}

		public bool IsFixedSize
		{
			get { return true; }
		}

		public bool IsReadOnly
		{
			get { return true; }
		}

		void IList.Remove(object value)
		{
			throw new NotSupportedException();
		}

		public void RemoveAt(int index)
		{
			throw new NotSupportedException();
		}

		object IList.this[int index]
		{
			get
			{
				return items[index];
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		#endregion

		#region Methods from ICollection

		void ICollection.CopyTo(Array array, int index)
		{
			items.CopyTo(array, index);
		}

		public int Count
		{
			get { return items.Count; }
		}

		public bool IsSynchronized
		{
			get { return items.IsSynchronized; }
		}

		public object SyncRoot
		{
			get { return items.SyncRoot; }
		}

		#endregion

		#region Methods from IEnumerable

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}

		#endregion
	}
}
