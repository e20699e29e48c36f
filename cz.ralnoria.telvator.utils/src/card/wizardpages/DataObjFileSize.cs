using System;
using cz.ralnoria.telvator.utils.gui;
using System.Windows.Forms;
using cz.ralnoria.telvator.utils.card.wizardpages;
using cz.ralnoria.telvator.utils.Properties;

namespace cz.ralnoria.telvator.utils.card.wizardpages
{
    /// <summary>
    /// Prvek wizardu slouajc k zadn velikosti datovho objektu
    /// </summary>
    public class DataObjFileSize : UserControl
    {
        /// <summary>
        /// maxim velikost datovho objektu, kter lze zadat
        /// </summary>
        public int MaxSize;
        /// <summary>
        /// minimln velikost datovho objektu
        /// </summary>
        public int MinSize;
        /// <summary>
        /// Velikost dat peven k obnoven pevyovala dostupnou kapacitu dat.
        /// </summary>
        private bool DataTooLarge;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblMinSize;
        private System.Windows.Forms.NumericUpDown nFileSize;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblMaxSize;
        private System.Windows.Forms.ProgressBar reservedSizeBar;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public DataObjFileSize()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Zobraz chybu pi pekroen velikosti komponenty DP
        /// </summary>
        /// <param name="owner">vlastnk okna s chybou</param>
        /// <param name="freePublic">dostupn veejn pamt</param>
        /// <param name="freePrivate">dostupn soukrom pamt</param>
        /// <param name="fileSize">velikost zklon DP</param>
        public static void ShowFileTooLargeError(IWin32Window owner, long freePublic, long freePrivate, long fileSize)
        {
            // Both free amounts are passed, not only the one the size was checked against, so the
            // message can show public and private memory side by side.
            TelvaTorApplication.ShowError(owner, string.Format(Resources.exDataFileTooLarge,
                freePublic, freePrivate, fileSize));
        }

        /// <summary>
        /// Na zklad zadanho rozmezelevho a pavho bodu inicializuje komponentu
        /// </summary>
        /// <param name="dataSize">minimln velikost</param>
        /// <param name="freeSpace">mon velikost, -1 vyprjd mon velikost bez omezen</param>
        /// <returns>true pokud lze nastavit velikost vztanou DP</returns>
        public bool Init(int dataSize, int freeSpace)
        {
            // -1 for freeSpace means no upper limit. Otherwise, Init returning false means even
            // the minimum does not fit, and the control is then locked.
            MaxSize = freeSpace;
            MinSize = dataSize;
            DataTooLarge = false;
            if (freeSpace == -1)
            {
                lblMinSize.Visible =
                    lblMaxSize.Visible =
                    reservedSizeBar.Visible = false;

                // Maximum is set before Minimum and Value, so Value always lands inside the new
                // range. NumericUpDown throws if Value is set outside Minimum..Maximum.
                nFileSize.Maximum = int.MaxValue;
                nFileSize.Minimum = MinSize;
                nFileSize.Value = MinSize;
                nFileSize.Enabled = true;
                return true;
            }
            // velikost DP je vt ne voln msto
            if (MaxSize < MinSize)
            {
                // The range is pinned to the data size and the control is disabled. DataTooLarge
                // then makes ReadValidSize fail even though the shown value is in range.
                DataTooLarge = true;
                lblMinSize.Visible =
                    lblMaxSize.Visible =
                    reservedSizeBar.Visible = false;
                nFileSize.Maximum = MinSize;
                nFileSize.Minimum = MinSize;
                nFileSize.Value = MinSize;
                nFileSize.Enabled = false;
                return false;
            }
            lblMinSize.Visible =
                lblMaxSize.Visible =
                reservedSizeBar.Visible = true;
            // The bar and the up-down share the range MinSize..MaxSize. For example, 300 bytes of
            // data with 1000 free gives both the range 300..1000, starting at 300.
            reservedSizeBar.Maximum = MaxSize;
            reservedSizeBar.Minimum = MinSize;
            reservedSizeBar.Value = MinSize;
            nFileSize.Maximum = MaxSize;
            nFileSize.Minimum = MinSize;
            nFileSize.Value = MinSize;
            lblMaxSize.Text = MaxSize.ToString() + Resources.strBytes;
            lblMinSize.Text = MinSize.ToString() + Resources.strBytes;
            nFileSize.Enabled = true;
            return true;
        }

        private void nFileSize_ValueChanged(object sender, EventArgs e)
        {
            // ProgressBar.Value throws outside Minimum..Maximum, so the bar is only moved for
            // in-range values. Visible also reads false while a parent is hidden, and then the bar
            // is left as it is.
            if (reservedSizeBar.Visible &&
                nFileSize.Value >= reservedSizeBar.Minimum &&
                nFileSize.Value <= reservedSizeBar.Maximum)
            {
                reservedSizeBar.Value = (int)nFileSize.Value;
            }
        }

        /// <summary>
        /// Pe zadan velikost
        /// </summary>
        /// <param name="size"></param>
        /// <returns>true pokud byla velikost platn, false jinak</returns>
        public bool ReadValidSize(out int size)
        {
            // On failure, size is set to -1, so callers must check the return value before using
            // size.
            if (nFileSize.Value >= nFileSize.Minimum &&
                nFileSize.Value <= nFileSize.Maximum &&
                !DataTooLarge)
            {
                size = (int)nFileSize.Value;
                return true;
            }
            size = -1;
            return false;
        }

        /// <summary>
        /// Nastav vybranou velikost
        /// </summary>
        /// <param name="size">velikost mon vybrat. Pokud je vt ne velikost zadan v Init nebo Init nen volna, nic se nestane.</param>
        public void SetSize(int size)
        {
            // Sizes outside the current up-down range are ignored, so a stored size larger than
            // the free space does not change the selection.
            if (size <= nFileSize.Maximum && size >= nFileSize.Minimum)
            {
                nFileSize.Value = size;
                if (size >= reservedSizeBar.Minimum && size <= reservedSizeBar.Maximum)
                    reservedSizeBar.Value = size;
            }
        }

        /// <summary>
        /// Uklid komponenty
        /// </summary>
        /// <param name="disposing"></param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataObjFileSize));
            this.lblMinSize = new System.Windows.Forms.Label();
            this.nFileSize = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.lblMaxSize = new System.Windows.Forms.Label();
            this.reservedSizeBar = new System.Windows.Forms.ProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.nFileSize)).BeginInit();
            this.SuspendLayout();
            // 
            // lblMinSize
            // 
            resources.ApplyResources(this.lblMinSize, "lblMinSize");
            this.lblMinSize.Name = "lblMinSize";
            // 
            // nFileSize
            // 
            resources.ApplyResources(this.nFileSize, "nFileSize");
            this.nFileSize.Increment = new decimal(new int[] { 100, 0, 0, 0 });
            this.nFileSize.Name = "nFileSize";
            this.nFileSize.ValueChanged += new System.EventHandler(this.nFileSize_ValueChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lblMaxSize
            // 
            resources.ApplyResources(this.lblMaxSize, "lblMaxSize");
            this.lblMaxSize.Name = "lblMaxSize";
            // 
            // reservedSizeBar
            // 
            resources.ApplyResources(this.reservedSizeBar, "reservedSizeBar");
            this.reservedSizeBar.Name = "reservedSizeBar";
            // 
            // DataObjFileSize
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblMinSize);
            this.Controls.Add(this.nFileSize);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblMaxSize);
            this.Controls.Add(this.reservedSizeBar);
            this.Name = "DataObjFileSize";
            ((System.ComponentModel.ISupportInitialize)(this.nFileSize)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    } /* class DataObjFileSize */
} /* namespace */
