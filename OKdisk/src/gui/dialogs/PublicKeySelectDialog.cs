/*
 * Dialog that lists public keys found on tokens and lets the user pick one. A TokenObjectCollector
 * is started on Load with the shared PKCS#11 module and slot monitor and stopped on FormClosing.
 * It turns each key into a PublicKeyInfo holding its id, label, modulus size and slot. Its
 * CardStateChanged event is marshalled with Invoke onto the form's thread, where updateCardState
 * either shows a wait label or rebuilds the list. The chosen key is read from selectedKey after
 * the dialog closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using cz.ralnoria.telvator.pkcs11;
using cz.ralnoria.telvator.disk.gui;

namespace cz.ralnoria.telvator.disk.gui.dialogs
{
	public class PublicKeySelectDialog : Form
	{
		/// <summary>
		/// Kept separately and copied into DialogResult on FormClosing, so any way of closing ends
		/// with Cancel unless OK was clicked with one item selected.
		/// </summary>
		private DialogResult result;
		
		internal class PublicKeyInfo {
			internal CKA_ID id;
			internal string label;
			internal int modulusBits;
			internal Slot slot;
		}
		
		private PublicKeyInfo _selectedKey;
		internal PublicKeyInfo selectedKey { get { return _selectedKey; } }
		
		private TokenObjectCollector<PublicKeyObject, PublicKeyInfo> keyCollector;
		/// <summary>
		/// The constructor taking a bit length creates keyCollector, which the Load and FormClosing
		/// handlers need; the parameterless one passes 0 to it.
		/// </summary>
		private int modulusBitLength; // 0 for any modulus

		/// <summary>
		/// Passing 0 accepts keys of any modulus size.
		/// </summary>
		public PublicKeySelectDialog() : this(0)
		{
		}

		/// <summary>Allows the caller to specify modulus that will be searched for</summary>
		public PublicKeySelectDialog(int modulusBitLength)
		{
			this.modulusBitLength=modulusBitLength;
	
			InitializeComponent();
			result=DialogResult.Cancel;
			keyCollector = new TokenObjectCollector<PublicKeyObject, PublicKeyInfo>(
				delegate(PublicKeyObject obj, Slot slot) {
					return new PublicKeyInfo {
						id = obj.Id, label = obj.Label, 
						slot = slot, modulusBits = obj.ModulusBits
					};
				}
			);
			keyCollector.CardStateChanged += keyCollector_CardStateChanged;
		}
		
		private void PublicKeySelectDialog_Load(object sender, EventArgs e)
		{
			keyCollector.Init(OKdisk.PkcsModule, OKdisk.SlotMonitor);
		}

		private void PublicKeySelectDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			keyCollector.Done();
			
			this.DialogResult=this.result;
		}

		private delegate void updateCardStateProc(bool busy);
		
		/// <summary>
		/// OK is disabled on every change because the rebuild drops the selection;
		/// keyList_SelectedIndexChanged enables it again. While busy, the old list is left as it
		/// is.
		/// </summary>
		private void updateCardState(bool busy) {
			waitLabel.Visible = busy;
			okButton.Enabled = false;
			if (busy) return;

			keyList.Items.Clear();
			if (keyCollector.AnyTokenPresent) {
				foreach (var p in keyCollector) {
					// A length of 0 or less accepts every key; 2048 shows only keys with a
					// 2048-bit modulus.
					if (modulusBitLength<=0 || p.TokenObject.modulusBits==modulusBitLength) {
						var item = new ListViewItem(p.TokenObject.id.ToString());
						item.Tag = p.TokenObject;
						item.SubItems.Add(p.TokenObject.label);
						keyList.Items.Add(item);
					}
				}
			}
		}
		
		private void keyCollector_CardStateChanged(object sender, bool cardIsBusy)
		{
			this.Invoke(new updateCardStateProc(this.updateCardState), cardIsBusy);
		}
		/// <summary>
		/// Rebuilds the list the same way as a non-busy state change from the collector.
		/// </summary>
		public void cardProcessed(Slot slot)
		{
			this.Invoke((MethodInvoker)delegate { updateCardState(false); });
		}

		private void keyList_SelectedIndexChanged(object sender, EventArgs e)
		{
			okButton.Enabled = (keyList.SelectedItems.Count==1);
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// With MultiSelect off, exactly one selected item is the only valid case.
			if (keyList.SelectedItems.Count!=1) return;
			
			// The Tag holds the PublicKeyInfo stored when the list was built.
			_selectedKey=(PublicKeyInfo)keyList.SelectedItems[0].Tag;
			
			this.result=DialogResult.OK;
			this.Close();
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			this.result=DialogResult.Cancel;
			this.Close();
		}

		#region designer default code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublicKeySelectDialog));
			this.keyList = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.waitLabel = new System.Windows.Forms.Label();
			this.okButton = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// keyList
			// 
			resources.ApplyResources(this.keyList, "keyList");
			this.keyList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
									this.columnHeader1,
									this.columnHeader2});
			this.keyList.FullRowSelect = true;
			this.keyList.MultiSelect = false;
			this.keyList.Name = "keyList";
			this.keyList.UseCompatibleStateImageBehavior = false;
			this.keyList.View = System.Windows.Forms.View.Details;
			this.keyList.SelectedIndexChanged += new System.EventHandler(this.keyList_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			resources.ApplyResources(this.columnHeader1, "columnHeader1");
			// 
			// columnHeader2
			// 
			resources.ApplyResources(this.columnHeader2, "columnHeader2");
			// 
			// waitLabel
			// 
			resources.ApplyResources(this.waitLabel, "waitLabel");
			this.waitLabel.Name = "waitLabel";
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.Name = "okButton";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// PublicKeySelectDialog
			// 
			this.AcceptButton = this.okButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.waitLabel);
			this.Controls.Add(this.keyList);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PublicKeySelectDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.PublicKeySelectDialog_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PublicKeySelectDialog_FormClosing);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private System.Windows.Forms.ListView keyList;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.Label waitLabel;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button cancelButton;
		
		#endregion
	}
}
