/*
 * Names how table column values compare: as text, dates, or numbers with a suffix.
 */
using System.Windows.Forms;

namespace cz.ralnoria.telvator.utils.gui
{
	public enum InfoTableSorterValueKind
	{
		Text,
		Date,
		NumberWithSuffix
	}
}
