/*
 * Chooses how table columns autosize: fit all text, or by weights.
 */
using System.Windows.Forms;

namespace cz.ralnoria.telvator.utils.gui
{
	public enum InfoTableColumnAutoResizeStyle
	{
		AllTextVisible,
		Weighted
	}
}
