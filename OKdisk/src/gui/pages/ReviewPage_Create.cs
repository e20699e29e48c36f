/*
 * Final review page of the creation wizard: activation leaves only Back and Finish enabled, and
 * the mount checkbox state is copied into mount for the caller to read afterwards.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using cz.ralnoria.telvator.utils.gui;

namespace cz.ralnoria.telvator.disk.gui.pages
{
	/// <summary>
	/// Summary description for ReviewPage.
	/// </summary>
	public partial class ReviewPage_Create : WizardPageWithSidebar
	{
		public ReviewPage_Create()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#region Vlastnosti a atributy

		/// <summary>
		/// Stays false unless the user ticks the box.
		/// </summary>
		private bool _mount = false;
		public bool mount { get { return _mount; } }

		#endregion

		private void ReviewPage_Create_setActive(object sender, System.ComponentModel.CancelEventArgs e)
		{
			setWizardButtons(WizardButtons.Back | WizardButtons.Finish);
		}

		private void mount_CheckedChanged(object sender, EventArgs e)
		{
			_mount = mountBox.Checked;
		}
	}
}
