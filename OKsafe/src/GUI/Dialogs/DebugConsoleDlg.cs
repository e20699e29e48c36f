/*
 * Keeps one debug console window that shows Debug output. The first Show creates the window and
 * registers a trace listener that passes output to Log. Later calls reuse the same instance. A
 * close by the user only hides the window, so the listener still has a live target.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace cz.ralnoria.telvator.safe.GUI.Dialogs
{
    /// <summary>
    /// Dilaog pro debug. Ukazuje informace z GUI a LOG.
    /// </summary>
    public class DebugConsoleDlg : Form
    {
        /// <summary>
        /// The shared instance is set once and never cleared, so the listener in the constructor is
        /// registered only once.
        /// </summary>
        private static DebugConsoleDlg dlg;

        /// <summary>
        /// Zobrazi dialog. Pokud je uz zobrazen, tak ho presune do popredi.
        /// </summary>
        /// <param name="owner"></param>
        public static void Show (Form owner)
        {
            if (dlg == null) 
                dlg = new DebugConsoleDlg();
            dlg.Show();
            // Focus goes back to the owner after the console appears.
            owner.Focus();
        }

        private DebugConsoleDlg()
        {
            InitializeComponent();

            System.Diagnostics.Debug.Listeners.Add(new DebugConsoleTraceListener(this));

        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            edLog.Clear();
        }

        /// <summary>
        /// Can be called from any thread. Off the UI thread, the append is queued with BeginInvoke
        /// and the lock covers only the queuing; on the UI thread, the text is appended directly.
        /// Each call scrolls to the end.
        /// </summary>
        public void Log(string msg)
        {
            lock (this)
            {
                if (this.InvokeRequired)
                    this.BeginInvoke(new MethodInvoker(
                                         delegate 
                                         { 
                                         edLog.Text += msg;
                                         edLog.SelectionStart = edLog.Text.Length;
                                         edLog.ScrollToCaret ();
                                         }
                                         ));
                else
                {
                    edLog.Text += msg;
                    edLog.SelectionStart = edLog.Text.Length;
                    edLog.ScrollToCaret();
                }
            }
        }

        private void DebugConsoleDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close from Application.Exit goes through. Any other close hides the window
            // and cancels, so dlg stays usable.
            if (e.CloseReason != CloseReason.ApplicationExitCall)
            {
                this.Hide();
                e.Cancel = true;
            }
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox edLog;
        private System.Windows.Forms.Button btnClear;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.edLog = new System.Windows.Forms.TextBox();
            this.btnClear = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // edLog
            // 
            this.edLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.edLog.Location = new System.Drawing.Point(9, 10);
            this.edLog.Margin = new System.Windows.Forms.Padding(2);
            this.edLog.Multiline = true;
            this.edLog.Name = "edLog";
            this.edLog.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.edLog.Size = new System.Drawing.Size(408, 228);
            this.edLog.TabIndex = 0;
            this.edLog.WordWrap = false;
            // 
            // btnClear
            // 
            this.btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClear.Location = new System.Drawing.Point(360, 242);
            this.btnClear.Margin = new System.Windows.Forms.Padding(2);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(56, 27);
            this.btnClear.TabIndex = 1;
            this.btnClear.Text = "Clear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // DebugConsoleDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(425, 279);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.edLog);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "DebugConsoleDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "DebugConsoleDlg";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DebugConsoleDlg_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
