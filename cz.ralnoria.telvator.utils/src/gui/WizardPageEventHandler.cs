using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace cz.ralnoria.telvator.utils.gui
{
	public class WizardPageEventArgs: CancelEventArgs
	{
		/// <summary>
		/// The wizard page the event refers to.
		/// </summary>
		public TabPage Page;

		/// <summary>
		/// Name of the page to go to; null goes to the neighbour in the order of the pages.
		/// </summary>
		public string newPage;
	}

	public delegate void WizardPageEventHandler(object sender, WizardPageEventArgs e);
}
