/*
 * Final review page of the conversion wizard: when shown it enables only Back and Finish, and it
 * tracks the mount checkbox so the caller can read mount after the wizard ends.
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
	public partial class ReviewPage_Convert : WizardPageWithSidebar
	{
		public ReviewPage_Convert()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#region Vlastnosti a atributy

		/// <summary>
		/// Stays false until the checkbox is toggled, matching the box's initial unchecked state.
		/// </summary>
		private bool _mount = false;
		public bool mount { get { return _mount; } }

		#endregion

		private void ReviewPage_Convert_setActive(object sender, System.ComponentModel.CancelEventArgs e)
		{
			setWizardButtons(WizardButtons.Back | WizardButtons.Finish);
		}

		private void mountBox_CheckedChanged(object sender, EventArgs e)
		{
			_mount = mountBox.Checked;
		}

	}
}
