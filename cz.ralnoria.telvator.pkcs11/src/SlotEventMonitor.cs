using System;
using System.Threading;

namespace cz.ralnoria.telvator.pkcs11
{
	public delegate void SlotEventHandler(Slot slot);
	public delegate void SlotDisappearedEventHandler();
	public delegate void SlotMonitorThreadTerminatedEventHandler(SlotEventMonitor monitor, Exception error);

	/// <summary>
	/// Watches the module's slots on a background thread and reports cards being inserted and
	/// removed. The events are raised on that thread; cards present at Start are not reported.
	/// The thread ends when the module is finalized (the wait then fails).
	/// </summary>
	public class SlotEventMonitor
	{
		private readonly Pkcs11Module module;
		private Thread thread;

		public event SlotEventHandler CardInserted;
		public event SlotEventHandler CardRemoved;
		public event SlotDisappearedEventHandler SlotDisappeared;
		public event SlotMonitorThreadTerminatedEventHandler ThreadTerminated;

		public SlotEventMonitor(Pkcs11Module module)
		{
			this.module = module;
		}

		public void Start()
		{
			thread = new Thread(Run);
			thread.IsBackground = true;
			thread.Name = "SlotEventMonitor";
			thread.Start();
		}

		public void Join()
		{
			if (thread != null)
				thread.Join();
		}

		private void Run()
		{
			Exception error = null;
			try
			{
				while (true)
				{
					Slot slot = module.WaitForSlotEvent(false);
					bool present = false;
					try
					{
						if (slot != null)
							present = slot.IsCardPresent;
					}
					catch (Pkcs11Exception)
					{
						// the reader went away between the event and the query
						slot = null;
					}

					if (slot == null)
					{
						if (SlotDisappeared != null)
							SlotDisappeared();
					}
					else if (present)
					{
						if (CardInserted != null)
							CardInserted(slot);
					}
					else if (CardRemoved != null)
						CardRemoved(slot);
				}
			}
			catch (Exception ex)
			{
				error = ex;
			}
			if (ThreadTerminated != null)
				ThreadTerminated(this, error);
		}
	}
}
