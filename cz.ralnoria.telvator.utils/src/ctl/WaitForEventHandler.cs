using System;
using CTLLayer;

namespace cz.ralnoria.telvator.utils.ctl
{
	/// <summary>
	/// Error encountered during WaitforStateChange method in another thread.
	/// </summary>
	/// <param name="exception">Exception thrown by ctl</param>
	public delegate void WaitForEventErrorHandler(Exception exception);

	/// <summary>
	/// OK.CTLLayer detected a change to the status of some CTL object.
	/// </summary>
    /// <param name="readerName">name of the reader with the changed object state (reader/inserted card)</param>
    /// <param name="what">Event mask of what has changed</param>
    public delegate void WaitForEventHandler(string readerName, CTL.Event what);
}
