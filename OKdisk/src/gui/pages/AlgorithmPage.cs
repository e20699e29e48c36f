/*
 * Wizard page wrapping an algorithm panel: the panel is initialised on the wizard's init event,
 * and each time the page becomes active Next is offered only when the panel holds an algorithm,
 * while Back is always offered.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using cz.ralnoria.telvator.disk.core;
using cz.ralnoria.telvator.disk.gui.dialogs;
using cz.ralnoria.telvator.disk.Properties;
using cz.ralnoria.telvator.pkcs11;
using cz.ralnoria.telvator.utils;
using cz.ralnoria.telvator.utils.gui;

namespace cz.ralnoria.telvator.disk.gui.pages
{
    public partial class AlgorithmPage : WizardPageWithBanner
    {
        public Algorithm algorithm { get { return alg.algorithm; } }

        public AlgorithmPage()
        {
            InitializeComponent();
        }

        private void AlgorithmPage_wizardInit(object sender, EventArgs e)
        {
            alg.init();
        }

        private void AlgorithmPage_setActive(object sender, CancelEventArgs e)
        {
            WizardButtons buttons = WizardButtons.Back;

            // A null algorithm leaves only Back enabled, so the wizard cannot move past this page.
            if (alg.algorithm != null)
            {
                buttons |= WizardButtons.Next;
            }

            setWizardButtons(buttons);
        }
    }
}
