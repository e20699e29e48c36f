using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using cz.ralnoria.telvator.utils;
using cz.ralnoria.telvator.utils.configuration;

namespace cz.ralnoria.telvator.pkcs11.configuration
{
	/// <summary>
	/// The PKCS#11 modules the suite's programs may load, and each program's default one. They are
	/// kept in pkcs11modules.conf beside the suite's other configuration files, the user's own file
	/// first, else the one of all users. Without a file there is one module, on the OK driver,
	/// the default of OKdisk, the Manager and OKsafe.
	/// </summary>
	public class Pkcs11ModulesConfig
	{
		const string FileName = "pkcs11modules.conf";
		const string DefaultModuleId = "ok";

		private class Module
		{
			public string Name;
			public string Driver;
			public readonly Dictionary<string, string> Params = new Dictionary<string, string> ();
		}

		private readonly List<string> ids = new List<string> ();
		private readonly Dictionary<string, Module> modules = new Dictionary<string, Module> ();
		private readonly Dictionary<string, string> defaults = new Dictionary<string, string> ();
		private bool changed;

		private Pkcs11ModulesConfig ()
		{
		}

		public static Pkcs11ModulesConfig Load ()
		{
			Pkcs11ModulesConfig config = new Pkcs11ModulesConfig ();
			ConfigFile file = ConfigFile.Read (FileName, ConfigFileLocation.CurrentUserOrAllUsers);
			if (file["modules"] == null) {
				config.Add (DefaultModuleId, Pkcs11Drivers.OK, Pkcs11Drivers.OK);
				foreach (TelvaTorPackApplication app in new[] { TelvaTorPackApplication.Disk, TelvaTorPackApplication.Manager, TelvaTorPackApplication.Safe })
					config.defaults[app.Id] = DefaultModuleId;
				return config;
			}
			foreach (string id in file["modules"].Split (new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)) {
				Module m = config.Add (id, file["module." + id + ".name"], file["module." + id + ".driver"]);
				Pkcs11Driver driver = Pkcs11Drivers.Get (m.Driver);
				if (driver != null && driver.ParamsType != null)
					foreach (FieldInfo f in ParamFields (driver.ParamsType))
						m.Params[f.Name] = file["module." + id + "." + f.Name];
			}
			foreach (string pair in (file["defaults"] ?? "").Split (new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)) {
				string[] appAndModule = pair.Split (':');
				if (appAndModule.Length == 2)
					config.defaults[appAndModule[0]] = appAndModule[1];
			}
			return config;
		}

		/// <summary>
		/// Writes the user's own file anew.
		/// </summary>
		public void Save ()
		{
			// The path ConfigFile gives the user's file; deleted first, so no removed module stays.
			File.Delete (Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.ApplicationData), "RalnoRia", "TelvaTor", FileName));
			ConfigFile file = ConfigFile.Read (FileName, ConfigFileLocation.CurrentUserOnly);
			file["modules"] = String.Join (",", ids.ToArray ());
			foreach (string id in ids) {
				file["module." + id + ".name"] = modules[id].Name;
				file["module." + id + ".driver"] = modules[id].Driver;
				foreach (KeyValuePair<string, string> p in modules[id].Params)
					file["module." + id + "." + p.Key] = p.Value;
			}
			List<string> pairs = new List<string> ();
			foreach (KeyValuePair<string, string> d in defaults)
				pairs.Add (d.Key + ":" + d.Value);
			file["defaults"] = String.Join (",", pairs.ToArray ());
			file.Save ();
			changed = false;
		}

		internal static IEnumerable<FieldInfo> ParamFields (Type paramsType)
		{
			foreach (FieldInfo f in paramsType.GetFields ())
				if (f.IsDefined (typeof(DriverParamFieldAttribute), false))
					yield return f;
		}

		/// <summary>
		/// True when something was set since the load or the last save.
		/// </summary>
		public bool Changed {
			get { return changed; }
		}

		public IEnumerable<string> ModuleIDs {
			get { return ids.ToArray (); }
		}

		public string GetModuleName (string id)
		{
			return modules[id].Name;
		}

		public void SetModuleName (string id, string name)
		{
			modules[id].Name = name;
			changed = true;
		}

		public string GetDriver (string id)
		{
			return modules[id].Driver;
		}

		public void SetDriver (string id, string driverName)
		{
			modules[id].Driver = driverName;
			changed = true;
		}

		/// <summary>
		/// A new object of the driver's parameter class, or null when the driver has none.
		/// </summary>
		public object GetDriverParams (string id)
		{
			Module m = modules[id];
			Pkcs11Driver driver = Pkcs11Drivers.Get (m.Driver);
			if (driver == null || driver.ParamsType == null)
				return null;
			object driverParams = Activator.CreateInstance (driver.ParamsType, true);
			foreach (FieldInfo f in ParamFields (driver.ParamsType)) {
				string value;
				if (m.Params.TryGetValue (f.Name, out value) && !String.IsNullOrEmpty (value))
					f.SetValue (driverParams, value);
			}
			return driverParams;
		}

		public void SetDriverParams (string id, object driverParams)
		{
			Module m = modules[id];
			m.Params.Clear ();
			if (driverParams != null)
				foreach (FieldInfo f in ParamFields (driverParams.GetType ()))
					m.Params[f.Name] = (string)f.GetValue (driverParams);
			changed = true;
		}

		/// <summary>
		/// Adds a module with no parameters set and returns its new id.
		/// </summary>
		public string Add (string moduleName, string driverName)
		{
			string id = Guid.NewGuid ().ToString ("N");
			Add (id, moduleName, driverName);
			changed = true;
			return id;
		}

		private Module Add (string id, string moduleName, string driverName)
		{
			Module m = new Module ();
			m.Name = moduleName;
			m.Driver = driverName;
			ids.Add (id);
			modules[id] = m;
			return m;
		}

		/// <summary>
		/// Removes the module, and with it the default of the programs that had it.
		/// </summary>
		public void Remove (string id)
		{
			ids.Remove (id);
			modules.Remove (id);
			foreach (string appId in new List<string> (defaults.Keys))
				if (defaults[appId] == id)
					defaults.Remove (appId);
			changed = true;
		}

		/// <summary>
		/// Null when the program has no default module.
		/// </summary>
		public string GetDefaultModuleId (string appId)
		{
			string id;
			return defaults.TryGetValue (appId, out id) && modules.ContainsKey (id) ? id : null;
		}

		public void SetDefaultModuleId (string appId, string moduleId)
		{
			defaults[appId] = moduleId;
			changed = true;
		}

		public void UnsetDefaultModuleId (string appId)
		{
			defaults.Remove (appId);
			changed = true;
		}
	}
}
