using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace cz.ralnoria.telvator.utils.gui
{
    /// <summary>
    /// Modal host of wizard pages. Shows one page at a time and moves between them with
    /// Home, Back, Next, Finish and Cancel.
    /// </summary>
    public partial class WizardDialog : Form
    {
        /// <summary>
        /// The pages in their order. They are placed on the dialog when it loads and stay there,
        /// hidden while not active.
        /// </summary>
        public List<WizardPage> pages = new List<WizardPage>();

        private WizardPage activePage;

        /// <summary>
        /// Set while Finish runs and after it succeeded, so closing then is no cancel.
        /// </summary>
        private bool finishing, finished;

        /// <summary>
        /// A close put off while a page was still hiding.
        /// </summary>
        private bool closePending;

        public WizardDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The page shown; while a page's setActive runs, already that page.
        /// </summary>
        public WizardPage getActivePage()
        {
            return activePage;
        }

        /// <summary>
        /// Back, Next and Cancel are always shown and enabled by their flags. Finish (or
        /// FinishDisabled) shows the Finish button, which takes the place of Next unless Next is
        /// given too. Home shows the button that returns to the first page.
        /// </summary>
        public void setWizardButtons(WizardButtons buttons)
        {
            bHome.Visible = (buttons & WizardButtons.Home) != 0;
            bBack.Enabled = (buttons & WizardButtons.Back) != 0;
            bFinish.Visible = (buttons & (WizardButtons.Finish | WizardButtons.FinishDisabled)) != 0;
            bFinish.Enabled = (buttons & WizardButtons.Finish) != 0 && (buttons & WizardButtons.FinishDisabled) == 0;
            bNext.Visible = (buttons & WizardButtons.Next) != 0 || !bFinish.Visible;
            bNext.Enabled = (buttons & WizardButtons.Next) != 0;
            bCancel.Enabled = (buttons & WizardButtons.CancelDisabled) == 0;
        }

        /// <summary>
        /// Enables the button that goes on: Next, or Finish where it stands in place of Next.
        /// </summary>
        public void setContinuationButtonEnabled(bool enabled)
        {
            if (bNext.Visible)
                bNext.Enabled = enabled;
            else
                bFinish.Enabled = enabled;
        }

        /// <summary>
        /// Acts as if Next were pressed: the page may cancel or name the page to go to. Next on
        /// the last page finishes the wizard.
        /// </summary>
        public void goNext()
        {
            WizardPageEventArgs e = new WizardPageEventArgs();
            onWizardNext(e);
            if (e.Cancel)
                return;
            int index = pages.IndexOf(activePage) + 1;
            if (e.newPage == null && index >= pages.Count)
                finish();
            else
                activatePage(e.newPage != null ? findPage(e.newPage) : pages[index]);
        }

        /// <summary>
        /// Raises the active page's wizardNext.
        /// </summary>
        protected virtual void onWizardNext(WizardPageEventArgs e)
        {
            activePage.onWizardNext(e);
        }

        /// <summary>
        /// Raises the active page's wizardFinish unless the finish is cancelled already.
        /// </summary>
        protected virtual void onWizardFinish(CancelEventArgs e)
        {
            if (!e.Cancel)
                activePage.onWizardFinish(e);
        }

        /// <summary>
        /// Called by a page when it is done hiding (WizardPage.hidingDone): a close that waited for
        /// pages still hiding goes on once none is left.
        /// </summary>
        public void hidePendingUpdate()
        {
            if (closePending && !pages.Exists(p => p.hidePending))
            {
                closePending = false;
                Close();
            }
        }

        private WizardPage findPage(string name)
        {
            WizardPage page = pages.Find(p => p.Name == name);
            if (page == null)
                throw new ArgumentException("No wizard page named " + name);
            return page;
        }

        /// <summary>
        /// Shows the page with the buttons its place suggests; its setActive may set others or
        /// move on at once.
        /// </summary>
        private void activatePage(WizardPage page)
        {
            if (activePage != null && activePage != page)
                activePage.Visible = false;
            activePage = page;
            page.Visible = true;
            int index = pages.IndexOf(page);
            setWizardButtons((index > 0 ? WizardButtons.Back : WizardButtons.None) |
                (index < pages.Count - 1 ? WizardButtons.Next : WizardButtons.Finish));
            page.onSetActive(new CancelEventArgs());
        }

        private void finish()
        {
            CancelEventArgs e = new CancelEventArgs();
            finishing = true;
            try
            {
                onWizardFinish(e);
            }
            finally
            {
                finishing = false;
            }
            if (e.Cancel)
                return;
            finished = true;
            DialogResult = DialogResult.OK;
            if (!Modal)
                Close();
        }

        /// <summary>
        /// Places the pages, grows the page area to the largest of them, raises every page's
        /// wizardInit and shows the first page.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            int width = pagePanel.Width, height = pagePanel.Height;
            foreach (WizardPage page in pages)
            {
                width = Math.Max(width, page.Width);
                height = Math.Max(height, page.Height);
                page.Visible = false;
                page.Dock = DockStyle.Fill;
                pagePanel.Controls.Add(page);
            }
            ClientSize = new System.Drawing.Size(width, height + buttonPanel.Height);
            foreach (WizardPage page in pages)
                page.onWizardInit(EventArgs.Empty);
            if (pages.Count > 0)
                activatePage(pages[0]);
        }

        /// <summary>
        /// Closing other than by Finish is a cancel, which the active page may refuse. A page still
        /// hiding puts the close off until hidePendingUpdate.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!finishing && !finished && activePage != null)
            {
                CancelEventArgs cancel = new CancelEventArgs();
                activePage.onWizardCancel(cancel);
                e.Cancel = cancel.Cancel;
            }
            if (!e.Cancel && pages.Exists(p => p.hidePending))
            {
                closePending = true;
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Every page learns whether the wizard finished or was cancelled.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            foreach (WizardPage page in pages)
                page.onWizardDone(new WizardDoneEventArgs { Cancelled = !finished });
        }

        private void bHome_Click(object sender, EventArgs e)
        {
            activatePage(pages[0]);
        }

        private void bBack_Click(object sender, EventArgs e)
        {
            WizardPageEventArgs args = new WizardPageEventArgs();
            activePage.onWizardBack(args);
            if (args.Cancel)
                return;
            int index = pages.IndexOf(activePage) - 1;
            if (args.newPage != null)
                activatePage(findPage(args.newPage));
            else if (index >= 0)
                activatePage(pages[index]);
        }

        private void bNext_Click(object sender, EventArgs e)
        {
            goNext();
        }

        private void bFinish_Click(object sender, EventArgs e)
        {
            finish();
        }

        private void bCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
