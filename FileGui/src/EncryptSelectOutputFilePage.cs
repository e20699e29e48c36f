/*
 * A wizard page for choosing where the encrypted output goes and which algorithm to use. When the
 * page becomes active it asks the parent FileWizard whether more than one file was added: if so,
 * the save dialog is set to the archive filter and the name is moved to the ".zip.ok7" ending; if
 * not, an empty name is filled with the wizard's default and set to ".ok7". Next is enabled only
 * while the name holds a non-blank character, and Next leads to "EncryptFinalPage".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace cz.ralnoria.telvator.file {
	public partial class EncryptSelectOutputFilePage : cz.ralnoria.telvator.utils.gui.WizardPageWithBanner {

	    private const string ALG_AES="AES";
	    private const string ALG_3DES="Triple DES";
        private const string ok7Ext=".ok7";
        private const string ok7archExt=".zip.ok7";

		public EncryptSelectOutputFilePage() : base() {
			InitializeComponent();
			cmbAlg.Items.AddRange(new object[]{ALG_AES,ALG_3DES});
			// Moving the selection from -1 to 0 fires cmbAlg_SelectedIndexChanged, which is wired
			// in InitializeComponent, so SelectedAlgorithm starts as AES.
			cmbAlg.SelectedIndex=0;
		}

		public crypto.CmsEncryptionAlgorithm SelectedAlgorithm { get; private set; }
	    

		private void cmbAlg_SelectedIndexChanged(object sender, EventArgs e) {
		    // The compatibility note is shown only while AES is selected.
		    lblCompat.Visible=ALG_AES.Equals((string)cmbAlg.SelectedItem);
			switch((string)cmbAlg.SelectedItem) {
				case ALG_AES: SelectedAlgorithm=crypto.CmsEncryptionAlgorithm.ALG_AES; break;
				case ALG_3DES: SelectedAlgorithm=crypto.CmsEncryptionAlgorithm.ALG_3DES; break;
			}

		}

		/// <summary>
		/// The endings are tested on a lowercased copy but cut from the original text, so the base
		/// name keeps its case: "Report.OK7" with useZip becomes "Report.zip.ok7". The extra
		/// !EndsWith(ok7archExt) test is needed because ".zip.ok7" also ends in ".ok7" and would
		/// otherwise grow a second ".zip". Names with any other ending are left alone, and each
		/// change to Text raises outFileName_TextChanged.
		/// </summary>
		private void ReplaceOutFileExt(bool useZip) {
			string file=outFileName.Text.ToLower();
			if (useZip) {
				if (file.EndsWith(ok7Ext) && !file.EndsWith(ok7archExt)) {
					outFileName.Text=outFileName.Text.Substring(0,outFileName.Text.Length-ok7Ext.Length)+ok7archExt;
				}
			} else {
				if (file.EndsWith(ok7archExt)) {
					outFileName.Text=outFileName.Text.Substring(0,outFileName.Text.Length-ok7archExt.Length)+ok7Ext;
				}
			}
        }
	    

		public string OutputFile {
			get { return outFileName.Text; }
		}

		private void EncryptSelectOutputFile_setActive(object sender, CancelEventArgs e) {
		    setWizardButtons(cz.ralnoria.telvator.utils.gui.WizardButtons.Back | cz.ralnoria.telvator.utils.gui.WizardButtons.Next);
			FileWizard parentWizard=(FileWizard)getWizard();
            parentWizard.setContinuationButtonEnabled(outFileName.Text.Trim().Length > 0);
            if (parentWizard.EncryptAddFiles.HasMultipleFiles) {
				outFileName.Filter=cz.ralnoria.telvator.@file.Properties.Resources.fileFilterZIPOK7;
				outFileName.DefaultExt="zip.ok7";
				ReplaceOutFileExt(true);
			} else {
                // A default name is filled in only in the single-file case and only when the box
                // is empty, so a name the user chose earlier survives coming back to the page.
                if (outFileName.Text=="") {
                    outFileName.Text = parentWizard.EncryptAddFiles.DefaultOutputFileName;
                }
				outFileName.Filter=cz.ralnoria.telvator.@file.Properties.Resources.fileFilterOK7;
				outFileName.DefaultExt="ok7";
				ReplaceOutFileExt(false);
			}

		}

		private void outFileName_TextChanged(object sender, EventArgs e) {
			getWizard().setContinuationButtonEnabled(outFileName.Text.Trim().Length>0);
		}

		private void EncryptSelectOutputFilePage_wizardNext(object sender, cz.ralnoria.telvator.utils.gui.WizardPageEventArgs e) {
			e.newPage="EncryptFinalPage";
		}
	}
}
