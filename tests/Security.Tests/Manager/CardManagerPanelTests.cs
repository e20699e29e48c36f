/*
 * Opens the manager's main window against a StandInCard that holds a certificate and a data
 * object. It checks what the panels show and which menu commands are enabled as reader tree nodes
 * and objects are selected, and as the card is removed and inserted. The constructor writes the
 * objects in its own session and finalizes the module so the window loads it itself. It then pumps
 * the message loop until the reader node is CARD_READY. All walks the control tree, ShownList
 * orders the visible lists by screen position, and Enabled finds menu items by name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using cz.ralnoria.telvator.manager;
using cz.ralnoria.telvator.pkcs11;
using cz.ralnoria.telvator.utils.gui;
using Security.Tests.Pkcs11;
using Xunit;

namespace Security.Tests.Manager
{
    /// <summary>
    /// The manager's window as it starts: the default module (the stand-in card, as the module
    /// configuration, the user's own set aside, has none) loads when it is shown, and its panel
    /// reads the card, which holds a certificate and a public data object.
    /// </summary>
    public sealed class CardManagerPanelTests : IDisposable
    {
        /// <summary>
        /// A field initializer, so the card exists before the constructor opens a session on it.
        /// </summary>
        readonly StandInCard card = new StandInCard();
        readonly UserModulesConfig config = new UserModulesConfig();
        readonly ManagerMain main;
        readonly ReaderMenu menu;
        readonly ReaderNode reader;

        public CardManagerPanelTests()
        {
            using (Session s = card.Slot.OpenSerialSession(true))
            {
                // Logs in with the card's PIN before creating objects. The using block ends the
                // session before the window opens its own.
                s.LoginUser(StandInCard.Pin);
                CertificateObject.Create(s, s.CreateRandomCKA_ID(), Pkcs11Tests.Certificate("Mine"), "Mine");
                cz.ralnoria.telvator.pkcs11.DataObject.Create(s, "Notes", new byte[] { 1, 2, 3 }, "My notes", false);
            }
            card.Module.FinalizePkcsModule(); // the window loads the module itself

            main = new ManagerMain();
            main.Show();
            // The reader menu appears only after the window has loaded the module, so the loop
            // waits before Single is applied.
            Pump(() => All<ReaderMenu>(main).Any());
            menu = All<ReaderMenu>(main).Single();
            reader = All<ReaderNode>(menu).Single();
            // The card is read while the loop pumps. Tests start only once the node reports it is
            // ready.
            Pump(() => reader.State == ReaderNodeState.CARD_READY);
        }

        public void Dispose()
        {
            // The window is closed and disposed first, then the config, and the card last.
            main.Close();
            main.Dispose();
            config.Dispose();
            card.Dispose();
        }

        static void Pump(Func<bool> done)
        {
            Stopwatch w = Stopwatch.StartNew();
            while (!done())
            {
                // Ten seconds, then the test fails instead of hanging.
                Assert.True(w.ElapsedMilliseconds < 10000, "timed out");
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Depth-first, each control before its children, yielding every control of type T at any
        /// depth.
        /// </summary>
        static IEnumerable<T> All<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T)
                    yield return (T)c;
                foreach (T inner in All<T>(c))
                    yield return inner;
            }
        }

        /// <summary>The lists shown now, from the top: a property list, or objects and details.</summary>
        InfoList ShownList(int index)
        {
            // Hidden lists are skipped and the rest are sorted by their top edge on screen, so
            // index 0 is the upper list and index 1 the one below it, for example objects above
            // details.
            return All<InfoList>(main).Where(l => l.Visible).OrderBy(l => l.PointToScreen(System.Drawing.Point.Empty).Y).ElementAt(index);
        }

        /// <summary>The values of a list shown now.</summary>
        string[] Shown(int index)
        {
            // SubItems[1] is the value column; the first column is ignored.
            return ShownList(index).Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray();
        }

        bool Enabled(string menuItem)
        {
            // Only items one level under the top menus are searched. Cast assumes every top-level
            // item is a ToolStripMenuItem, and Single throws if the name is missing or repeated.
            return main.MainMenuStrip.Items.Cast<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.Cast<ToolStripItem>())
                .Single(i => i.Name == menuItem).Enabled;
        }

        void Select(ReaderMenuNode node)
        {
            menu.SelectNode(node);
            // DoEvents lets the selection's handlers refresh the panel and menus before the
            // asserts.
            Application.DoEvents();
        }

        void SelectObject()
        {
            // Selects the first row of the upper list, the only object in these tests.
            ShownList(0).Items[0].Selected = true;
            Application.DoEvents();
        }

        [Fact]
        public void CardInformationComesFromTheCardAndFollowsItsRemoval()
        {
            Select(reader);
            // Values are checked for presence anywhere in the list, not at a given row.
            string[] general = Shown(0);
            Assert.Contains("Test card", general);
            Assert.Contains("3B8680016F6B6361726417", general);
            Assert.Contains("2.1.0", general);
            Assert.Contains("Issuer", general);
            Assert.Contains("Holder", general);

            Select(reader.SubNodes.Single(n => n.MenuItemType == ReaderMenuItem.PINPUK));
            Assert.Contains("3", Shown(0)); // PIN tries remaining

            // StandInCard.Command changes whether the card is present. The reader node follows
            // through the pumped loop.
            StandInCard.Command("remove");
            Pump(() => reader.State == ReaderNodeState.NO_CARD);
            // After removal the reader stays selected and its sub-nodes leave the menu.
            Assert.Same(reader, menu.SelectedNode);
            Assert.All(reader.SubNodes, n => Assert.False(n.InMenu));
            Assert.False(Enabled("verifyPINToolStripMenuItem"));

            StandInCard.Command("insert");
            Pump(() => reader.State == ReaderNodeState.CARD_READY);
            // On reinsertion the panel shows the card again and the commands come back, with no
            // new selection.
            Assert.Contains("Test card", Shown(0));
            Assert.True(Enabled("verifyPINToolStripMenuItem"));
        }

        [Fact]
        public void SelectionEnablesTheCommandsOfTheCardAndItsObjects()
        {
            Select(reader);
            Assert.True(Enabled("verifyPINToolStripMenuItem"));
            Assert.True(Enabled("changePUKToolStripMenuItem")); // the stand-in lets the PUK change
            Assert.True(Enabled("importPKCS12ToolStripMenuItem"));
            // Certificate and data-object commands stay off until an object in their list is
            // selected.
            Assert.False(Enabled("showCertificateToolStripMenuItem"));
            Assert.False(Enabled("backupDOToolStripMenuItem"));

            Select(reader.SubNodes.Single(n => n.MenuItemType == ReaderMenuItem.PKI));
            // The PKI list holds exactly one row, the certificate written in the constructor.
            Assert.Equal("Mine", ShownList(0).Items.Cast<ListViewItem>().Single().Text);
            SelectObject();
            Assert.True(Enabled("showCertificateToolStripMenuItem"));
            Assert.True(Enabled("deleteCertificateonlyToolStripMenuItem"));
            Assert.False(Enabled("importcertificateToKeyPairToolStripMenuItem")); // it has a certificate
            Assert.False(Enabled("deletekeypairToolStripMenuItem"));
            Assert.True(Enabled("verifyPINToolStripMenuItem"));

            Select(reader.SubNodes.Single(n => n.MenuItemType == ReaderMenuItem.DATA));
            SelectObject();
            Assert.True(Enabled("backupDOToolStripMenuItem"));
            Assert.True(Enabled("deleteDOToolStripMenuItem"));
            Assert.False(Enabled("showCertificateToolStripMenuItem"));
            // The selected data object's details appear in the second list.
            Assert.Contains("My notes", Shown(1));

            // With nothing selected, the card commands turn off as well.
            Select(null);
            Assert.False(Enabled("verifyPINToolStripMenuItem"));
            Assert.False(Enabled("importPKCS12ToolStripMenuItem"));
        }
    }
}
