using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using cz.ralnoria.telvator.utils.gui;

namespace cz.ralnoria.telvator.pkcs11.configuration
{
	/// <summary>
	/// Edits a module: its name, its driver (one that can be added) and the driver's parameters,
	/// which are the [DriverParamField] fields of the driver's parameter class.
	/// </summary>
	public partial class PkcsModuleEditDlg : Form
	{
		// The parameter fields of the chosen driver with the controls that edit them.
		private readonly Dictionary<FieldInfo, Control> fields = new Dictionary<FieldInfo, Control> ();

		public PkcsModuleEditDlg ()
		{
			InitializeComponent ();
			foreach (Pkcs11Driver driver in Pkcs11Drivers.All)
				if (driver.CanBeAddedOrRemoved)
					cmbDriver.Items.Add (driver.Name);
			cmbDriver.SelectedIndex = 0;
		}

		public PkcsModuleEditDlg (string moduleName, string driverName, object driverParams)
			: this ()
		{
			txtName.Text = moduleName;
			if (cmbDriver.Items.Contains (driverName))
				cmbDriver.SelectedItem = driverName;
			if (driverParams != null)
				foreach (KeyValuePair<FieldInfo, Control> f in fields)
					f.Value.Text = (string)f.Key.GetValue (driverParams);
		}

		public string ModuleName {
			get { return txtName.Text.Trim (); }
		}

		public string DriverName {
			get { return (string)cmbDriver.SelectedItem; }
		}

		/// <summary>
		/// A new object of the driver's parameter class with the entered values (null for an empty
		/// one), or null when the driver has no parameters.
		/// </summary>
		public object DriverParams {
			get {
				Type type = Pkcs11Drivers.Get (DriverName).ParamsType;
				if (type == null)
					return null;
				object driverParams = Activator.CreateInstance (type, true);
				foreach (KeyValuePair<FieldInfo, Control> f in fields)
					f.Key.SetValue (driverParams, f.Value.Text.Trim () == "" ? null : f.Value.Text.Trim ());
				return driverParams;
			}
		}

		/// <summary>
		/// Shows the fields of the chosen driver; a value stays where the new driver has a field of
		/// the same name.
		/// </summary>
		private void cmbDriver_SelectedIndexChanged (object sender, EventArgs e)
		{
			Dictionary<string, string> values = new Dictionary<string, string> ();
			foreach (KeyValuePair<FieldInfo, Control> f in fields)
				values[f.Key.Name] = f.Value.Text;
			fields.Clear ();
			paramsPanel.Controls.Clear ();

			Type type = Pkcs11Drivers.Get (DriverName).ParamsType;
			if (type == null)
				return;
			foreach (FieldInfo f in Pkcs11ModulesConfig.ParamFields (type)) {
				DriverParamFieldAttribute attr = (DriverParamFieldAttribute)f.GetCustomAttributes (typeof(DriverParamFieldAttribute), false)[0];
				string label = Properties.Resources.ResourceManager.GetString (attr.LabelKey);
				Control edit;
				if (attr.SelectFile == DriverParamFieldSelectFileType.DynamicLibrary) {
					OpenFileTextBox fileBox = new OpenFileTextBox ();
					fileBox.LabelText = label;
					fileBox.Filter = Properties.Resources.fileFilterDynamicLibrary;
					edit = fileBox;
				} else {
					Label lbl = new Label ();
					lbl.AutoSize = true;
					lbl.Text = label;
					paramsPanel.Controls.Add (lbl);
					edit = new TextBox ();
				}
				edit.Width = txtName.Width;
				edit.Margin = new Padding (0, 0, 0, 6);
				string value;
				if (values.TryGetValue (f.Name, out value))
					edit.Text = value;
				paramsPanel.Controls.Add (edit);
				fields[f] = edit;
			}
		}

		/// <summary>
		/// Closes with OK only when the name and every mandatory parameter are filled in.
		/// </summary>
		private void bOK_Click (object sender, EventArgs e)
		{
			string missing = ModuleName == "" ? Properties.Resources.msgNameMissing : null;
			foreach (KeyValuePair<FieldInfo, Control> f in fields) {
				DriverParamFieldAttribute attr = (DriverParamFieldAttribute)f.Key.GetCustomAttributes (typeof(DriverParamFieldAttribute), false)[0];
				if (missing == null && attr.Mandatory && f.Value.Text.Trim () == "")
					missing = String.Format (Properties.Resources.msgFieldMissing, Properties.Resources.ResourceManager.GetString (attr.LabelKey).TrimEnd (':'));
			}
			if (missing != null) {
				MessageBox.Show (this, missing, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			DialogResult = DialogResult.OK;
		}
	}
}
