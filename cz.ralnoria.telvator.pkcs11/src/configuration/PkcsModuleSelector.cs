using System;
using System.Collections.Generic;

namespace cz.ralnoria.telvator.pkcs11.configuration
{
	public delegate void PkcsSelectorDisplayErrorMessage (string title, Exception error);
	public delegate void PkcsSelectorModuleLoadedEventHandler (PkcsModuleSelector sender, Pkcs11Module module);
	public delegate void PkcsSelectorModuleUnloadEventHandler (PkcsModuleSelector sender);

	/// <summary>
	/// Loads the PKCS#11 module configured for a program, and switches, reloads and unloads it.
	/// The events are raised on the calling thread, ModuleLoaded before the load call returns.
	/// </summary>
	public class PkcsModuleSelector
	{
		private Pkcs11ModulesConfig config;
		private Pkcs11Module module;
		private string moduleId;
		private readonly List<PkcsModulesMenuItem> menus = new List<PkcsModulesMenuItem> ();

		/// <summary>
		/// The program's TelvaTorPackApplication.Id, which picks its default module.
		/// </summary>
		public string ApplicationId { get; set; }

		/// <summary>
		/// Shows a module that could not be loaded.
		/// </summary>
		public PkcsSelectorDisplayErrorMessage DisplayError;

		public event PkcsSelectorModuleLoadedEventHandler ModuleLoaded;
		/// <summary>
		/// Raised while the module is still initialized.
		/// </summary>
		public event PkcsSelectorModuleUnloadEventHandler BeforeUnloadModule;
		/// <summary>
		/// Raised once the module is finalized, so threads waiting in it are ending.
		/// </summary>
		public event PkcsSelectorModuleUnloadEventHandler AfterUnloadModule;

		/// <summary>
		/// Fills the menu item with the configured modules; choosing one switches to it.
		/// </summary>
		public void AddUI (PkcsModulesMenuItem menu)
		{
			menus.Add (menu);
			if (config == null)
				config = Pkcs11ModulesConfig.Load ();
			UpdateMenus ();
		}

		public void InitAndLoadDefault ()
		{
			UpdateListOfModules ();
			string id = config.GetDefaultModuleId (ApplicationId);
			if (id == null)
				ShowError (new Exception (Properties.Resources.errNoDefaultModule));
			else
				Load (id);
		}

		public void ReloadCurrentModule ()
		{
			string id = moduleId;
			UnloadCurrentModule ();
			if (id != null)
				Load (id);
		}

		/// <summary>
		/// Finalizes the module between BeforeUnloadModule and AfterUnloadModule. The library stays
		/// mapped, as a slot monitor may still be leaving it.
		/// </summary>
		public void UnloadCurrentModule ()
		{
			if (module == null)
				return;
			if (BeforeUnloadModule != null)
				BeforeUnloadModule (this);
			module.FinalizePkcsModule ();
			module = null;
			moduleId = null;
			if (AfterUnloadModule != null)
				AfterUnloadModule (this);
			UpdateMenus ();
		}

		/// <summary>
		/// Reads the configuration again, e.g. after the settings changed it.
		/// </summary>
		public void UpdateListOfModules ()
		{
			config = Pkcs11ModulesConfig.Load ();
			UpdateMenus ();
		}

		internal void SwitchTo (string id)
		{
			if (id == moduleId)
				return;
			UnloadCurrentModule ();
			Load (id);
		}

		private void Load (string id)
		{
			try {
				Pkcs11Driver driver = Pkcs11Drivers.Get (config.GetDriver (id));
				if (driver == null)
					throw new Exception (String.Format (Properties.Resources.errUnknownDriver, config.GetModuleName (id), config.GetDriver (id)));
				module = driver.CreateModule (config.GetDriverParams (id));
			} catch (Exception ex) {
				ShowError (ex);
				return;
			}
			moduleId = id;
			UpdateMenus ();
			if (ModuleLoaded != null)
				ModuleLoaded (this, module);
		}

		private void ShowError (Exception error)
		{
			if (DisplayError != null)
				DisplayError (Properties.Resources.titleModuleLoadError, error);
		}

		private void UpdateMenus ()
		{
			if (config != null)
				foreach (PkcsModulesMenuItem menu in menus)
					menu.Fill (this, config, moduleId);
		}
	}
}
