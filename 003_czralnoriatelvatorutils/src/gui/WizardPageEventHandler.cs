using System;
using System.Windows.Forms;

namespace cz.ralnoria.telvator.utils.gui
{
	public class WizardPageEventArgs: EventArgs
	{
		/// <summary>
		/// The wizard page the event refers to.
		/// </summary>
		public TabPage Page;
	}

	public delegate void WizardPageEventHandler(object sender, WizardPageEventArgs e);
}
