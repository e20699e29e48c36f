/*
 * Final page of the shredding wizard, showing the outcome with only the Finish button. SetProblems
 * fills the failure list and switches between two layouts. When there are problems, the "had
 * problems" text sits at its designer position above the visible list. When there are none, the
 * completion text is moved to a fixed position and the list is hidden. Double-clicking a failed
 * entry shows its error message, with its path as the caption.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using cz.ralnoria.telvator.@file.operations;
using cz.ralnoria.telvator.utils.gui;

namespace cz.ralnoria.telvator.file
{
    public partial class ShredFinalSummaryPage : WizardPageWithBanner
    {
        Point originalLblSummaryLoc;

        public ShredFinalSummaryPage()
        {
            InitializeComponent();
            // Saved after InitializeComponent so the resource-applied position can be restored
            // when SetProblems is called again with problems.
            originalLblSummaryLoc = lblSummary.Location;
        }

        public void SetProblems(ShredOperationProblem[] problems)
        {
            lstFailed.BeginUpdate();
            lstFailed.Items.Clear();
            // The previous contents are replaced each time. The array must not be null, because
            // AddRange rejects null. Entries are displayed through the list box's default text
            // conversion.
            lstFailed.Items.AddRange(problems);
            lstFailed.EndUpdate();

            if (lstFailed.Items.Count > 0)
            {
                lblSummary.Text = Properties.Resources.msgShredHadProblems;
                lstFailed.Visible = true;
                lblSummary.Location = originalLblSummaryLoc;
            }
            else
            {
                lblSummary.Text = Properties.Resources.msgShreddingCompleted;
                lstFailed.Visible = false;
                // Used only in the no-problems layout. The saved location brings the label back if
                // a later call has problems.
                lblSummary.Location = new System.Drawing.Point(190, 205);
            }
        }

        private void ShredFinalSummaryPage_setActive(object sender, CancelEventArgs e)
        {
            base.setWizardButtons(WizardButtons.Finish);
        }

        private void lstFailed_DoubleClick(object sender, EventArgs e)
        {
            ShredOperationProblem info = null;
            // The item under the mouse cursor is used, not the selected index. Clicking empty
            // space gives NoMatches, and nothing is shown.
            int index = lstFailed.IndexFromPoint(lstFailed.PointToClient(System.Windows.Forms.Cursor.Position));
            if (index != ListBox.NoMatches)
            {
                info = lstFailed.Items[index] as ShredOperationProblem;
            }

            if (info != null)
            {
                MessageBox.Show(this, info.Error.Message, info.Path,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
