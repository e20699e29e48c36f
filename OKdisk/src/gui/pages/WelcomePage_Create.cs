/*
 * First page of the wizard: a sidebar image and two labels, with only Next enabled when the page
 * becomes active.
 */
using System;
using System.ComponentModel;
using cz.ralnoria.telvator.utils.gui;

namespace cz.ralnoria.telvator.disk.gui.pages
{
	/// <summary>
	/// The first page of the create wizard; its texts come from the .resx of the page's own type
	/// </summary>
	public class WelcomePage_Create : WizardPageWithSidebar
	{
		public WelcomePage_Create()
		{
			InitializeComponent();
		}

		private void WelcomePage_setActive(object sender, CancelEventArgs e)
		{
			// Back is not offered, since no page precedes this one.
			setWizardButtons(WizardButtons.Next);
		}

		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(GetType());
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// wizardSidebar1
			// 
			this.wizardSidebar1.BackgroundImage = global::cz.ralnoria.telvator.disk.Properties.Resources.welcome;
			resources.ApplyResources(this.wizardSidebar1, "wizardSidebar1");
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// WelcomePage_Create
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Name = GetType().Name;
			this.setActive += new System.ComponentModel.CancelEventHandler(this.WelcomePage_setActive);
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
	}
}
