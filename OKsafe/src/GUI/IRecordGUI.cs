using System;
namespace cz.ralnoria.telvator.safe.GUI
{
	/// <summary>
	/// Handlers get the record and its new modified flag.
	/// </summary>
	public delegate void RecordModifiedStatusChangedHandler(ICustomRecord record, bool isModified);

    /// <summary>
    /// A record editor is bound through LoadData to a provider, a record and an updater. Save
    /// reports success as a bool. Events signal changes in modified state and convert requests.
    /// </summary>
    public interface IRecordGUI
    {
        event RecordModifiedStatusChangedHandler RecordModifiedStatusChanged;

        bool Save();
        void LoadData(IDataProvider provider, ICustomRecord record, IRecordGUIUpdater updaterGUI);

		event EventHandler ConvertProviderClicked;
    }
    public interface IRecordGUIUpdater
    {
		void UpdateRecord(ICustomRecord record);
    }
}
