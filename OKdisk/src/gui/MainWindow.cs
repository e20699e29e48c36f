using System;
using System.ComponentModel;
using System.Windows.Forms;
using cz.ralnoria.telvator.utils;
using cz.ralnoria.telvator.utils.gui;
using cz.ralnoria.telvator.disk.core;
using cz.ralnoria.telvator.disk.gui.dialogs;

namespace cz.ralnoria.telvator.disk.gui
{
	/// <summary>
	/// Main window
	/// </summary>
	public partial class MainWindow : Form, IFormWithOnRun
	{
		/// <summary>
		/// Message which is broadcasted when "Open OKdisk" instance is run
		/// </summary>
		private static readonly uint WM_OPEN_OKDISK;
		
		static MainWindow()
		{
			// register WM_OPEN_OKDISK message
			try {
				WM_OPEN_OKDISK = WinApi.registerWindowMessage("WM_OPEN_OKDISK");
			}
			catch (Win32Exception) {
				// Zero marks a failed registration. openPreviousInstance then skips the broadcast.
				WM_OPEN_OKDISK = 0;
			}
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		public MainWindow()
		{
			InitializeComponent();
			base.Icon = cz.ralnoria.telvator.disk.Properties.Resources.mainicon;
			this.notifyIcon.Icon = cz.ralnoria.telvator.disk.Properties.Resources.mainicon;
		}
		
		/// <summary>
		/// This is set by pkcsModules_DisplayError during module loading. OnBeforeRun then stops
		/// start-up.
		/// </summary>
		bool initfailstate = false;
		
		/// <summary>
		/// Auto unmount method
		/// </summary>
		/// <param name="v">volume</param>
		/// <param name="askFirst">if true, ask the user first</param>
		void autoUnmount(Volume v, bool askFirst)
		{
			// execute the method in main thread
			Invoke(new VolumeManager.AutoUnmount(this.autoUnmountImpl), new object[]{v, askFirst});
		}
		
		/// <summary>
		/// Implementation of autoUnmount method
		/// </summary>
		/// <param name="v">volume</param>
		/// <param name="askFirst">if true, ask the user first</param>
		void autoUnmountImpl(Volume v, bool askFirst)
		{
			// bring the main window to the foreground
			this.showMainWindow();
			
			// ask first
			if (askFirst && !Error.ask(Properties.Resources.autoUnmount, v.drive)) return;
			
			// unmount the volume
			this.unmountVolume(v);
		}
		
		/// <summary>
		/// Shows the main window, brings into the foreground, and restores the window state.
		/// The normal state is used because an hidden window is always minimized.
		/// </summary>
		void showMainWindow()
		{
			this.Show();
			this.Activate();
			this.WindowState = FormWindowState.Normal;
		}
		
		/// <summary>
		/// Open the main window
		/// </summary>
		void openMainWindow(object sender, EventArgs e)
		{
			this.showMainWindow();
		}
		
		/// <summary>
		/// Hide the main window
		/// </summary>
		void hideMainWindow(object sender, EventArgs e)
		{
			// Minimizing hides the window, leaving only the tray icon.
			if (WindowState == FormWindowState.Minimized) {
				this.Hide();
			}
		}
		
		/// <summary>
		/// Closing the window
		/// </summary>
		void confirmExit(object sender, FormClosingEventArgs e)
		{
			// Any close other than Application.Exit or a Windows shutdown is turned into a
			// minimize, and hideMainWindow then hides the window to the tray. The close button
			// therefore never exits, and only the exit menu items reach the unmount prompt below.
			if (e.CloseReason != CloseReason.ApplicationExitCall &&
			    e.CloseReason != CloseReason.WindowsShutDown) {
				this.WindowState = FormWindowState.Minimized;
				e.Cancel = true;
				return;
			}
			
			// save window geometry, position and maximized state
			Properties.Settings.Default.LastWindowState = new WindowStateInfo(this);
			// Window geometry is saved before the unmount question, so it is kept even if the exit
			// is cancelled afterwards.
			Properties.Settings.Default.Save();
			
			// no volume is mounted -> exit is ok
			if (!isMounted()) return;
			
			// is mounted -> we should unmount
			if (!Error.ask(Properties.Resources.unmountOnExit)) {
				e.Cancel = true;
				return;
			}
			
			// unmount
			unmountAllVolumes();
			// If a volume is still mounted, for example because the user declined to force an
			// unmount, the exit is cancelled so no disk is left mounted after the process ends.
			if (isMounted()) e.Cancel = true;
		}
		
		/// <summary>
		/// Close the main window and the applications
		/// </summary>
		void closeMainWindow(object sender, EventArgs e)
		{
			Application.Exit();
		}
		
		/// <summary>
		/// Minimize the main window
		/// </summary>
		void minimizeMainWindow(object sender, EventArgs e)
		{
			WindowState = FormWindowState.Minimized;
		}
		
		/// <summary>
		/// Disk list selection changed
		/// </summary>
		void diskSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			updateButtons();
		}
		
		/// <summary>
		/// Load the window
		/// </summary>
		void MainWindow_Load(object sender, EventArgs e)
		{
			updateList();
		}
		
		/// <summary>
		/// Show context menu
		/// </summary>
		void showDiskMenu(object sender, MouseEventArgs e)
		{
			// only right button
			if (e.Button != MouseButtons.Right) return;
			// The list allows only single selection, so with no selection no menu is shown.
			if (diskListView.SelectedItems.Count != 1) return;
			Volume v = (Volume) (diskListView.SelectedItems[0].Tag);
			
			// update buttons
			bool mounted = v.mounted;
			mountDiskMenuItem.Tag = v;
			// A volume in error can be neither mounted nor converted.
			mountDiskMenuItem.Visible = !v.error && !mounted;
			unmountDiskMenuItem.Tag = v;
			unmountDiskMenuItem.Visible = mounted;
			propertiesDiskMenuItem.Tag = v;
			if (v.convertible) {
				convertDiskMenuItem.Visible = true;
				convertDiskMenuItem.Enabled = !v.error && !mounted;
				convertDiskMenuItem.Tag = v;
			}
			else {
				convertDiskMenuItem.Visible = false;
			}
			
			// show the menu
			diskMenu.Show(diskListView, e.Location);
		}
		
		/// <summary>
		/// Show about dialog
		/// </summary>
		void aboutMainMenuItem_Click(object sender, EventArgs e)
		{
			AboutDlg adlg = new AboutDlg(System.Reflection.Assembly.GetExecutingAssembly());
			adlg.LargeApplicationIcon = Properties.Resources.mainicon.ToBitmap();
			adlg.ShowDialog(this);
		}
		
		/// <summary>
		/// Unmount all volumes
		/// </summary>
		void unmountAll(object sender, EventArgs e)
		{
			unmountAllVolumes();
		}
		
		void open(object sender, EventArgs e)
		{
			OpenDialog opendlg = new OpenDialog(_volMan);
			opendlg.ShowDialog(this);
			updateList();
		}
		
		/// <summary>
		/// Create a volume
		/// </summary>
		void create(object sender, EventArgs e)
		{
			CreateWizard wizard = new CreateWizard(_volMan);
			if (wizard.run(this)) {
				mountVolume(wizard.volume, Properties.Resources.unlockInfoCreated);
			}
			updateList();
		}
		
		/// <summary>
		/// Convert a volume
		/// </summary>
		void convert(object sender, EventArgs e)
		{
			// Tag is set by updateList, updateButtons or showDiskMenu. Every item wired to this
			// handler must carry a Volume there.
			Volume v = (Volume)((ToolStripItem)sender).Tag;
			
			ConvertWizard wizard = new ConvertWizard(_volMan, v);
			if (wizard.run(this)) {
				mountVolume(wizard.newVolume, Properties.Resources.unlockInfoConverted);
			}
			updateList();
		}
		
		/// <summary>
		/// Mount a volume
		/// </summary>
		void mount(object sender, EventArgs e)
		{
			Volume v = (Volume)((ToolStripItem)sender).Tag;
			mountVolume(v, Properties.Resources.unlockInfoMount);
		}
		
		/// <summary>
		/// Unmount a volume
		/// </summary>
		void unmount(object sender, EventArgs e)
		{
			Volume v = (Volume)((ToolStripItem)sender).Tag;
			unmountVolume(v);
		}
		
		/// <summary>
		/// Show properties of a volume
		/// </summary>
		void properties(object sender, EventArgs e)
		{
			Volume v = (Volume)((ToolStripItem)sender).Tag;
			// A volume in error is reloaded before its properties are shown. If the reload fails,
			// the dialog is not opened.
			if (v.error) {
				try {
					v.reload();
				}
				catch (OKdiskException ex) {
					MessageBox.Show(ex.Message);
					return;
				}
				updateList();
			}
			
			PropertiesDialog pd = new PropertiesDialog(_volMan, v);
			pd.ShowDialog(this);
			updateList();
		}
		
		/// <summary>
		/// Remove a volume
		/// </summary>
		void remove(object sender, EventArgs e)
		{
			Volume v = (Volume)((ToolStripItem)sender).Tag;
			
			string message = String.Format(Properties.Resources.confirmRemove, v.drive, v.fileName);
			if (!Error.ask(message)) return;
			try {
				_volMan.removeVolume(v);
			}
			catch (OKdiskException ex) {
				MessageBox.Show(ex.Message);
			}
			updateList();
		}
		
		/// <summary>
		/// Update disk list
		/// </summary>
		void updateList()
		{
			// All list items and dynamic menu entries are recreated on every call, each carrying
			// its Volume in Tag for the shared click handlers.
			diskListView.Items.Clear();
			mountMenu.Items.Clear();
			unmountMenu.Items.Clear();
			
			propertiesMainMenuItem.DropDownItems.Clear();
			removeMainMenuItem.DropDownItems.Clear();
			
			foreach (Volume v in _volMan) {
				ListViewItem disk = new ListViewItem();
				disk.Tag = v;
				ToolStripButton item;
				
				disk.Text = v.drive + ":";
				disk.SubItems.Add(v.fileName);
				// Volumes in error get only the drive and file columns, no icon and no mount or
				// unmount entry. They still get a properties entry and a remove entry below.
				if (v.error) {
					disk.ForeColor = System.Drawing.Color.Red;
				}
				else {
					// The size is in bytes and uses integer division, so 1610612736 bytes shows as
					// "1536 MB" and anything under 1 MB shows as "0 MB".
					disk.SubItems.Add((v.size / 1048576) + " MB");
					disk.SubItems.Add(v.algorithm.name);
					if (v.mounted) {
						disk.SubItems.Add(Properties.Resources.yes);
						disk.ImageIndex = 0;
						item = new ToolStripButton(disk.Text);
						item.Click += new EventHandler(unmount);
						item.Tag = v;
						unmountMenu.Items.Add(item);
					}
					else {
						disk.SubItems.Add(Properties.Resources.no);
						disk.ImageIndex = 1;
						item = new ToolStripButton(disk.Text);
						item.Click += new EventHandler(mount);
						item.Tag = v;
						mountMenu.Items.Add(item);
					}
				}
				
				diskListView.Items.Add(disk);
				
				// properties
				item = new ToolStripButton(disk.Text);
				item.Click += new EventHandler(properties);
				item.Tag = v;
				propertiesMainMenuItem.DropDownItems.Add(item);
				
				// remove
				if (v.error || !v.mounted) {
					item = new ToolStripButton(disk.Text);
					item.Click += new EventHandler(remove);
					item.Tag = v;
					removeMainMenuItem.DropDownItems.Add(item);
				}
			}
			
			// update menus
			mountMenuItem.Enabled = (mountMenu.Items.Count > 0);
			mountMainMenuItem.Enabled = (mountMenu.Items.Count > 0);
			unmountMenuItem.Enabled = (unmountMenu.Items.Count > 0);
			unmountMainMenuItem.Enabled = (unmountMenu.Items.Count > 0);
			propertiesMainMenuItem.Enabled = (propertiesMainMenuItem.DropDownItems.Count > 0);
			removeMainMenuItem.Enabled = (removeMainMenuItem.DropDownItems.Count > 0);
			unmountAllButton.Enabled = (unmountMenu.Items.Count > 0);
			unmountAllMainMenuItem.Enabled = (unmountMenu.Items.Count > 0);
			unmountAllMenuItem.Enabled = (unmountMenu.Items.Count > 0);
			
			updateButtons();
		}
		
		/// <summary>
		/// Update toolbar buttons
		/// </summary>
		void updateButtons()
		{
			// Buttons are disabled first so that an empty selection leaves all of them off.
			// unmountAllButton does not depend on the selection and is set in updateList.
			removeButton.Enabled = false;
			mountButton.Enabled = false;
			unmountButton.Enabled = false;
			propertiesButton.Enabled = false;
			
			if (diskListView.SelectedItems.Count != 1) return;
			Volume v = (Volume)(diskListView.SelectedItems[0].Tag);
			
			bool mounted = v.mounted;
			removeButton.Tag = v;
			removeButton.Enabled = v.error || !mounted;
			mountButton.Tag = v;
			mountButton.Enabled = !v.error && !mounted;
			unmountButton.Tag = v;
			unmountButton.Enabled = mounted;
			propertiesButton.Tag = v;
			propertiesButton.Enabled = true;
		}
		
		/// <summary>
		/// Returns true, if at least one volume is mounted now
		/// </summary>
		bool isMounted()
		{
			foreach (Volume v in _volMan) {
				if (v.mounted) return true;
			}
			return false;
		}
		
		/// <summary>
		/// Mount a volume
		/// </summary>
		void mountVolume(Volume v, string info)
		{
			UnlockDialog ud = new UnlockDialog(v, info);
			if (ud.ShowDialog(this) != DialogResult.OK) return;
			try {
				try {
					v.mount(ud.readOnly);
					_volMan.volumeMounted(v, ud.usedSlot);
				}
				catch (OKdiskException e) {
					Error.show(e);
				}
			}
			finally {
				// lockVolume runs whether mount succeeded or threw. It is reached only after the
				// unlock dialog returned OK; a cancelled dialog returns before the try.
				v.lockVolume();
			}
			updateList();
		}
		
		/// <summary>
		/// Unmount a volume
		/// </summary>
		void unmountVolume(Volume v)
		{
			try {
				// unmount(false) returning false means a plain unmount was not possible. A forced
				// unmount is tried only after the user agrees, and declining leaves the volume
				// mounted.
				if (!v.unmount(false)) {
					if (Error.ask(Properties.Resources.forceUnmount, v.drive)) {
						v.unmount(true);	// force
					}
				}
			}
			catch (OKdiskException e) {
				Error.show(e);
			}
			updateList();
		}
		
		/// <summary>
		/// Unmount all mounted volumes
		/// </summary>
		void unmountAllVolumes()
		{
			// Each unmountVolume call rebuilds the list, and one volume failing or being declined
			// does not stop the loop over the rest.
			foreach (Volume v in _volMan.mountedVolumes()) {
				unmountVolume(v);
			}
		}
		
		protected override void WndProc(ref Message m)
		{
			// "Open OKdisk" instance sends WM_OPEN_OKDISK message
			if (WM_OPEN_OKDISK != 0 && m.Msg == WM_OPEN_OKDISK) {
				// show the window
				this.showMainWindow();
			}
			
			base.WndProc(ref m);
		}
		
		/// <summary>
		/// Send WM_OPEN_OKDISK to the already running instance
		/// </summary>
		public static void openPreviousInstance()
		{
			try {
				// Sent by a second instance so the running one shows its window instead of both
				// running.
				if (WM_OPEN_OKDISK != 0)
					WinApi.broadcastMessage(WM_OPEN_OKDISK);
			}
			catch (Win32Exception) {
				// A failed broadcast is reported as a multiple-instances error.
				Error.show(Properties.Resources.errMoreInstances);
			}
		}

		void MainWindow_Shown(object sender, EventArgs e)
		{
			// A window restored in the minimized state at start-up goes straight to the tray.
			if (WindowState == FormWindowState.Minimized)
			{
				this.Hide();
			}
		}
	}
}
