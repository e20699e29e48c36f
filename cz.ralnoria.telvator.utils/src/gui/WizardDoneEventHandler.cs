/*
 * Carries a Cancelled flag to handlers that are signalled when a wizard finishes.
 */
using System;
using System.Windows.Forms;

namespace cz.ralnoria.telvator.utils.gui
{
	public class WizardDoneEventArgs: EventArgs
	{
		public bool Cancelled;
	}

	public delegate void WizardDoneEventHandler(object sender, WizardDoneEventArgs e);
}
