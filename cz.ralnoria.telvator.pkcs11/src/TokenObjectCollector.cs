using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace cz.ralnoria.telvator.pkcs11
{
	/// <summary>
	/// Keeps a list of the objects of one kind (e.g. certificates) found on all present cards
	/// without login, converted into the caller's objects. The list is read again on every card
	/// event; CardStateChanged is raised (off the UI thread) with true before and false after a
	/// read.
	/// </summary>
	public class TokenObjectCollector<TokenObjectClass, UserObjectClass> : IEnumerable<TokenObjectCollectorElement<UserObjectClass>>
		where TokenObjectClass : Pkcs11Object
	{
		public delegate UserObjectClass TokenObjectConverter(TokenObjectClass obj, Slot slot);
		public delegate void CardStateChangedEventHandler(object sender, bool cardIsBusy);

		public event CardStateChangedEventHandler CardStateChanged;

		private readonly TokenObjectConverter converter;
		private readonly object readLock = new object();
		private Pkcs11Module module;
		private SlotEventMonitor monitor;
		private List<TokenObjectCollectorElement<UserObjectClass>> elements = new List<TokenObjectCollectorElement<UserObjectClass>>();
		private bool anyTokenPresent;

		public TokenObjectCollector(TokenObjectConverter converter)
		{
			this.converter = converter;
		}

		/// <summary>
		/// Starts collecting from the module's cards (in the background) and follows the
		/// monitor's card events.
		/// </summary>
		public void Init(Pkcs11Module module, SlotEventMonitor monitor)
		{
			this.module = module;
			this.monitor = monitor;
			if (monitor != null)
			{
				monitor.CardInserted += OnCardEvent;
				monitor.CardRemoved += OnCardEvent;
			}
			Thread t = new Thread(Collect);
			t.IsBackground = true;
			t.Start();
		}

		public void Done()
		{
			if (monitor != null)
			{
				monitor.CardInserted -= OnCardEvent;
				monitor.CardRemoved -= OnCardEvent;
			}
			monitor = null;
			module = null;
		}

		public bool AnyTokenPresent
		{
			get { return anyTokenPresent; }
		}

		private void OnCardEvent(Slot slot)
		{
			Collect();
		}

		private void RaiseCardStateChanged(bool busy)
		{
			CardStateChangedEventHandler h = CardStateChanged;
			if (h == null || module == null)
				return;
			try
			{
				h(this, busy);
			}
			catch
			{
				// a window that is gone cannot take the news
			}
		}

		private void Collect()
		{
			lock (readLock)
			{
				Pkcs11Module m = module;
				if (m == null)
					return;
				RaiseCardStateChanged(true);
				List<TokenObjectCollectorElement<UserObjectClass>> found = new List<TokenObjectCollectorElement<UserObjectClass>>();
				bool present = false;
				try
				{
					foreach (Slot slot in m.GetSlotList(true))
					{
						present = true;
						try
						{
							using (Session session = slot.OpenSerialSession(false))
							{
								foreach (Pkcs11Object o in session.CreateFinder().Find())
								{
									TokenObjectClass obj = o as TokenObjectClass;
									if (obj == null)
										continue;
									try
									{
										UserObjectClass u = converter(obj, slot);
										if (u != null)
											found.Add(new TokenObjectCollectorElement<UserObjectClass>(slot.Id, u));
									}
									catch
									{
										// an object the converter cannot take is left out
									}
								}
							}
						}
						catch (Pkcs11Exception)
						{
							// a card that cannot be read gives no objects
						}
					}
				}
				catch (Pkcs11Exception)
				{
					// the module is no longer usable
				}
				elements = found;
				anyTokenPresent = present;
				RaiseCardStateChanged(false);
			}
		}

		public IEnumerator<TokenObjectCollectorElement<UserObjectClass>> GetEnumerator()
		{
			// the list is replaced, never changed, so enumerating it needs no lock
			return elements.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
