namespace cz.ralnoria.telvator.disk.gui
{
	partial class MainWindow
	{
		/// <summary>
		/// Designer variables
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.NotifyIcon notifyIcon;
		private System.Windows.Forms.ContextMenuStrip notifyIconMenu;
		private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.MenuStrip mainMenu;
		private System.Windows.Forms.ListView diskListView;
		private System.Windows.Forms.ImageList diskImageList;
		private System.Windows.Forms.ContextMenuStrip diskMenu;
		private System.Windows.Forms.ToolStripMenuItem mountMenuItem;
		private System.Windows.Forms.ToolStripMenuItem removeMainMenuItem;
		private System.Windows.Forms.ToolStripMenuItem propertiesMainMenuItem;
		private System.Windows.Forms.ToolStrip toolStrip;
		private System.Windows.Forms.ToolStripButton createButton;
		private System.Windows.Forms.ToolStripButton openButton;
		private System.Windows.Forms.ToolStripButton removeButton;
		private System.Windows.Forms.ToolStripButton mountButton;
		private System.Windows.Forms.ToolStripButton unmountButton;
		private System.Windows.Forms.ToolStripButton unmountAllButton;
		private System.Windows.Forms.ToolStripButton propertiesButton;
		private System.Windows.Forms.ToolStripMenuItem mountMainMenuItem;
		private System.Windows.Forms.ToolStripMenuItem unmountMainMenuItem;
		private System.Windows.Forms.ContextMenuStrip mountMenu;
		private System.Windows.Forms.ContextMenuStrip unmountMenu;
		private System.Windows.Forms.ToolStripMenuItem mountDiskMenuItem;
		private System.Windows.Forms.ToolStripMenuItem unmountDiskMenuItem;
		private System.Windows.Forms.ToolStripMenuItem propertiesDiskMenuItem;
		private System.Windows.Forms.ToolStripMenuItem unmountMenuItem;
		private System.Windows.Forms.ToolStripMenuItem unmountAllMenuItem;
		private System.Windows.Forms.ToolStripMenuItem unmountAllMainMenuItem;
		private System.Windows.Forms.ToolStripMenuItem convertDiskMenuItem;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem aboutMainMenuItem;
		cz.ralnoria.telvator.pkcs11.configuration.PkcsModuleSelector pkcsModules;
		
		cz.ralnoria.telvator.disk.core.VolumeManager _volMan;
		
		/// <summary>
		/// Is called before the application is run
		/// </summary>
		public bool OnBeforeRun() {
			// restore size, position and maximized state of the window
			if (cz.ralnoria.telvator.disk.Properties.Settings.Default.LastWindowState != null) {
				cz.ralnoria.telvator.disk.Properties.Settings.Default.LastWindowState.ApplyTo(this);
			}
			
			// go to OKdisk data directory
			try {
				System.IO.DirectoryInfo okDataDir = new System.IO.DirectoryInfo(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) +
				                                                                System.IO.Path.DirectorySeparatorChar + "TelvaTor Disk");
				if (!okDataDir.Exists) okDataDir.Create();
				System.Environment.CurrentDirectory = okDataDir.FullName;
			} catch {
				// ignore errors
			}
			
			// initialize driver
			try {
				cz.ralnoria.telvator.disk.core.Driver.initialize(new System.Version(System.Windows.Forms.Application.ProductVersion));
				
				// initialize volume manager
				_volMan = new cz.ralnoria.telvator.disk.core.VolumeManager(new cz.ralnoria.telvator.disk.core.VolumeManager.AutoUnmount(this.autoUnmount));
			}
			catch (OKdiskException e) {
				Error.show(e);
				return false;
			}
			
			// initialize PKCS#11 module
			pkcsModules = new cz.ralnoria.telvator.pkcs11.configuration.PkcsModuleSelector();
			pkcsModules.ApplicationId = cz.ralnoria.telvator.utils.TelvaTorPackApplication.Disk.Id;
			pkcsModules.DisplayError = new cz.ralnoria.telvator.pkcs11.configuration.PkcsSelectorDisplayErrorMessage(pkcsModules_DisplayError);
			pkcsModules.ModuleLoaded += new cz.ralnoria.telvator.pkcs11.configuration.PkcsSelectorModuleLoadedEventHandler(pkcsModules_ModuleLoaded);
			pkcsModules.InitAndLoadDefault();
			
			// check PKCS#11
			if (initfailstate || OKdisk.PkcsModule == null) return false;
			
			OKdisk.SlotMonitor = new cz.ralnoria.telvator.pkcs11.SlotEventMonitor(OKdisk.PkcsModule);
			if (!OKdisk.PkcsModule.CanWaitForSlotEventWithNoSlots && OKdisk.PkcsModule.GetSlotList().Length == 0) {
				Error.show(cz.ralnoria.telvator.disk.Properties.Resources.errNoReader);
			}
			else {
				OKdisk.SlotMonitor.Start();
			}
			
			return true;
		}
		
		void pkcsModules_DisplayError(string title, System.Exception error) {
			Error.show(error.Message);
			this.initfailstate = true;
		}
		
		void pkcsModules_ModuleLoaded(object sender, cz.ralnoria.telvator.pkcs11.Pkcs11Module module) {
			OKdisk.PkcsModule = module;
		}
		
		/// <summary>
		/// Is called after the application has run
		/// </summary>
		public void OnAfterRun() {
			cz.ralnoria.telvator.disk.core.Driver.finalize();
			OKdisk.PkcsModule.FinalizePkcsModule();
			// The tray icon goes now, so its finalizer does not touch the closed display.
			this.notifyIcon.Dispose();
		}
		
		/// <summary>
		/// Dispose the main form
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Initialize the components.
		/// </summary>
		void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainWindow));
			System.Windows.Forms.Panel panel;
			System.Windows.Forms.ColumnHeader letterColumn;
			System.Windows.Forms.ColumnHeader fileColumn;
			System.Windows.Forms.ColumnHeader sizeColumn;
			System.Windows.Forms.ColumnHeader algColumn;
			System.Windows.Forms.ColumnHeader mountedColumn;
			System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
			System.Windows.Forms.ToolStripMenuItem createMenuItem;
			System.Windows.Forms.ToolStripMenuItem openMenuItem;
			System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
			System.Windows.Forms.ToolStripMenuItem minimizeToolStripMenuItem;
			System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem1;
			System.Windows.Forms.ToolStripMenuItem diskToolStripMenuItem;
			System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
			this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
			this.notifyIconMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mountMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mountMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mountMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.unmountMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.unmountMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.unmountMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.unmountAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.diskListView = new System.Windows.Forms.ListView();
			this.diskImageList = new System.Windows.Forms.ImageList(this.components);
			this.removeMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.propertiesMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.unmountAllMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.propertiesDiskMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenu = new System.Windows.Forms.MenuStrip();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.aboutMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.diskMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mountDiskMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.unmountDiskMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.convertDiskMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.createButton = new System.Windows.Forms.ToolStripButton();
			this.openButton = new System.Windows.Forms.ToolStripButton();
			this.removeButton = new System.Windows.Forms.ToolStripButton();
			this.mountButton = new System.Windows.Forms.ToolStripButton();
			this.unmountButton = new System.Windows.Forms.ToolStripButton();
			this.unmountAllButton = new System.Windows.Forms.ToolStripButton();
			this.propertiesButton = new System.Windows.Forms.ToolStripButton();
			panel = new System.Windows.Forms.Panel();
			letterColumn = new System.Windows.Forms.ColumnHeader();
			fileColumn = new System.Windows.Forms.ColumnHeader();
			sizeColumn = new System.Windows.Forms.ColumnHeader();
			algColumn = new System.Windows.Forms.ColumnHeader();
			mountedColumn = new System.Windows.Forms.ColumnHeader();
			fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			createMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			openMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			minimizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			exitToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			diskToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.notifyIconMenu.SuspendLayout();
			panel.SuspendLayout();
			this.mainMenu.SuspendLayout();
			this.diskMenu.SuspendLayout();
			this.toolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// notifyIcon
			// 
			this.notifyIcon.ContextMenuStrip = this.notifyIconMenu;
			resources.ApplyResources(this.notifyIcon, "notifyIcon");
			this.notifyIcon.DoubleClick += new System.EventHandler(this.openMainWindow);
			// 
			// notifyIconMenu
			// 
			this.notifyIconMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.openToolStripMenuItem,
			this.mountMenuItem,
			this.unmountMenuItem,
			this.unmountAllMenuItem,
			this.toolStripSeparator1,
			this.exitToolStripMenuItem});
			this.notifyIconMenu.Name = "notifyIconMenu";
			resources.ApplyResources(this.notifyIconMenu, "notifyIconMenu");
			// 
			// openToolStripMenuItem
			// 
			this.openToolStripMenuItem.Name = "openToolStripMenuItem";
			resources.ApplyResources(this.openToolStripMenuItem, "openToolStripMenuItem");
			this.openToolStripMenuItem.Click += new System.EventHandler(this.openMainWindow);
			// 
			// mountMenuItem
			// 
			this.mountMenuItem.DropDown = this.mountMenu;
			resources.ApplyResources(this.mountMenuItem, "mountMenuItem");
			this.mountMenuItem.Name = "mountMenuItem";
			// 
			// mountMenu
			// 
			this.mountMenu.Name = "mountMenu";
			this.mountMenu.OwnerItem = this.mountMenuItem;
			resources.ApplyResources(this.mountMenu, "mountMenu");
			// 
			// mountMainMenuItem
			// 
			this.mountMainMenuItem.DropDown = this.mountMenu;
			resources.ApplyResources(this.mountMainMenuItem, "mountMainMenuItem");
			this.mountMainMenuItem.Name = "mountMainMenuItem";
			// 
			// unmountMenuItem
			// 
			this.unmountMenuItem.DropDown = this.unmountMenu;
			resources.ApplyResources(this.unmountMenuItem, "unmountMenuItem");
			this.unmountMenuItem.Name = "unmountMenuItem";
			// 
			// unmountMenu
			// 
			this.unmountMenu.Name = "unmountMenu";
			this.unmountMenu.OwnerItem = this.unmountMenuItem;
			resources.ApplyResources(this.unmountMenu, "unmountMenu");
			// 
			// unmountMainMenuItem
			// 
			this.unmountMainMenuItem.DropDown = this.unmountMenu;
			resources.ApplyResources(this.unmountMainMenuItem, "unmountMainMenuItem");
			this.unmountMainMenuItem.Name = "unmountMainMenuItem";
			// 
			// unmountAllMenuItem
			// 
			resources.ApplyResources(this.unmountAllMenuItem, "unmountAllMenuItem");
			this.unmountAllMenuItem.Name = "unmountAllMenuItem";
			this.unmountAllMenuItem.Click += new System.EventHandler(this.unmountAll);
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
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.closeMainWindow);
			// 
			// panel
			// 
			panel.Controls.Add(this.diskListView);
			resources.ApplyResources(panel, "panel");
			panel.Name = "panel";
			// 
			// diskListView
			// 
			this.diskListView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.diskListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			letterColumn,
			fileColumn,
			sizeColumn,
			algColumn,
			mountedColumn});
			resources.ApplyResources(this.diskListView, "diskListView");
			this.diskListView.FullRowSelect = true;
			this.diskListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.diskListView.MultiSelect = false;
			this.diskListView.Name = "diskListView";
			this.diskListView.ShowGroups = false;
			this.diskListView.SmallImageList = this.diskImageList;
			this.diskListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.diskListView.UseCompatibleStateImageBehavior = false;
			this.diskListView.View = System.Windows.Forms.View.Details;
			this.diskListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.showDiskMenu);
			this.diskListView.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.diskSelectionChanged);
			// 
			// letterColumn
			// 
			resources.ApplyResources(letterColumn, "letterColumn");
			// 
			// fileColumn
			// 
			resources.ApplyResources(fileColumn, "fileColumn");
			// 
			// sizeColumn
			// 
			resources.ApplyResources(sizeColumn, "sizeColumn");
			// 
			// algColumn
			// 
			resources.ApplyResources(algColumn, "algColumn");
			// 
			// mountedColumn
			// 
			resources.ApplyResources(mountedColumn, "mountedColumn");
			// 
			// diskImageList
			// 
			this.diskImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("diskImageList.ImageStream")));
			this.diskImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.diskImageList.Images.SetKeyName(0, "mounted.png");
			this.diskImageList.Images.SetKeyName(1, "unmounted.png");
			// 
			// fileToolStripMenuItem
			// 
			fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			createMenuItem,
			openMenuItem,
			this.removeMainMenuItem,
			toolStripSeparator3,
			minimizeToolStripMenuItem,
			exitToolStripMenuItem1});
			fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			resources.ApplyResources(fileToolStripMenuItem, "fileToolStripMenuItem");
			// 
			// createMenuItem
			// 
			createMenuItem.Name = "createMenuItem";
			resources.ApplyResources(createMenuItem, "createMenuItem");
			createMenuItem.Click += new System.EventHandler(this.create);
			// 
			// openMenuItem
			// 
			openMenuItem.Name = "openMenuItem";
			resources.ApplyResources(openMenuItem, "openMenuItem");
			openMenuItem.Click += new System.EventHandler(this.open);
			// 
			// removeMainMenuItem
			// 
			resources.ApplyResources(this.removeMainMenuItem, "removeMainMenuItem");
			this.removeMainMenuItem.Name = "removeMainMenuItem";
			// 
			// toolStripSeparator3
			// 
			toolStripSeparator3.Name = "toolStripSeparator3";
			resources.ApplyResources(toolStripSeparator3, "toolStripSeparator3");
			// 
			// minimizeToolStripMenuItem
			// 
			minimizeToolStripMenuItem.Name = "minimizeToolStripMenuItem";
			resources.ApplyResources(minimizeToolStripMenuItem, "minimizeToolStripMenuItem");
			minimizeToolStripMenuItem.Click += new System.EventHandler(this.minimizeMainWindow);
			// 
			// exitToolStripMenuItem1
			// 
			exitToolStripMenuItem1.Name = "exitToolStripMenuItem1";
			resources.ApplyResources(exitToolStripMenuItem1, "exitToolStripMenuItem1");
			exitToolStripMenuItem1.Click += new System.EventHandler(this.closeMainWindow);
			// 
			// diskToolStripMenuItem
			// 
			diskToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mountMainMenuItem,
			this.unmountMainMenuItem,
			this.propertiesMainMenuItem,
			this.unmountAllMainMenuItem});
			diskToolStripMenuItem.Name = "diskToolStripMenuItem";
			resources.ApplyResources(diskToolStripMenuItem, "diskToolStripMenuItem");
			// 
			// propertiesMainMenuItem
			// 
			resources.ApplyResources(this.propertiesMainMenuItem, "propertiesMainMenuItem");
			this.propertiesMainMenuItem.Name = "propertiesMainMenuItem";
			// 
			// unmountAllMainMenuItem
			// 
			resources.ApplyResources(this.unmountAllMainMenuItem, "unmountAllMainMenuItem");
			this.unmountAllMainMenuItem.Name = "unmountAllMainMenuItem";
			this.unmountAllMainMenuItem.Click += new System.EventHandler(this.unmountAll);
			// 
			// toolStripSeparator2
			// 
			toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(toolStripSeparator2, "toolStripSeparator2");
			// 
			// propertiesDiskMenuItem
			// 
			this.propertiesDiskMenuItem.Name = "propertiesDiskMenuItem";
			resources.ApplyResources(this.propertiesDiskMenuItem, "propertiesDiskMenuItem");
			this.propertiesDiskMenuItem.Click += new System.EventHandler(this.properties);
			// 
			// mainMenu
			// 
			this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			fileToolStripMenuItem,
			diskToolStripMenuItem,
			this.helpToolStripMenuItem});
			resources.ApplyResources(this.mainMenu, "mainMenu");
			this.mainMenu.Name = "mainMenu";
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.aboutMainMenuItem});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
			//
			// aboutMainMenuItem
			//
			this.aboutMainMenuItem.Name = "aboutMainMenuItem";
			resources.ApplyResources(this.aboutMainMenuItem, "aboutMainMenuItem");
			this.aboutMainMenuItem.Click += new System.EventHandler(this.aboutMainMenuItem_Click);
			// 
			// diskMenu
			// 
			this.diskMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mountDiskMenuItem,
			this.unmountDiskMenuItem,
			this.propertiesDiskMenuItem,
			this.convertDiskMenuItem});
			this.diskMenu.Name = "diskMenu";
			resources.ApplyResources(this.diskMenu, "diskMenu");
			// 
			// mountDiskMenuItem
			// 
			this.mountDiskMenuItem.Name = "mountDiskMenuItem";
			resources.ApplyResources(this.mountDiskMenuItem, "mountDiskMenuItem");
			this.mountDiskMenuItem.Click += new System.EventHandler(this.mount);
			// 
			// unmountDiskMenuItem
			// 
			this.unmountDiskMenuItem.Name = "unmountDiskMenuItem";
			resources.ApplyResources(this.unmountDiskMenuItem, "unmountDiskMenuItem");
			this.unmountDiskMenuItem.Click += new System.EventHandler(this.unmount);
			// 
			// convertDiskMenuItem
			// 
			resources.ApplyResources(this.convertDiskMenuItem, "convertDiskMenuItem");
			this.convertDiskMenuItem.Name = "convertDiskMenuItem";
			this.convertDiskMenuItem.Click += new System.EventHandler(this.convert);
			// 
			// toolStrip
			// 
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.createButton,
			this.openButton,
			this.removeButton,
			toolStripSeparator2,
			this.mountButton,
			this.unmountButton,
			this.unmountAllButton,
			this.propertiesButton});
			resources.ApplyResources(this.toolStrip, "toolStrip");
			this.toolStrip.Name = "toolStrip";
			// 
			// createButton
			// 
			this.createButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.createButton.Image = global::cz.ralnoria.telvator.disk.Properties.Resources.create;
			resources.ApplyResources(this.createButton, "createButton");
			this.createButton.Name = "createButton";
			this.createButton.Click += new System.EventHandler(this.create);
			// 
			// openButton
			// 
			this.openButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.openButton.Image = global::cz.ralnoria.telvator.disk.Properties.Resources.open;
			resources.ApplyResources(this.openButton, "openButton");
			this.openButton.Name = "openButton";
			this.openButton.Click += new System.EventHandler(this.open);
			// 
			// removeButton
			// 
			this.removeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.removeButton, "removeButton");
			this.removeButton.Image = global::cz.ralnoria.telvator.disk.Properties.Resources.remove;
			this.removeButton.Name = "removeButton";
			this.removeButton.Click += new System.EventHandler(this.remove);
			// 
			// mountButton
			// 
			this.mountButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.mountButton, "mountButton");
			this.mountButton.Image = global::cz.ralnoria.telvator.disk.Properties.Resources.mount;
			this.mountButton.Name = "mountButton";
			this.mountButton.Click += new System.EventHandler(this.mount);
			// 
			// unmountButton
			// 
			this.unmountButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.unmountButton, "unmountButton");
			this.unmountButton.Image = global::cz.ralnoria.telvator.disk.Properties.Resources.unmount;
			this.unmountButton.Name = "unmountButton";
			this.unmountButton.Click += new System.EventHandler(this.unmount);
			// 
			// unmountAllButton
			// 
			this.unmountAllButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.unmountAllButton, "unmountAllButton");
			this.unmountAllButton.Image = global::cz.ralnoria.telvator.disk.Properties.Resources.unmountall;
			this.unmountAllButton.Name = "unmountAllButton";
			this.unmountAllButton.Click += new System.EventHandler(this.unmountAll);
			// 
			// propertiesButton
			// 
			this.propertiesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.propertiesButton, "propertiesButton");
			this.propertiesButton.Image = global::cz.ralnoria.telvator.disk.Properties.Resources.properties;
			this.propertiesButton.Name = "propertiesButton";
			this.propertiesButton.Click += new System.EventHandler(this.properties);
			// 
			// MainWindow
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(panel);
			this.Controls.Add(this.toolStrip);
			this.Controls.Add(this.mainMenu);
			this.MainMenuStrip = this.mainMenu;
			this.Name = "MainWindow";
			this.Load += new System.EventHandler(this.MainWindow_Load);
			this.Shown += new System.EventHandler(this.MainWindow_Shown);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.confirmExit);
			this.Resize += new System.EventHandler(this.hideMainWindow);
			this.notifyIconMenu.ResumeLayout(false);
			panel.ResumeLayout(false);
			this.mainMenu.ResumeLayout(false);
			this.mainMenu.PerformLayout();
			this.diskMenu.ResumeLayout(false);
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
