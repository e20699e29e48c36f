/*
 * Lets a form receive an ActivationInfo value through a write-only property.
 */
using System.Windows.Forms;

namespace cz.ralnoria.telvator.utils.gui
{
	public interface IFormWithActivationState
	{
		ActivationInfo ActivationInfo { set; }
	}
}
