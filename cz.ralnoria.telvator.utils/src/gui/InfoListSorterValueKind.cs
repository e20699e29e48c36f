/*
 * Names how list column values compare: as text, dates, or numbers with a suffix.
 */
using System.Windows.Forms;

namespace cz.ralnoria.telvator.utils.gui
{
	public enum InfoListSorterValueKind
	{
		Text,
		Date,
		NumberWithSuffix
	}
}
