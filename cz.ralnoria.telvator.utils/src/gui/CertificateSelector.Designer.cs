namespace cz.ralnoria.telvator.utils.gui
{
    partial class CertificateSelector
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.Label lblAvailable;
        private System.Windows.Forms.ComboBox cbStores;
        private CertListView lvAvailable;
        private System.Windows.Forms.Label lblSelected;
        private CertListView lvSelected;
        private System.Windows.Forms.ContextMenuStrip ctxMenu;
        private System.Windows.Forms.ToolStripMenuItem menuAdd;
        private System.Windows.Forms.ToolStripMenuItem menuRemove;
        private System.Windows.Forms.ToolStripMenuItem menuDetails;
        private System.Windows.Forms.OpenFileDialog openCerDialog;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CertificateSelector));
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.lvAvailable = new cz.ralnoria.telvator.utils.gui.CertListView();
            this.cbStores = new System.Windows.Forms.ComboBox();
            this.lblAvailable = new System.Windows.Forms.Label();
            this.lvSelected = new cz.ralnoria.telvator.utils.gui.CertListView();
            this.lblSelected = new System.Windows.Forms.Label();
            this.ctxMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDetails = new System.Windows.Forms.ToolStripMenuItem();
            this.openCerDialog = new System.Windows.Forms.OpenFileDialog();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.ctxMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.lvAvailable);
            this.splitContainer.Panel1.Controls.Add(this.cbStores);
            this.splitContainer.Panel1.Controls.Add(this.lblAvailable);
            this.splitContainer.Panel1.SizeChanged += new System.EventHandler(this.splitContainer_PanelSizeChanged);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.lvSelected);
            this.splitContainer.Panel2.Controls.Add(this.lblSelected);
            this.splitContainer.Panel2.SizeChanged += new System.EventHandler(this.splitContainer_PanelSizeChanged);
            this.splitContainer.Panel2.LocationChanged += new System.EventHandler(this.splitContainer_PanelSizeChanged);
            // 
            // lvAvailable
            // 
            resources.ApplyResources(this.lvAvailable, "lvAvailable");
            this.lvAvailable.Name = "lvAvailable";
            // 
            // cbStores
            // 
            resources.ApplyResources(this.cbStores, "cbStores");
            this.cbStores.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStores.FormattingEnabled = true;
            this.cbStores.Name = "cbStores";
            this.cbStores.SelectedIndexChanged += new System.EventHandler(this.cbStores_SelectedIndexChanged);
            this.cbStores.SelectionChangeCommitted += new System.EventHandler(this.cbStores_SelectionChangeCommitted);
            // 
            // lblAvailable
            // 
            resources.ApplyResources(this.lblAvailable, "lblAvailable");
            this.lblAvailable.Name = "lblAvailable";
            // 
            // lvSelected
            // 
            resources.ApplyResources(this.lvSelected, "lvSelected");
            this.lvSelected.Name = "lvSelected";
            // 
            // lblSelected
            // 
            resources.ApplyResources(this.lblSelected, "lblSelected");
            this.lblSelected.Name = "lblSelected";
            // 
            // ctxMenu
            // 
            this.ctxMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuAdd,
            this.menuRemove,
            this.menuDetails});
            this.ctxMenu.Name = "ctxMenu";
            // 
            // menuAdd
            // 
            this.menuAdd.Name = "menuAdd";
            this.menuAdd.Click += new System.EventHandler(this.menuAdd_Click);
            // 
            // menuRemove
            // 
            this.menuRemove.Name = "menuRemove";
            this.menuRemove.Click += new System.EventHandler(this.menuRemove_Click);
            // 
            // menuDetails
            // 
            this.menuDetails.Name = "menuDetails";
            this.menuDetails.Click += new System.EventHandler(this.menuDetails_Click);
            // 
            // openCerDialog
            // 
            this.openCerDialog.Multiselect = true;
            // 
            // CertificateSelector
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Name = "CertificateSelector";
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.ctxMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
