/*
 * Declares callback signatures for record selection (with its WinForms tree node), token selection
 * and token status, plus a mode for how many data providers apply.
 */
namespace cz.ralnoria.telvator.safe.GUI.Helpers
{
	public delegate void RecordSelectedHandler(object sender, IDataProvider provider, ICustomRecord record, System.Windows.Forms.TreeNode node);
	public delegate void TokenSelectedHandler(object sender, IDataProvider provider);
	public delegate void TokenStatusHandler(IDataProvider provider);

	public enum TreeDataProvidersMode
	{
		SINGLE_DATAPROVIDER = 0,
		MULTIPLE_DATAPROVIDERS = 1,
		ONE_AUTHORIZED_DATAPROVIDER = 2
	};
}
