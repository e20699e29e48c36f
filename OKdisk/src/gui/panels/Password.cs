/*
 * Two WinForms panels. Password gates two masked fields behind the usePassword box and, after
 * setEditMode, also behind the change box. Each box or text change recomputes the password value
 * and raises validationChanged, so a host reacts by calling isValid and reading password,
 * passwordEnabled and changePassword. Algorithm lists core.Algorithm.items in a drop-down once
 * init runs and exposes the selected entry, which stays null until then.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using cz.ralnoria.telvator.disk.core;
using cz.ralnoria.telvator.disk.gui.dialogs;

namespace cz.ralnoria.telvator.disk.gui.panels
{
	public class Password : UserControl
	{
		/// <summary>
		/// Raised from updateButtons after the password value is recomputed. One user action can
		/// raise it more than once.
		/// </summary>
		public event System.EventHandler validationChanged;

		private bool _passwordEnabled;
		private bool _changePassword;
		/// <summary>
		/// Null unless a new password is being entered. Otherwise it holds the raw text of
		/// password1, which may be empty or differ from password2, so read it after isValid returns
		/// true.
		/// </summary>
		private string _password;
		private bool _editMode;

		public Password()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Edit mode shows change. Ticking usePassword raises CheckedChanged only if it was
		/// unticked.
		/// </summary>
		public void setEditMode()
		{
			// Set before ticking usePassword, so the handler that tick raises already applies the
			// edit-mode gate and leaves the fields disabled until change is ticked.
			_editMode = true;

			change.Visible = true;
			usePassword.Checked = true;
		}

		public bool passwordEnabled
		{
			get {
				return _passwordEnabled;
			}
		}

		public bool changePassword
		{
			get {
				return _changePassword;
			}
		}

		public string password
		{
			get {
				return _password;
			}
		}

		/// <summary>
		/// In edit mode the fields are checked only when change is ticked. Otherwise the panel is
		/// always valid. The two fields must match and must not be empty.
		/// </summary>
		public bool isValid()
		{
			if (usePassword.Checked && (!_editMode || change.Checked))
				return password1.Text == password2.Text && password1.Text.Length > 0;

			return true;
		}

		private void usePassword_CheckedChanged(object sender, EventArgs e)
		{
			passwordPanel.Enabled = usePassword.Checked && (!_editMode || change.Checked);
			if (_editMode)
				change.Enabled = usePassword.Checked;

			// Unticking clears change and both fields, so a later tick starts empty.
			if (!usePassword.Checked)
			{
				// Unticking change and emptying non-empty fields raise their own handlers, and
				// each of them calls updateButtons, so listeners may receive several
				// validationChanged events.
				change.Checked = false;
				password1.Text = "";
				password2.Text = "";
			}

			_passwordEnabled = usePassword.Checked;
			updateButtons();
		}

		private void change_CheckedChanged(object sender, EventArgs e)
		{
			passwordPanel.Enabled = usePassword.Checked && (!_editMode || change.Checked);
			
			_changePassword = change.Checked;

			updateButtons();
		}

		private void password_TextChanged(object sender, EventArgs e)
		{
			// Both fields share this handler, so a keystroke in either one revalidates.
			updateButtons();
		}

		private void updateButtons()
		{
			// Set before validationChanged, so its listeners read the current value. The value is
			// null unless a new password is being entered.
			_password = usePassword.Checked && (!_editMode || change.Checked) ? password1.Text : null;

			if (validationChanged != null)
				validationChanged(this, new EventArgs());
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Password));
			this.passwordPanel = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.password2 = new System.Windows.Forms.TextBox();
			this.password1 = new System.Windows.Forms.TextBox();
			this.usePassword = new System.Windows.Forms.CheckBox();
			this.change = new System.Windows.Forms.CheckBox();
			this.passwordPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// passwordPanel
			// 
			this.passwordPanel.AccessibleDescription = null;
			this.passwordPanel.AccessibleName = null;
			resources.ApplyResources(this.passwordPanel, "passwordPanel");
			this.passwordPanel.BackgroundImage = null;
			this.passwordPanel.Controls.Add(this.label2);
			this.passwordPanel.Controls.Add(this.label1);
			this.passwordPanel.Controls.Add(this.password2);
			this.passwordPanel.Controls.Add(this.password1);
			this.passwordPanel.Font = null;
			this.passwordPanel.Name = "passwordPanel";
			// 
			// label2
			// 
			this.label2.AccessibleDescription = null;
			this.label2.AccessibleName = null;
			resources.ApplyResources(this.label2, "label2");
			this.label2.Font = null;
			this.label2.Name = "label2";
			// 
			// label1
			// 
			this.label1.AccessibleDescription = null;
			this.label1.AccessibleName = null;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Font = null;
			this.label1.Name = "label1";
			// 
			// password2
			// 
			this.password2.AccessibleDescription = null;
			this.password2.AccessibleName = null;
			resources.ApplyResources(this.password2, "password2");
			this.password2.BackgroundImage = null;
			this.password2.Font = null;
			this.password2.Name = "password2";
			this.password2.UseSystemPasswordChar = true;
			this.password2.TextChanged += new System.EventHandler(this.password_TextChanged);
			// 
			// password1
			// 
			this.password1.AccessibleDescription = null;
			this.password1.AccessibleName = null;
			resources.ApplyResources(this.password1, "password1");
			this.password1.BackgroundImage = null;
			this.password1.Font = null;
			this.password1.Name = "password1";
			this.password1.UseSystemPasswordChar = true;
			this.password1.TextChanged += new System.EventHandler(this.password_TextChanged);
			// 
			// usePassword
			// 
			this.usePassword.AccessibleDescription = null;
			this.usePassword.AccessibleName = null;
			resources.ApplyResources(this.usePassword, "usePassword");
			this.usePassword.BackgroundImage = null;
			this.usePassword.Font = null;
			this.usePassword.Name = "usePassword";
			this.usePassword.UseVisualStyleBackColor = true;
			this.usePassword.CheckedChanged += new System.EventHandler(this.usePassword_CheckedChanged);
			// 
			// change
			// 
			this.change.AccessibleDescription = null;
			this.change.AccessibleName = null;
			resources.ApplyResources(this.change, "change");
			this.change.BackgroundImage = null;
			this.change.Font = null;
			this.change.Name = "change";
			this.change.UseVisualStyleBackColor = true;
			this.change.CheckedChanged += new System.EventHandler(this.change_CheckedChanged);
			// 
			// Password
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.passwordPanel);
			this.Controls.Add(this.change);
			this.Controls.Add(this.usePassword);
			this.Font = null;
			this.Name = "Password";
			this.passwordPanel.ResumeLayout(false);
			this.passwordPanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Panel passwordPanel;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox password2;
		private System.Windows.Forms.TextBox password1;
		private System.Windows.Forms.CheckBox usePassword;
		/// <summary>
		/// Made visible by setEditMode. While it is unticked in edit mode, the password fields stay
		/// disabled and isValid returns true.
		/// </summary>
		private System.Windows.Forms.CheckBox change;
	}

	public class Algorithm : UserControl
	{
		private core.Algorithm _algorithm;

		public Algorithm()
		{
			InitializeComponent();
		}

		public core.Algorithm algorithm
		{
			get {
				return _algorithm;
			}
		}

		private void alg_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			_algorithm = (core.Algorithm)alg.SelectedItem;
			// A key length of 256 shows as "256" followed by the localized bits word.
			keyLen.Text = _algorithm.keyLen.ToString() + " " + Properties.Resources.bits;
		}

		/// <summary>
		/// The last recommended algorithm wins. Without one, the last item is selected. With no
		/// items nothing is selected and algorithm stays null.
		/// </summary>
		public void init()
		{
			// Holds the index the next Add will use. For example, a recommended third item sets it
			// to 2.
			int recommended = -1;
			foreach (core.Algorithm a in core.Algorithm.items)
			{
				if (a.isRecommended)
					recommended = alg.Items.Count;

				alg.Items.Add(a);
			}

			if (alg.Items.Count == 0)
				return;

			// Setting SelectedIndex raises alg_SelectedIndexChanged, which fills algorithm and the
			// key-length label.
			if (recommended < 0)
				alg.SelectedIndex = alg.Items.Count - 1;	// posledni v seaznamu je nejnovejsi, bezpecnejsi
			else
				alg.SelectedIndex = recommended;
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Algorithm));
			this.label3 = new System.Windows.Forms.Label();
			this.keyLen = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.alg = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// label3
			// 
			this.label3.AccessibleDescription = null;
			this.label3.AccessibleName = null;
			resources.ApplyResources(this.label3, "label3");
			this.label3.Font = null;
			this.label3.Name = "label3";
			// 
			// keyLen
			// 
			this.keyLen.AccessibleDescription = null;
			this.keyLen.AccessibleName = null;
			resources.ApplyResources(this.keyLen, "keyLen");
			this.keyLen.Font = null;
			this.keyLen.Name = "keyLen";
			// 
			// label1
			// 
			this.label1.AccessibleDescription = null;
			this.label1.AccessibleName = null;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Font = null;
			this.label1.Name = "label1";
			// 
			// alg
			// 
			this.alg.AccessibleDescription = null;
			this.alg.AccessibleName = null;
			resources.ApplyResources(this.alg, "alg");
			this.alg.BackgroundImage = null;
			this.alg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.alg.Font = null;
			this.alg.FormattingEnabled = true;
			this.alg.Name = "alg";
			this.alg.SelectedIndexChanged += new System.EventHandler(this.alg_SelectedIndexChanged);
			// 
			// Algorithm
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.label3);
			this.Controls.Add(this.keyLen);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.alg);
			this.Font = null;
			this.Name = "Algorithm";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label keyLen;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Uses the DropDownList style, so the user can pick only listed algorithms.
		/// </summary>
		private System.Windows.Forms.ComboBox alg;
	}
}
