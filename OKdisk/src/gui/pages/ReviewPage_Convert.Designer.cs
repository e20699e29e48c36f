using cz.ralnoria.telvator.disk.Properties;
using cz.ralnoria.telvator.utils.gui;

namespace cz.ralnoria.telvator.disk.gui.pages
{
    partial class ReviewPage_Convert
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReviewPage_Convert));
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.mountBox = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// wizardSidebar1
			// 
			this.wizardSidebar1.BackgroundImage = global::cz.ralnoria.telvator.disk.Properties.Resources.welcome;
			resources.ApplyResources(this.wizardSidebar1, "wizardSidebar1");
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// mountBox
			// 
			resources.ApplyResources(this.mountBox, "mountBox");
			this.mountBox.Name = "mountBox";
			this.mountBox.UseVisualStyleBackColor = true;
			this.mountBox.CheckedChanged += new System.EventHandler(this.mountBox_CheckedChanged);
			// 
			// ReviewPage_Convert
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.mountBox);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Name = "ReviewPage_Convert";
			this.setActive += new System.ComponentModel.CancelEventHandler(this.ReviewPage_Convert_setActive);
			this.Controls.SetChildIndex(this.wizardSidebar1, 0);
			this.Controls.SetChildIndex(this.label2, 0);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.mountBox, 0);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox mountBox;
	}
}
