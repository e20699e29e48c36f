using System.Windows.Forms;

namespace cz.ralnoria.telvator.utils.gui
{
	/// <summary>
	/// Stored in ColumnHeader.Tag of an InfoList column: how the column sorts and how it is resized.
	/// </summary>
	public class InfoListColumnTag
	{
		public InfoListSorterValueKind ValueKind { get; set; }
		public InfoListColumnAutoResizeStyle AutoResizeStyle { get; set; }
	}
}
