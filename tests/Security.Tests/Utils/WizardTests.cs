/*
 * Drives four dialogs from inside their Shown handlers, because ShowDialog blocks until the form
 * closes; buttons are pressed by control name with PerformClick. The tests check that a wizard
 * page can veto Cancel, that a message box stores a "don't ask" answer in a per-test HKCU key and
 * returns it without showing again, that a file-size field keeps a large size after an unlimited
 * Init, and that the SuDo dialog stays open until a fake sudo on PATH accepts the password.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using cz.ralnoria.telvator.utils.card.wizardpages;
using cz.ralnoria.telvator.utils.gui;
using Microsoft.Win32;
using Xunit;

namespace Security.Tests.Utils
{
    public class WizardTests
    {
        /// <summary>
        /// Adds three named pages to the pages collection inherited from WizardDialog.
        /// </summary>
        class Wizard : WizardDialog
        {
            internal WizardPage P1 = new WizardPage { Name = "P1" };
            internal WizardPage P2 = new WizardPage { Name = "P2" };
            internal WizardPage P3 = new WizardPage { Name = "P3" };

            internal Wizard()
            {
                pages.Add(P1);
                pages.Add(P2);
                pages.Add(P3);
            }
        }

        /// <summary>
        /// Searches nested controls by name; indexing [0] throws when no control has that name.
        /// </summary>
        static void Press(Form form, string button)
        {
            ((Button)form.Controls.Find(button, true)[0]).PerformClick();
        }

        [Fact]
        public void PageRefusingCancelKeepsTheWizardOpen()
        {
            Wizard wizard = new Wizard();
            bool refuse = true, openAfterRefusal = false, cancelled = false;
            // The lambda captures refuse by reference, so changing it in the Shown handler changes
            // what the second Cancel gets.
            wizard.P1.wizardCancel += (s, e) => e.Cancel = refuse;
            wizard.P1.wizardDone += (s, e) => cancelled = e.Cancelled;
            wizard.Shown += delegate
            {
                // The first press is vetoed, so the form is still visible right after it.
                Press(wizard, "bCancel");
                openAfterRefusal = wizard.Visible;
                refuse = false;
                // This press is allowed; it closes the dialog with Cancel and fires wizardDone
                // with Cancelled set.
                Press(wizard, "bCancel");
            };

            Assert.Equal(DialogResult.Cancel, wizard.ShowDialog());
            Assert.True(openAfterRefusal);
            Assert.True(cancelled);
        }

        [Fact]
        public void MessageBoxReturnsTheKeptAnswerWithoutShowingOnceDontAskWasTicked()
        {
            // A new subkey under HKCU for each run, so no stored answer from an earlier run can
            // leak in.
            string key = @"Software\RalnoRia\TelvaTor\Tests-" + Guid.NewGuid().ToString("N");
            try
            {
                DisableableMessageBox box = new DisableableMessageBox(DisableableMessageBox.Type.NO_YES, "c", "text", "don't ask");
                box.Shown += delegate
                {
                    ((CheckBox)box.Controls.Find("chkDisable", true)[0]).Checked = true;
                    Press(box, "bYes");
                };
                // The stored answer does not exist yet, so the box is shown; ticking the box and
                // pressing Yes returns YES, not the NO default passed in.
                Assert.Equal(DisableableMessageBox.Answer.YES_ANSWER, box.display(null, DisableableMessageBox.Answer.NO_ANSWER, key, "dont_x"));

                bool shown = false;
                DisableableMessageBox again = new DisableableMessageBox(DisableableMessageBox.Type.NO_YES, "c", "text", "don't ask");
                // If the box were shown, it closes itself so the test fails instead of hanging;
                // shown staying false proves the answer came from the registry.
                again.Shown += delegate { shown = true; again.Close(); };
                Assert.Equal(DisableableMessageBox.Answer.YES_ANSWER, again.display(null, DisableableMessageBox.Answer.NO_ANSWER, key, "dont_x"));
                Assert.False(shown);
            }
            finally
            {
                // Passing false means no exception is thrown if the key was never written.
                Registry.CurrentUser.DeleteSubKeyTree(key, false);
            }
        }

        [Fact]
        public void DataObjectSizeTakesASizeBeyondTheHiddenBarOfAnUnlimitedInit()
        {
            DataObjFileSize size = new DataObjFileSize();
            // The second argument -1 is the unlimited case named in the test; 5000 is set beyond
            // 300 and is read back unchanged.
            Assert.True(size.Init(300, -1));
            size.SetSize(5000);
            int read;
            Assert.True(size.ReadValidSize(out read));
            Assert.Equal(5000, read);
        }

        [Fact]
        public void SuDoStaysOpenAfterAWrongPasswordAndReturnsOKAfterTheRightOne()
        {
            string dir = Path.Combine(Path.GetTempPath(), "sudo-" + Guid.NewGuid().ToString("N"));
            string path = Environment.GetEnvironmentVariable("PATH");
            Directory.CreateDirectory(dir);
            try
            {
                // sudo as the dialog runs it: the password on standard input, exit code 0 only for "right".
                File.WriteAllText(Path.Combine(dir, "sudo"), "#!/bin/sh\nread p\n[ \"$p\" = right ]\n");
                // The script must be executable before the dialog runs it, so the test waits for
                // chmod to finish.
                using (Process chmod = Process.Start("chmod", "+x " + Path.Combine(dir, "sudo")))
                    chmod.WaitForExit();
                // Prepending dir, with the Unix colon separator, makes the fake sudo be found
                // before any real one.
                Environment.SetEnvironmentVariable("PATH", dir + ":" + path);

                SuDo dlg = new SuDo { Command = "true" };
                DialogResult afterWrong = DialogResult.None;
                dlg.Shown += delegate
                {
                    dlg.Controls.Find("txtPass", true)[0].Text = "wrong";
                    Press(dlg, "bOK");
                    // Still None after the wrong password, so the dialog did not close.
                    afterWrong = dlg.DialogResult;
                    dlg.Controls.Find("txtPass", true)[0].Text = "right";
                    Press(dlg, "bOK");
                };
                Assert.Equal(DialogResult.OK, dlg.ShowDialog());
                Assert.Equal(DialogResult.None, afterWrong);
            }
            finally
            {
                // PATH is restored before the directory holding the fake sudo is deleted.
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(dir, true);
            }
        }
    }
}
