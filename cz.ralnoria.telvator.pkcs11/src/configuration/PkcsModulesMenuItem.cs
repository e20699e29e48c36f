using System.Windows.Forms;

namespace cz.ralnoria.telvator.pkcs11.configuration
{
	/// <summary>
	/// A menu of the configured PKCS#11 modules; the loaded one is checked, choosing another
	/// switches to it. PkcsModuleSelector.AddUI fills it.
	/// </summary>
	public class PkcsModulesMenuItem : ToolStripMenuItem
	{
		internal void Fill (PkcsModuleSelector selector, Pkcs11ModulesConfig config, string currentId)
		{
			DropDownItems.Clear ();
			foreach (string id in config.ModuleIDs) {
				string moduleId = id;
				ToolStripMenuItem item = new ToolStripMenuItem (config.GetModuleName (id));
				item.Checked = id == currentId;
				item.Click += (sender, e) => selector.SwitchTo (moduleId);
				DropDownItems.Add (item);
			}
		}
	}
}
