using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace cz.ralnoria.telvator.utils.gui
{
    /// <summary>
    /// A single page for wizard.
    /// Provides event that appears when its time to show the page.
    /// </summary>
    [DefaultEvent("setActive")]
    public partial class WizardPage : UserControl
    {
        /// <summary>
        /// Internal, so code in this assembly can set it. hidingDone clears it and then notifies
        /// the wizard.
        /// </summary>
        internal bool hidePending = false;

        /// <summary>
        /// Event triggered when page is set visible on wizard dialog.
        /// </summary>
        [Category("Wizard")]
        public event CancelEventHandler setActive;
        
        [Category("Wizard")]
        public event WizardPageEventHandler wizardNext;

        [Category("Wizard")]
        public event WizardPageEventHandler wizardBack;

        [Category("Wizard")]
        public event CancelEventHandler wizardFinish;

        [Category("Wizard")]
        public event CancelEventHandler wizardCancel;

        [Category("Wizard")]
        public event EventHandler wizardInit;

        [Category("Wizard")]
        public event WizardDoneEventHandler wizardDone;

        public WizardPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A raise event handler.
        /// </summary>
        /// <param name="e">event</param>
        public virtual void onSetActive(CancelEventArgs e)
        {
            // The sender is this page, and handlers may set e.Cancel. Raisers are virtual, so
            // subclasses can act before or instead of handlers.
            if ( setActive != null )
                setActive(this, e);
        }

        /// <summary>
        /// A raise event handler.
        /// </summary>
        /// <param name="e">event</param>
        public virtual void onWizardNext(WizardPageEventArgs e)
        {
            if (wizardNext != null)
                wizardNext(this, e);
        }

        /// <summary>
        /// A raise event handler.
        /// </summary>
        /// <param name="e">event</param>
        public virtual void onWizardBack(WizardPageEventArgs e)
        {
            if (wizardBack != null)
                wizardBack(this, e);
        }


        /// <summary>
        /// A raise event handler.
        /// </summary>
        /// <param name="e">event</param>
        public virtual void onWizardFinish(CancelEventArgs e)
        {
            if (wizardFinish != null)
                wizardFinish(this, e);
        }

        /// <summary>
        /// A raise event handler.
        /// </summary>
        /// <param name="e">event</param>
        public virtual void onWizardInit(EventArgs e)
        {
            if (wizardInit != null)
                wizardInit(this, e);
        }

        /// <summary>
        /// A raise event handler.
        /// </summary>
        /// <param name="e">event</param>
        public virtual void onWizardDone(WizardDoneEventArgs e)
        {
            if (wizardDone != null)
                wizardDone(this, e);
        }

        /// <summary>
        /// A raise event handler.
        /// </summary>
        /// <param name="e">event</param>
        public virtual void onWizardCancel(CancelEventArgs e)
        {
            if (wizardCancel != null)
                wizardCancel(this, e);
        }

        protected WizardDialog getWizard()
        {            
            // Null when the page is on no form; throws InvalidCastException when the hosting form
            // is not a WizardDialog.
            return (WizardDialog)this.ParentForm;
        }

        /// <summary>
        /// Adjust wizard navigation buttons so that they reflect correct navigation
        /// behavior.
        /// </summary>
        /// <param name="buttons">the buttons to enable/disable</param>
        protected void setWizardButtons(WizardButtons buttons)
        {
            WizardDialog wizard = getWizard();
            // Calls from a page that is not active are ignored, so they cannot change the buttons
            // of the page being shown.
            if (wizard.getActivePage() == this)
            {
                wizard.setWizardButtons(buttons);
            }
        }

        protected void hidingDone()
        {
            // Cleared before notifying, so hidePendingUpdate sees this page as done.
            hidePending = false;
            getWizard().hidePendingUpdate();
        }

        /// <summary>
        /// go to next page
        /// </summary>
        protected void goNext()
        {
            // Like the other helpers, this needs the page hosted in a WizardDialog.
            getWizard().goNext();
        }
    }

}
