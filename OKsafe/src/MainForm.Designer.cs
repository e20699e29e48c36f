using System;
using System.Windows.Forms;
using cz.ralnoria.telvator.safe.GUI;
using cz.ralnoria.telvator.safe.GUI.Helpers;

namespace cz.ralnoria.telvator.safe {
    partial class MainForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ToolStripMenuItem souborToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ukončitToolStripMenuItem;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private SplitContainer container;
        private ToolStripComboBox cbFind;
        private ToolStripButton toolStripButton1;
        private ToolStripLabel toolStripLabel1;
        private ContextMenuStrip contextMenuTree;
        private ToolStripButton saveToolStripButton;
        private ToolStripButton helpToolStripButton;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem toolsToolStripMenuItem;
        private ToolStripMenuItem optionsToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolStripLabel btnSearch;
        private ToolStripMenuItem databaseToolStripMenuItem;
        private TreeDataProviders treeDataProviders;
        private ToolStripTextBox cmbSearch;
        private ToolStripMenuItem addApplicationToolStripMenuItem;
        private ToolStripMenuItem addWepPageToolStripMenuItem;
        private ToolStripMenuItem addNoteToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem deleteRecordToolStripMenuItem;
        private ToolStripMenuItem servicesToolStripMenuItem;
        private ToolStripMenuItem hotKeyToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripMenuItem webPagesToolStripMenuItem;
        private ToolStripMenuItem backupToolStripMenuItem;
        private ToolStripMenuItem restoreToolStripMenuItem;
        private ToolStripMenuItem convertToolStripMenuItem;
        private NotifyIcon notifyIcon;
        private ContextMenuStrip contextMenuNotifyIcon;
        private ToolStripMenuItem exitToolStripMenuItem1;
        private ControlApplication controlApplication1;
        private ToolStripButton btnAddApplication;
        private ToolStripButton btnAddWebPage;
        private ToolStripButton btnAddNote;
        private ToolStripButton btnRemoveRecord;
        private ToolStripMenuItem addApplicationToolStripMenuItem1;
        private ToolStripMenuItem addWepPageToolStripMenuItem1;
        private ToolStripMenuItem addNoteToolStripMenuItem1;
        private ToolStripMenuItem deleteRecordToolStripMenuItem1;
        private ToolStripMenuItem backupToolStripMenuItem1;
        private ToolStripMenuItem restoreToolStripMenuItem1;
        private ToolStripMenuItem convertToolStripMenuItem1;
        private ToolStripSeparator toolStripSeparator;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStrip toolbar;
        private ImageList imageListToolbar;
        private ToolStripMenuItem mnDebugWindow;

        #region II. Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.container = new System.Windows.Forms.SplitContainer();
            this.contextMenuTree = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addApplicationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addWepPageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addNoteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteRecordToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.backupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.restoreToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.convertToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnDebugWindow = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbar = new System.Windows.Forms.ToolStrip();
            this.saveToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.cmbSearch = new System.Windows.Forms.ToolStripTextBox();
            this.btnSearch = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.btnAddApplication = new System.Windows.Forms.ToolStripButton();
            this.btnAddWebPage = new System.Windows.Forms.ToolStripButton();
            this.btnAddNote = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.btnRemoveRecord = new System.Windows.Forms.ToolStripButton();
            this.helpToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.databaseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addApplicationToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.addWepPageToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.addNoteToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteRecordToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.backupToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.restoreToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.convertToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.cbFind = new System.Windows.Forms.ToolStripComboBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.souborToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ukončitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.servicesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hotKeyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.webPagesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuNotifyIcon = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.exitToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.imageListToolbar = new System.Windows.Forms.ImageList(this.components);
            this.treeDataProviders = new cz.ralnoria.telvator.safe.GUI.Helpers.TreeDataProviders();
            this.controlApplication1 = new cz.ralnoria.telvator.safe.GUI.ControlApplication();
            toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripSeparator toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripSeparator toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripSeparator toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripSeparator toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripSeparator toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripSeparator toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripSeparator toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.container.Panel1.SuspendLayout();
            this.container.Panel2.SuspendLayout();
            this.container.SuspendLayout();
            this.contextMenuTree.SuspendLayout();
            this.toolbar.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.contextMenuNotifyIcon.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(toolStripSeparator2, "toolStripSeparator2");
            // 
            // container
            // 
            resources.ApplyResources(this.container, "container");
            this.container.Name = "container";
            // 
            // container.Panel1
            // 
            this.container.Panel1.Controls.Add(this.treeDataProviders);
            resources.ApplyResources(this.container.Panel1, "container.Panel1");
            // 
            // container.Panel2
            // 
            this.container.Panel2.Controls.Add(this.controlApplication1);
            resources.ApplyResources(this.container.Panel2, "container.Panel2");
            this.container.TabStop = false;
            // 
            // contextMenuTree
            // 
            this.contextMenuTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addApplicationToolStripMenuItem,
            this.addWepPageToolStripMenuItem,
            this.addNoteToolStripMenuItem,
            toolStripSeparator2,
            this.deleteRecordToolStripMenuItem,
            toolStripSeparator3,
            this.backupToolStripMenuItem,
            this.restoreToolStripMenuItem,
            toolStripSeparator4,
            this.convertToolStripMenuItem});
            this.contextMenuTree.Name = "contextMenuTree";
            this.contextMenuTree.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            resources.ApplyResources(this.contextMenuTree, "contextMenuTree");
            this.contextMenuTree.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuTree_Opening);
            // 
            // addApplicationToolStripMenuItem
            // 
            this.addApplicationToolStripMenuItem.Name = "addApplicationToolStripMenuItem";
            resources.ApplyResources(this.addApplicationToolStripMenuItem, "addApplicationToolStripMenuItem");
            this.addApplicationToolStripMenuItem.Click += new System.EventHandler(this.addApplicationToolStripMenuItem_Click);
            // 
            // addWepPageToolStripMenuItem
            // 
            this.addWepPageToolStripMenuItem.Name = "addWepPageToolStripMenuItem";
            resources.ApplyResources(this.addWepPageToolStripMenuItem, "addWepPageToolStripMenuItem");
            this.addWepPageToolStripMenuItem.Click += new System.EventHandler(this.addWebPageToolStripMenuItem_Click);
            // 
            // addNoteToolStripMenuItem
            // 
            this.addNoteToolStripMenuItem.Name = "addNoteToolStripMenuItem";
            resources.ApplyResources(this.addNoteToolStripMenuItem, "addNoteToolStripMenuItem");
            this.addNoteToolStripMenuItem.Click += new System.EventHandler(this.addNoteToolStripMenuItem_Click);
            // 
            // deleteRecordToolStripMenuItem
            // 
            this.deleteRecordToolStripMenuItem.Name = "deleteRecordToolStripMenuItem";
            resources.ApplyResources(this.deleteRecordToolStripMenuItem, "deleteRecordToolStripMenuItem");
            this.deleteRecordToolStripMenuItem.Click += new System.EventHandler(this.deleteRecordToolStripMenuItem_Click);
            // 
            // backupToolStripMenuItem
            // 
            this.backupToolStripMenuItem.Name = "backupToolStripMenuItem";
            resources.ApplyResources(this.backupToolStripMenuItem, "backupToolStripMenuItem");
            this.backupToolStripMenuItem.Click += new System.EventHandler(this.backupToolStripMenuItem_Click);
            // 
            // restoreToolStripMenuItem
            // 
            this.restoreToolStripMenuItem.Name = "restoreToolStripMenuItem";
            resources.ApplyResources(this.restoreToolStripMenuItem, "restoreToolStripMenuItem");
            this.restoreToolStripMenuItem.Click += new System.EventHandler(this.restoreToolStripMenuItem_Click);
            // 
            // convertToolStripMenuItem
            // 
            this.convertToolStripMenuItem.Name = "convertToolStripMenuItem";
            resources.ApplyResources(this.convertToolStripMenuItem, "convertToolStripMenuItem");
            this.convertToolStripMenuItem.Click += new System.EventHandler(this.convertToolStripMenuItem_Click);
            // 
            // mnDebugWindow
            // 
            this.mnDebugWindow.Name = "mnDebugWindow";
            resources.ApplyResources(this.mnDebugWindow, "mnDebugWindow");
            this.mnDebugWindow.Click += new System.EventHandler(this.showDebugWindowToolStripMenuItem_Click);
            // 
            // toolbar
            // 
            this.toolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripButton,
            toolStripSeparator7,
            this.cmbSearch,
            this.btnSearch,
            this.toolStripSeparator8,
            this.btnAddApplication,
            this.btnAddWebPage,
            this.btnAddNote,
            this.toolStripSeparator5,
            this.btnRemoveRecord,
            toolStripSeparator6,
            this.helpToolStripButton});
            resources.ApplyResources(this.toolbar, "toolbar");
            this.toolbar.Name = "toolbar";
            // 
            // saveToolStripButton
            // 
            this.saveToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.saveToolStripButton, "saveToolStripButton");
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Click += new System.EventHandler(this.saveToolStripButton_Click);
            // 
            // cmbSearch
            // 
            this.cmbSearch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.cmbSearch, "cmbSearch");
            this.cmbSearch.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.cmbSearch.Name = "cmbSearch";
            this.cmbSearch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbSearch_KeyPress);
            this.cmbSearch.TextChanged += new System.EventHandler(this.cmbSearch_TextChanged);
            // 
            // btnSearch
            // 
            resources.ApplyResources(this.btnSearch, "btnSearch");
            this.btnSearch.IsLink = true;
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            // 
            // btnAddApplication
            // 
            this.btnAddApplication.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnAddApplication, "btnAddApplication");
            this.btnAddApplication.Name = "btnAddApplication";
            this.btnAddApplication.Click += new System.EventHandler(this.addApplicationToolStripMenuItem_Click);
            // 
            // btnAddWebPage
            // 
            this.btnAddWebPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnAddWebPage, "btnAddWebPage");
            this.btnAddWebPage.Name = "btnAddWebPage";
            this.btnAddWebPage.Click += new System.EventHandler(this.addWebPageToolStripMenuItem_Click);
            // 
            // btnAddNote
            // 
            this.btnAddNote.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnAddNote, "btnAddNote");
            this.btnAddNote.Name = "btnAddNote";
            this.btnAddNote.Click += new System.EventHandler(this.addNoteToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // btnRemoveRecord
            // 
            this.btnRemoveRecord.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnRemoveRecord, "btnRemoveRecord");
            this.btnRemoveRecord.Name = "btnRemoveRecord";
            this.btnRemoveRecord.Click += new System.EventHandler(this.deleteRecordToolStripMenuItem_Click);
            // 
            // helpToolStripButton
            // 
            this.helpToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.helpToolStripButton, "helpToolStripButton");
            this.helpToolStripButton.Name = "helpToolStripButton";
            // 
            // databaseToolStripMenuItem
            // 
            this.databaseToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addApplicationToolStripMenuItem1,
            this.addWepPageToolStripMenuItem1,
            this.addNoteToolStripMenuItem1,
            toolStripSeparator9,
            this.deleteRecordToolStripMenuItem1,
            toolStripSeparator10,
            this.backupToolStripMenuItem1,
            this.restoreToolStripMenuItem1,
            toolStripSeparator11,
            this.convertToolStripMenuItem1});
            this.databaseToolStripMenuItem.Name = "databaseToolStripMenuItem";
            resources.ApplyResources(this.databaseToolStripMenuItem, "databaseToolStripMenuItem");
            this.databaseToolStripMenuItem.DropDownOpening += new System.EventHandler(this.databaseToolStripMenuItem_DropDownOpening);
            // 
            // addApplicationToolStripMenuItem1
            // 
            this.addApplicationToolStripMenuItem1.Name = "addApplicationToolStripMenuItem1";
            resources.ApplyResources(this.addApplicationToolStripMenuItem1, "addApplicationToolStripMenuItem1");
            this.addApplicationToolStripMenuItem1.Click += new System.EventHandler(this.addApplicationToolStripMenuItem_Click);
            // 
            // addWepPageToolStripMenuItem1
            // 
            this.addWepPageToolStripMenuItem1.Name = "addWepPageToolStripMenuItem1";
            resources.ApplyResources(this.addWepPageToolStripMenuItem1, "addWepPageToolStripMenuItem1");
            this.addWepPageToolStripMenuItem1.Click += new System.EventHandler(this.addWebPageToolStripMenuItem_Click);
            // 
            // addNoteToolStripMenuItem1
            // 
            this.addNoteToolStripMenuItem1.Name = "addNoteToolStripMenuItem1";
            resources.ApplyResources(this.addNoteToolStripMenuItem1, "addNoteToolStripMenuItem1");
            this.addNoteToolStripMenuItem1.Click += new System.EventHandler(this.addNoteToolStripMenuItem_Click);
            // 
            // deleteRecordToolStripMenuItem1
            // 
            this.deleteRecordToolStripMenuItem1.Name = "deleteRecordToolStripMenuItem1";
            resources.ApplyResources(this.deleteRecordToolStripMenuItem1, "deleteRecordToolStripMenuItem1");
            this.deleteRecordToolStripMenuItem1.Click += new System.EventHandler(this.deleteRecordToolStripMenuItem_Click);
            // 
            // backupToolStripMenuItem1
            // 
            this.backupToolStripMenuItem1.Name = "backupToolStripMenuItem1";
            resources.ApplyResources(this.backupToolStripMenuItem1, "backupToolStripMenuItem1");
            this.backupToolStripMenuItem1.Click += new System.EventHandler(this.backupToolStripMenuItem_Click);
            // 
            // restoreToolStripMenuItem1
            // 
            this.restoreToolStripMenuItem1.Name = "restoreToolStripMenuItem1";
            resources.ApplyResources(this.restoreToolStripMenuItem1, "restoreToolStripMenuItem1");
            this.restoreToolStripMenuItem1.Click += new System.EventHandler(this.restoreToolStripMenuItem_Click);
            // 
            // convertToolStripMenuItem1
            // 
            this.convertToolStripMenuItem1.Name = "convertToolStripMenuItem1";
            resources.ApplyResources(this.convertToolStripMenuItem1, "convertToolStripMenuItem1");
            this.convertToolStripMenuItem1.Click += new System.EventHandler(this.convertToolStripMenuItem_Click);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.Name = "toolStripButton1";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            // 
            // cbFind
            // 
            this.cbFind.Name = "cbFind";
            resources.ApplyResources(this.cbFind, "cbFind");
            // 
            // statusStrip1
            // 
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.statusStrip1.TextDirection = System.Windows.Forms.ToolStripTextDirection.Vertical90;
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            resources.ApplyResources(this.toolStripProgressBar1, "toolStripProgressBar1");
            this.toolStripProgressBar1.TextDirection = System.Windows.Forms.ToolStripTextDirection.Vertical90;
            // 
            // souborToolStripMenuItem
            // 
            this.souborToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ukončitToolStripMenuItem});
            this.souborToolStripMenuItem.Name = "souborToolStripMenuItem";
            resources.ApplyResources(this.souborToolStripMenuItem, "souborToolStripMenuItem");
            // 
            // ukončitToolStripMenuItem
            // 
            this.ukončitToolStripMenuItem.Name = "ukončitToolStripMenuItem";
            resources.ApplyResources(this.ukončitToolStripMenuItem, "ukončitToolStripMenuItem");
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.databaseToolStripMenuItem,
            this.servicesToolStripMenuItem,
            this.helpToolStripMenuItem});
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Name = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.toolStripSeparator,
            this.saveToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            // 
            // openToolStripMenuItem
            // 
            resources.ApplyResources(this.openToolStripMenuItem, "openToolStripMenuItem");
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // toolStripSeparator
            // 
            this.toolStripSeparator.Name = "toolStripSeparator";
            resources.ApplyResources(this.toolStripSeparator, "toolStripSeparator");
            // 
            // saveToolStripMenuItem
            // 
            resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.optionsToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            resources.ApplyResources(this.toolsToolStripMenuItem, "toolsToolStripMenuItem");
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            resources.ApplyResources(this.optionsToolStripMenuItem, "optionsToolStripMenuItem");
            this.optionsToolStripMenuItem.Click += new System.EventHandler(this.optionsToolStripMenuItem_Click);
            // 
            // servicesToolStripMenuItem
            // 
            this.servicesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.hotKeyToolStripMenuItem,
            this.webPagesToolStripMenuItem,
            this.mnDebugWindow});
            this.servicesToolStripMenuItem.Name = "servicesToolStripMenuItem";
            resources.ApplyResources(this.servicesToolStripMenuItem, "servicesToolStripMenuItem");
            // 
            // hotKeyToolStripMenuItem
            // 
            this.hotKeyToolStripMenuItem.Checked = true;
            this.hotKeyToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.hotKeyToolStripMenuItem.Name = "hotKeyToolStripMenuItem";
            resources.ApplyResources(this.hotKeyToolStripMenuItem, "hotKeyToolStripMenuItem");
            this.hotKeyToolStripMenuItem.Click += new System.EventHandler(this.hotKeyToolStripMenuItem_Click);
            // 
            // webPagesToolStripMenuItem
            // 
            this.webPagesToolStripMenuItem.Checked = true;
            this.webPagesToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.webPagesToolStripMenuItem.Name = "webPagesToolStripMenuItem";
            resources.ApplyResources(this.webPagesToolStripMenuItem, "webPagesToolStripMenuItem");
            this.webPagesToolStripMenuItem.Click += new System.EventHandler(this.webPagesToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // notifyIcon
            // 
            this.notifyIcon.ContextMenuStrip = this.contextMenuNotifyIcon;
            resources.ApplyResources(this.notifyIcon, "notifyIcon");
            this.notifyIcon.MouseDown += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseDown);
            // 
            // contextMenuNotifyIcon
            // 
            this.contextMenuNotifyIcon.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem1});
            this.contextMenuNotifyIcon.Name = "contextMenuNotifyIcon";
            resources.ApplyResources(this.contextMenuNotifyIcon, "contextMenuNotifyIcon");
            // 
            // exitToolStripMenuItem1
            // 
            this.exitToolStripMenuItem1.Name = "exitToolStripMenuItem1";
            resources.ApplyResources(this.exitToolStripMenuItem1, "exitToolStripMenuItem1");
            this.exitToolStripMenuItem1.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // imageListToolbar
            // 
            this.imageListToolbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListToolbar.ImageStream")));
            this.imageListToolbar.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListToolbar.Images.SetKeyName(0, "zaznam_aplikace_pridat_16.png");
            this.imageListToolbar.Images.SetKeyName(1, "zaznam_www_pridat_16.png");
            this.imageListToolbar.Images.SetKeyName(2, "zaznam_poznamka_pridat_16.png");
            this.imageListToolbar.Images.SetKeyName(3, "zaznam_smazat_16.png");
            // 
            // treeDataProviders
            // 
            this.treeDataProviders.ContextMenuStripTree = this.contextMenuTree;
            resources.ApplyResources(this.treeDataProviders, "treeDataProviders");
            this.treeDataProviders.Name = "treeDataProviders";
            this.treeDataProviders.ProviderMode = cz.ralnoria.telvator.safe.GUI.Helpers.TreeDataProvidersMode.ONE_AUTHORIZED_DATAPROVIDER;
            this.treeDataProviders.SelectedProvider = null;
            this.treeDataProviders.ProviderForcedRemoved += new cz.ralnoria.telvator.safe.GUI.Helpers.TokenStatusHandler(this.DataProvider_TokenRemoved);
            this.treeDataProviders.TokenSelected += new cz.ralnoria.telvator.safe.GUI.Helpers.TokenSelectedHandler(this.treeDataProviders_TokenSelected);
            this.treeDataProviders.ProviderLoginRequired += new System.EventHandler(this.treeDataProviders_ProviderLoginRequired);
            this.treeDataProviders.RecordSelected += new cz.ralnoria.telvator.safe.GUI.Helpers.RecordSelectedHandler(this.treeDataProviders_RecordSelected);
            // 
            // controlApplication1
            // 
            resources.ApplyResources(this.controlApplication1, "controlApplication1");
            this.controlApplication1.Name = "controlApplication1";
            // 
            // toolStripSeparator3
            // 
            toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStripSeparator4
            // 
            toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(toolStripSeparator4, "toolStripSeparator4");
            // 
            // toolStripSeparator7
            // 
            toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(toolStripSeparator7, "toolStripSeparator7");
            // 
            // toolStripSeparator6
            // 
            toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(toolStripSeparator6, "toolStripSeparator6");
            // 
            // toolStripSeparator9
            // 
            toolStripSeparator9.Name = "toolStripSeparator9";
            resources.ApplyResources(toolStripSeparator9, "toolStripSeparator9");
            // 
            // toolStripSeparator10
            // 
            toolStripSeparator10.Name = "toolStripSeparator10";
            resources.ApplyResources(toolStripSeparator10, "toolStripSeparator10");
            // 
            // toolStripSeparator11
            // 
            toolStripSeparator11.Name = "toolStripSeparator11";
            resources.ApplyResources(toolStripSeparator11, "toolStripSeparator11");
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.container);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolbar);
            this.Controls.Add(this.menuStrip1);
            this.Name = "MainForm";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.SizeChanged += new System.EventHandler(this.MainForm_SizeChanged);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.container.Panel1.ResumeLayout(false);
            this.container.Panel2.ResumeLayout(false);
            this.container.ResumeLayout(false);
            this.contextMenuTree.ResumeLayout(false);
            this.toolbar.ResumeLayout(false);
            this.toolbar.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.contextMenuNotifyIcon.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
