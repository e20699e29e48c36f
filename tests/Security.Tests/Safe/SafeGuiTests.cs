/*
 * Window-level tests: record editor controls that save to the card, the main window's tree with
 * its Save button and search, the scsafe conversion wizard, and auto-type. Controls are found by
 * name through a recursive Controls.Find, and Fill sets their Text. The auto-type test runs jwm as
 * the window manager, presses the hotkey with xdotool, and writes a foreground-window file into
 * the stubs folder. The remaining facts check how CommandKeyManager translates between the user's
 * key syntax, the stored code form and SendKeys syntax.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using cz.ralnoria.telvator.safe;
using cz.ralnoria.telvator.safe.GUI;
using cz.ralnoria.telvator.safe.GUI.Dialogs;
using cz.ralnoria.telvator.safe.GUI.Helpers;
using cz.ralnoria.telvator.safe.Properties;
using cz.ralnoria.telvator.utils.card;
using Org.BouncyCastle.Asn1;
using Xunit;

namespace Security.Tests.Safe
{
    /// <summary>
    /// The window-level jobs: editors, conversion wizard, auto-type keys.
    /// </summary>
    public partial class SafeDatabaseTests
    {
        static void Fill(Control parent, string name, string text)
        {
            // Single throws unless exactly one control has that name, so a renamed control fails
            // the test.
            parent.Controls.Find(name, true).Single().Text = text;
        }

        [Fact]
        public void RecordsEditedInTheirControlsAndSavedReachTheCard()
        {
            SmartCard provider = LoggedIn();
            provider.CreateDatabase(4000, "Safe");
            IApplicationRecord app = provider.Database.AddRecordForApplication();
            IWebPageRecord web = provider.Database.AddRecordForWebPage();
            provider.Save();
            TreeDataProviders tree = new TreeDataProviders();
            tree.AddProvider(provider);
            // The tree gets the provider and its record nodes before the editor controls are made,
            // because each control is given the tree.
            tree.AppendRecordNodes(provider);

            ControlApplication appControl = new ControlApplication(provider, app, tree);
            bool modified = false;
            appControl.RecordModifiedStatusChanged += (record, changed) => modified = changed;
            ((Button)appControl.Controls.Find("btnGeneratePassword", true).Single()).PerformClick();
            // Clicking the generate button fills edPassword with 12 letters or digits and marks
            // the record modified.
            string password = appControl.Controls.Find("edPassword", true).Single().Text;
            Assert.Matches("^[A-Za-z0-9]{12}$", password);
            Assert.True(modified);
            // The spaces around the name are dropped on save: it reads back as "Mail".
            Fill(appControl, "cmbName", " Mail ");
            Fill(appControl, "edLogin", "me");
            // On save the user syntax turns into the code form: {Login}{Tab}{Password}{Enter}x is
            // stored as \F1\09\F2\0Dx.
            Fill(appControl, "edCommands", "{Login}{Tab}{Password}{Enter}x");
            // Save returns true and clears the modified state.
            Assert.True(appControl.Save());
            Assert.False(modified);
            ControlWebPage webControl = new ControlWebPage(provider, web, tree);
            Fill(webControl, "edURL", "https://example.org/");
            Fill(webControl, "edLogin", "web");
            Fill(webControl, "edPassword", "secret");
            ((CheckBox)webControl.Controls.Find("cbActive", true).Single()).Checked = false;
            // The unchecked cbActive is saved as Active false.
            Assert.True(webControl.Save());
            provider.Logout();

            // A fresh provider reads what the two saves wrote to the card.
            IDatabase onCard = LoggedIn().Database;
            IApplicationRecord app2 = onCard.Applications.Single();
            Assert.Equal(new object[] { "Mail", "me", password, @"\F1\09\F2\0Dx" }, new object[] { app2.Name, app2.Login, app2.Password, app2.KeysCommand });
            IWebPageRecord web2 = onCard.WebPages.Single();
            Assert.Equal(new object[] { "https://example.org/", "web", "secret", false }, new object[] { web2.Name, web2.Login, web2.Password, web2.Active });
        }

        /// <summary>The provider and its records in the main window's tree, which is returned.</summary>
        static TreeView Listed(MainForm form, SmartCard provider)
        {
            // The main window's tree control is found by its name and given the provider and its
            // records.
            TreeDataProviders providers = (TreeDataProviders)form.Controls.Find("treeDataProviders", true).Single();
            providers.AddProvider(provider);
            providers.AppendRecordNodes(provider);
            TreeView tree = (TreeView)providers.Controls.Find("tree", true).Single();
            // a tree raises AfterSelect, and a collapse moves its selection, only once it has its
            // window, as when shown
            Assert.NotEqual(IntPtr.Zero, tree.Handle);
            return tree;
        }

        [Fact]
        public void SaveIsOffOnceAnEditedRecordGaveWayToItsProvider()
        {
            SmartCard provider = LoggedIn();
            provider.CreateDatabase(4000, "Safe");
            provider.Database.AddRecordForNote().Name = "Diary";
            provider.Save();
            using (MainForm form = new MainForm())
            {
                TreeView tree = Listed(form, provider);
                // Selecting the note shows its editor; typing into edText turns Save on.
                tree.SelectedNode = tree.Nodes.Find("Diary", true).Single();
                Fill(form, "edText", "changed");
                ToolStripItem save = ((ToolStrip)form.Controls.Find("toolbar", true).Single()).Items["saveToolStripButton"];
                Assert.True(save.Enabled);
                // the provider's panel takes the note's place, and Save has no record to save
                tree.SelectedNode = tree.Nodes["Safe"];
                // With the provider selected, Save stays off even though the note had an unsaved
                // edit.
                Assert.False(save.Enabled);
            }
        }

        [Fact]
        public void SearchTypedWithARecordSelectedListsTheMatchingRecord()
        {
            SmartCard provider = LoggedIn();
            provider.CreateDatabase(4000, "Safe");
            provider.Database.AddRecordForApplication().Name = "Terminal";
            provider.Database.AddRecordForApplication().Name = "Editor";
            using (MainForm form = new MainForm())
            {
                TreeView tree = Listed(form, provider);
                tree.SelectedNode = tree.Nodes.Find("Terminal", true).Single();
                ToolStripItem search = ((ToolStrip)form.Controls.Find("toolbar", true).Single()).Items["cmbSearch"];
                // The typed text stays "te" while a record is selected.
                search.Text = "te";
                Assert.Equal("te", search.Text);
                // Results go under a node named by the resource string; "te" matches "Terminal"
                // but not "Editor".
                TreeNode found = tree.Nodes[Resources.TreeDataProviders_Search];
                Assert.Equal(new[] { "Terminal" }, found.Nodes.Cast<TreeNode>().Select(n => n.Text));
            }
        }

        [Fact]
        public void ConvertWizardTurnsScsafeDataIntoAnOksafeDatabaseWithTheSameWebRecords()
        {
            // scsafe data holding one web record (login "me", password "secret") and no
            // applications or notes.
            byte[] scsafe = new DerSequence(new DerInteger(2), new DerSequence(),
                new DerSequence(new DerSequence(S("https://example.org/"), new DerSequence(
                    new DerSequence(new DerEnumerated(0), S("me")),
                    new DerSequence(new DerEnumerated(1), S("secret"))))),
                new DerSequence()).GetDerEncoded();
            SmartCard provider = LoggedIn();
            provider.Restore(2000, scsafe);
            string backup = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".dao");

            ConvertDatabaseWizard wizard = new ConvertDatabaseWizard(provider);
            // Runs inside ShowDialog's loop: Next, then the backup password twice and the file,
            // Next, the new name, Next; if the dialog has not ended with OK by then it is closed
            // so that ShowDialog returns and the assert fails instead of hanging.
            wizard.Shown += delegate
            {
                Button next = (Button)wizard.Controls.Find("bNext", true)[0];
                next.PerformClick();
                // the file last, as when it is chosen after the passwords
                Fill(wizard, "txtPass", "old");
                Fill(wizard, "txtConfirmPass", "old");
                Fill(wizard, "saveFileTextBox", backup);
                next.PerformClick();
                Fill(wizard, "edName", "Converted");
                next.PerformClick();
                if (wizard.DialogResult != DialogResult.OK)
                    wizard.Close();
            };
            try
            {
                Assert.Equal(DialogResult.OK, wizard.ShowDialog());
                // The backup file holds the original scsafe bytes, encrypted with "old".
                Assert.Equal(scsafe, CardDataObjectEncryptor.DecryptBackupFile(backup, "old").Contents);
            }
            finally
            {
                File.Delete(backup);
            }
            provider.Logout();

            SmartCard again = LoggedIn();
            // The converted database is writable and keeps the web record, now with Active true.
            Assert.False(again.IsReadOnly);
            Assert.Equal("Converted", again.Name);
            IWebPageRecord web = again.Database.WebPages.Single();
            Assert.Equal(new object[] { "https://example.org/", "me", "secret", true }, new object[] { web.Name, web.Login, web.Password, web.Active });
        }

        /// <summary>Hands the window's messages to the hotkey service, as OKsafe's main window does.</summary>
        class HotKeyWindow : Form
        {
            /// <summary>
            /// Set after the window exists; until then messages only reach the base WndProc.
            /// </summary>
            public AutoTypeHotKeyService Service;

            protected override void WndProc(ref Message m)
            {
                // The service sees every message before the base handling does.
                if (Service != null) Service.ProcessMessage(ref m);
                base.WndProc(ref m);
            }
        }

        /// <summary>
        /// Two records match the foreign window's title: the one chosen is typed into the box the
        /// hotkey was pressed in. Mono types only into the window a window manager marks active,
        /// so jwm runs meanwhile, and xdotool presses the hotkey.
        /// </summary>
        [Fact]
        public void AutoTypeTypesTheChosenOfTwoMatchingRecordsWhereTheHotkeyWasPressed()
        {
            SmartCard provider = LoggedIn();
            provider.CreateDatabase(4000, "Safe");
            foreach (string name in new[] { "Terminal", "Editor" })
            {
                IApplicationRecord app = provider.Database.AddRecordForApplication();
                app.Name = name;
                app.Login = name + "-login";
                app.Password = name + "-pw";
                app.KeysCommand = ControlApplication.DEFAULT_KCODE_KEY_SEQUENCE;
                app.Active = true;
            }
            // The file in the stubs folder gives the foreground window's title, which contains
            // both record names, so both records match.
            string foreground = Path.Combine(Environment.GetEnvironmentVariable("SECURITY_STUBS_DIR"), "win32", "foreground");
            Directory.CreateDirectory(Path.GetDirectoryName(foreground));
            File.WriteAllText(foreground, "xterm - Terminal Editor\n1\n");

            // jwm is started before the window is shown and killed in the finally block.
            System.Diagnostics.Process wm = System.Diagnostics.Process.Start("jwm");
            HotKeyWindow window = new HotKeyWindow();
            TextBox first = new TextBox(), pressedIn = new TextBox { Top = 30 };
            window.Controls.AddRange(new Control[] { first, pressedIn });
            // Runs every 200 ms on the UI thread, looks for an open selection dialog and clicks
            // the button whose record is "Editor".
            System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 200 };
            answer.Tick += delegate
            {
                foreach (Button b in Application.OpenForms.OfType<AppSelectionDlg>().SelectMany(f => Manager.CardOperationsTests.All(f)).OfType<Button>().ToArray())
                    if (((IApplicationRecord)b.Tag).Name == "Editor") b.PerformClick();
            };
            try
            {
                // Ctrl+Alt+Q matches the keys that xdotool presses below.
                window.Service = new AutoTypeHotKeyService(Keys.Control | Keys.Alt | Keys.Q, window);
                window.Service.DataProviderAdded(provider);
                window.Show();
                window.Service.Start();
                answer.Start();
                // Pumps messages until the window manager has made the window the active form.
                Until(() => { window.Activate(); return Form.ActiveForm == window; });
                pressedIn.Focus();
                // Only xdotool is waited for; the typing itself happens as Until pumps messages.
                System.Diagnostics.Process.Start("xdotool", "keydown ctrl keydown alt key q keyup alt keyup ctrl").WaitForExit();
                // DoEvents does not move the focus on Tab: the login and the password both land here.
                Until(() => pressedIn.Text.EndsWith("Editor-pw"));
                Assert.StartsWith("Editor-login", pressedIn.Text);
                // The first box stays empty because the keys go to the box that had focus when the
                // hotkey was pressed.
                Assert.Equal("", first.Text);
            }
            finally
            {
                answer.Dispose();
                window.Dispose();
                File.Delete(foreground);
                wm.Kill();
                wm.WaitForExit();
            }
        }

        [Fact]
        public void AutoTypeTypesABackslashBeforeACodesDigitsAsItself()
        {
            // Traced: login a\09 is typed with its backslash kept, then {TAB}, password x\10, then
            // {ENTER}.
            Assert.Equal(@"a\09{TAB}x\10{ENTER}", CommandKeyManager.KCodeSequence2SendKeySequence(ControlApplication.DEFAULT_KCODE_KEY_SEQUENCE, @"a\09", @"x\10", "Mail"));
        }

        [Fact]
        public void AutoTypeTypesATildeAsItself()
        {
            // SendKeys treats "~" as Enter, so the tilde in the login becomes {~}.
            Assert.Equal("a{~}b{TAB}pw{ENTER}", CommandKeyManager.KCodeSequence2SendKeySequence(ControlApplication.DEFAULT_KCODE_KEY_SEQUENCE, "a~b", "pw", "Mail"));
        }

        [Fact]
        public void KeysWithABackslashBeforeACodesDigitsShowAndSaveAsTyped()
        {
            string user = @"{Login}\09{Tab}\\F1";
            string kcode = CommandKeyManager.UserSequence2KCodeSequence(user);
            // Each backslash in the user's text is doubled in the code form, while {Login} becomes
            // \F1 and {Tab} \09; turning it back yields the original text.
            Assert.Equal(@"\F1\\09\09\\\\F1", kcode);
            Assert.Equal(user, CommandKeyManager.KCodeSequence2UserSequence(kcode));
        }

        static void Until(Func<bool> done)
        {
            // Gives up after 20 seconds, sleeping 10 ms and pumping messages on each pass.
            for (DateTime end = DateTime.Now.AddSeconds(20); !done(); System.Threading.Thread.Sleep(10))
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
            }
        }

        [Fact]
        public void AutoTypeTranslatesARecordsKeysForSendKeys()
        {
            string kcode = ControlApplication.DEFAULT_KCODE_KEY_SEQUENCE;
            Assert.Equal("{Login}{Tab}{Password}{Enter}", CommandKeyManager.KCodeSequence2UserSequence(kcode));
            // The default code sequence and the user syntax translate into each other both ways;
            // in SendKeys output, "+", "{" and "}" in values are wrapped in braces.
            Assert.Equal(kcode, CommandKeyManager.UserSequence2KCodeSequence("{Login}{Tab}{Password}{Enter}"));
            // SendKeys' own characters in the values are typed as themselves
            Assert.Equal("me{TAB}p{+}w{{}x{}}{ENTER}", CommandKeyManager.KCodeSequence2SendKeySequence(kcode, "me", "p+w{x}", "Mail"));
        }
    }
}
