/*
 * Shows progress while one volume is converted into another and lets the user cancel it. On load
 * it starts the conversion from the source volume, then a one-second timer polls the convertor and
 * moves the progress bar until the convertor reports it is no longer working. A three-step state
 * (started, stopping, stopped), guarded by stateLock, decides whether the form may close:
 * FormClosing refuses every close until the state is STOPPED. The dialog result is OK when the
 * conversion ends without an error and Cancel otherwise.
 */
using System;
using System.Windows.Forms;

using cz.ralnoria.telvator.disk.core;
using cz.ralnoria.telvator.disk.Properties;

namespace cz.ralnoria.telvator.disk.gui.dialogs
{
    public partial class ConvertProgressDialog : Form
    {
        enum State { STARTED, STOPPING, STOPPED }

        private Volume _src;
        private Volume _dst;
        private bool _canceled;
        private Object stateLock = new object();
        private Convertor _convertor;
        /// <summary>
        /// Starts as STARTED on load and only moves forward, to STOPPING on cancel and to STOPPED
        /// when the conversion ends or fails.
        /// </summary>
        private State state;

        public ConvertProgressDialog(Volume src, Volume dst)
        {
            InitializeComponent();

            _src = src;
            _dst = dst;
        }

        private void ConvertProgressDialog_Load(object sender, EventArgs e)
        {
            // Both volumes are locked in the finally below, so they end up locked whether the
            // conversion started or failed.
            state = State.STARTED;
            
            try
            {
                try
                {
                    _convertor = _src.startConversion(_dst);
                    timer.Start();
                }
                catch (OKdiskException ex)
                {
                    Error.show(ex);
                    // Setting STOPPED first lets the FormClosing handler allow this Close.
                    state = State.STOPPED;
                    Close();
                }
            }
            finally
            {
                _src.lockVolume();
                _dst.lockVolume();
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Queries the driver only while the last status said working, so a finished status
                // stays fixed.
                _convertor.update();
            }
            catch (OKdiskException ex)
            {
                Error.show(ex);
                timer.Stop();
                state = State.STOPPED;
                Close();
                return;
            }

            if (_convertor.inProgress)
            {
                progressBar.Value = _convertor.percent;
            }
            else
            {
                /* stop the timer and close the dialog */
                timer.Stop();
                // STOPPED must be set before DialogResult, which closes a modal dialog at once on
                // Mono, and before Close, or FormClosing would cancel the close.
                lock (stateLock)
                {
                    state = State.STOPPED;
                }
                if (_convertor.error != null)
                {
                    // After the user cancelled, the error is not shown and only the Cancel result
                    // is set.
                    if (!_canceled)
                    {
                        Error.show(Resources.errConversion, _convertor.error);
                    }
                    DialogResult = DialogResult.Cancel;
                }
                else
                {
                    DialogResult = DialogResult.OK;
                }
                Close();
            }
        }

        private void ConvertProgressDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            lock (stateLock)
            {
                /* do not close if not stopped yet! */
                if (state != State.STOPPED)
                {
                    e.Cancel = true;
                }
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            lock (stateLock)
            {
                /* if we're in the process of stopping wait a little bit */
                if (state == State.STOPPING)
                {
                    return;
                }

                /* if we're already stopped then just close the dialog */
                if (state == State.STOPPED)
                {
                    // Close raises FormClosing, which takes stateLock again; C# locks are
                    // re-entrant on the same thread, so this does not deadlock.
                    Close();
                    return;
                }

                state = State.STOPPING;
            }

            // Marks the cancel so the tick handler suppresses the conversion error message.
            _canceled = true;
            
            try
            {
                _convertor.cancel();
                // The dialog stays open until a later tick sees the conversion no longer working.
                label1.Text = Resources.stoppingConversion;
                cancelButton.Enabled = false;
            }
            catch (OKdiskException ex)
            {
                Error.show(ex);
                timer.Stop();
                state = State.STOPPED;
                Close();
            }
        }
    }
}
