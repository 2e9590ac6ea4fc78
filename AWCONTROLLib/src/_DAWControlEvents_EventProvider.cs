/*
 * Bridges .NET event subscriptions to a COM connection point. Each add_ method finds the
 * connection point for the _DAWControlEvents interface on the wrapped container the first time it
 * is needed. It then registers a new _DAWControlEvents_SinkHelper with Advise, stores the handler
 * in the helper's matching delegate field, and keeps the helper in a list. Each remove_ method
 * finds the first helper holding an equal delegate and unregisters it by its cookie; after the
 * last helper goes, it releases the connection point so a later add starts fresh. All add and
 * remove calls lock this instance, so they never interleave on the shared list and connection
 * point.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;

namespace AWCONTROLLib
{
	// Summary:
	//     Provides the connection point event provider for the _DAWControlEvents interface.
	internal sealed partial class _DAWControlEvents_EventProvider : _DAWControlEvents_Event, IDisposable
	{
		// Fields:
		private IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// Holds one sink helper per subscribed handler, whatever the event kind; null before the
		/// first add and again after the last remove.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Null both before the first subscription and after the last one is removed; the add_
		/// methods test it to decide whether Init must run.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint;

		// Constructors:
		public _DAWControlEvents_EventProvider(Object container)
		{
			// The cast throws if the object does not implement IConnectionPointContainer; no
			// connection point is looked up here, only on the first subscription.
			m_ConnectionPointContainer = (IConnectionPointContainer)container;
		}

		// Methods:
		public void Dispose()
		{
			// Finalize cannot be called directly from C#, so it is fetched from Object by
			// reflection and invoked on this instance. Reflective invocation of a virtual method
			// dispatches to the runtime type's override, and SuppressFinalize afterwards keeps the
			// garbage collector from running it a second time.
			typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
			GC.SuppressFinalize(this);
		}
		private void Init()
		{
			// Looks up the connection point keyed by the GUID of _DAWControlEvents, the interface
			// the sink helpers implement. It also creates a fresh empty list, so Init rebuilds the
			// whole subscription state after a full teardown.
			IConnectionPoint cp = null;
			Guid g = typeof(_DAWControlEvents).GUID;
			m_ConnectionPointContainer.FindConnectionPoint(ref g, out cp);
			m_ConnectionPoint = cp;
			m_aEventSinkHelpers = new ArrayList();
		}
		public void add_LastWord(_DAWControlEvents_LastWordEventHandler handler)
		{
			// Every add and remove locks this same instance, so Init, Advise and list changes from
			// different threads run one at a time.
			Monitor.Enter(this);
			try
			{
				// True on first use and again after the last handler was removed, because that
				// removal released and cleared the connection point.
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				// Each handler gets its own sink and its own Advise call, so three subscribers
				// mean three separate connections, each with its own cookie.
				_DAWControlEvents_SinkHelper helper = new _DAWControlEvents_SinkHelper();
				// Advise runs before the delegate is stored. An event arriving in between reaches
				// a helper whose field is still null and is dropped by its null check. If Advise
				// throws, the helper is never added to the list.
				m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
				helper.m_LastWordDelegate = handler;
				m_aEventSinkHelpers.Add(helper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		public void remove_LastWord(_DAWControlEvents_LastWordEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				// Null before any add or after the last remove; removing then does nothing, as
				// does removing a handler that was never added.
				if (m_aEventSinkHelpers != null)
				{
					// The count is read before removal. The loop breaks right after its single
					// RemoveAt, so the stale bound never indexes past the shortened list.
					int cnt = m_aEventSinkHelpers.Count;
					for (int index = 0; index < cnt; index++)
					{
						_DAWControlEvents_SinkHelper helper = (_DAWControlEvents_SinkHelper)m_aEventSinkHelpers[index];
						// Delegate equality matches the same method and target. Only the first
						// match is removed, so a handler added twice needs two removes. Helpers
						// created for other events have this field null and are skipped.
						if (helper.m_LastWordDelegate != null && helper.m_LastWordDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							// The cookie that Advise wrote into the helper identifies exactly this
							// helper's connection.
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							// cnt is the size before removal, so 1 means the list is now empty.
							// For example, with two handlers added, the first remove sees cnt 2
							// and keeps the connection point; the second sees cnt 1 and releases
							// it.
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								// Clearing both fields makes the next add_ call run Init again to
								// get a new connection point and list.
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Same steps as add_LastWord, but the handler goes into the helper's LastLine field.
		/// </summary>
		public void add_LastLine(_DAWControlEvents_LastLineEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_DAWControlEvents_SinkHelper helper = new _DAWControlEvents_SinkHelper();
				m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
				helper.m_LastLineDelegate = handler;
				m_aEventSinkHelpers.Add(helper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Matches only on the LastLine field; the teardown after the last helper is the same as in
		/// remove_LastWord.
		/// </summary>
		public void remove_LastLine(_DAWControlEvents_LastLineEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int cnt = m_aEventSinkHelpers.Count;
					for (int index = 0; index < cnt; index++)
					{
						_DAWControlEvents_SinkHelper helper = (_DAWControlEvents_SinkHelper)m_aEventSinkHelpers[index];
						if (helper.m_LastLineDelegate != null && helper.m_LastLineDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Adds a separate sink whose only non-null delegate is the LastReplacedWord handler.
		/// </summary>
		public void add_LastReplacedWord(_DAWControlEvents_LastReplacedWordEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_DAWControlEvents_SinkHelper helper = new _DAWControlEvents_SinkHelper();
				m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
				helper.m_LastReplacedWordDelegate = handler;
				m_aEventSinkHelpers.Add(helper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		/// <summary>
		/// The cnt == 1 teardown counts helpers of every event kind, so it runs only when no
		/// subscription of any kind remains.
		/// </summary>
		public void remove_LastReplacedWord(_DAWControlEvents_LastReplacedWordEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int cnt = m_aEventSinkHelpers.Count;
					for (int index = 0; index < cnt; index++)
					{
						_DAWControlEvents_SinkHelper helper = (_DAWControlEvents_SinkHelper)m_aEventSinkHelpers[index];
						if (helper.m_LastReplacedWordDelegate != null && helper.m_LastReplacedWordDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Same Init-on-demand, Advise and list steps as the other add_ methods, filling the
		/// LastReplacedLine field.
		/// </summary>
		public void add_LastReplacedLine(_DAWControlEvents_LastReplacedLineEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_DAWControlEvents_SinkHelper helper = new _DAWControlEvents_SinkHelper();
				m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
				helper.m_LastReplacedLineDelegate = handler;
				m_aEventSinkHelpers.Add(helper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Removes the first helper with an equal LastReplacedLine delegate and unregisters it by
		/// its cookie.
		/// </summary>
		public void remove_LastReplacedLine(_DAWControlEvents_LastReplacedLineEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int cnt = m_aEventSinkHelpers.Count;
					for (int index = 0; index < cnt; index++)
					{
						_DAWControlEvents_SinkHelper helper = (_DAWControlEvents_SinkHelper)m_aEventSinkHelpers[index];
						if (helper.m_LastReplacedLineDelegate != null && helper.m_LastReplacedLineDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Registers a new sink for an AWExecuted handler; subscribing the same handler again makes
		/// a second connection.
		/// </summary>
		public void add_AWExecuted(_DAWControlEvents_AWExecutedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_DAWControlEvents_SinkHelper helper = new _DAWControlEvents_SinkHelper();
				m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
				helper.m_AWExecutedDelegate = handler;
				m_aEventSinkHelpers.Add(helper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Searches only AWExecuted delegates; helpers for other events stay in the list.
		/// </summary>
		public void remove_AWExecuted(_DAWControlEvents_AWExecutedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int cnt = m_aEventSinkHelpers.Count;
					for (int index = 0; index < cnt; index++)
					{
						_DAWControlEvents_SinkHelper helper = (_DAWControlEvents_SinkHelper)m_aEventSinkHelpers[index];
						if (helper.m_AWExecutedDelegate != null && helper.m_AWExecutedDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Stores the CommandTag handler on a newly advised helper.
		/// </summary>
		public void add_CommandTag(_DAWControlEvents_CommandTagEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_DAWControlEvents_SinkHelper helper = new _DAWControlEvents_SinkHelper();
				m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
				helper.m_CommandTagDelegate = handler;
				m_aEventSinkHelpers.Add(helper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Releases the shared connection point only if this was the final helper in the list.
		/// </summary>
		public void remove_CommandTag(_DAWControlEvents_CommandTagEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int cnt = m_aEventSinkHelpers.Count;
					for (int index = 0; index < cnt; index++)
					{
						_DAWControlEvents_SinkHelper helper = (_DAWControlEvents_SinkHelper)m_aEventSinkHelpers[index];
						if (helper.m_CommandTagDelegate != null && helper.m_CommandTagDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Same subscription steps, filling the ExecuteCommand field.
		/// </summary>
		public void add_ExecuteCommand(_DAWControlEvents_ExecuteCommandEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_DAWControlEvents_SinkHelper helper = new _DAWControlEvents_SinkHelper();
				m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
				helper.m_ExecuteCommandDelegate = handler;
				m_aEventSinkHelpers.Add(helper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Removes only the first matching ExecuteCommand helper, then breaks out of the loop.
		/// </summary>
		public void remove_ExecuteCommand(_DAWControlEvents_ExecuteCommandEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int cnt = m_aEventSinkHelpers.Count;
					for (int index = 0; index < cnt; index++)
					{
						_DAWControlEvents_SinkHelper helper = (_DAWControlEvents_SinkHelper)m_aEventSinkHelpers[index];
						if (helper.m_ExecuteCommandDelegate != null && helper.m_ExecuteCommandDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		/// <summary>
		/// The AWMessage handler is set after Advise, like every other add_ method.
		/// </summary>
		public void add_AWMessage(_DAWControlEvents_AWMessageEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_DAWControlEvents_SinkHelper helper = new _DAWControlEvents_SinkHelper();
				m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
				helper.m_AWMessageDelegate = handler;
				m_aEventSinkHelpers.Add(helper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Matches AWMessage delegates and unregisters the helper by its cookie.
		/// </summary>
		public void remove_AWMessage(_DAWControlEvents_AWMessageEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int cnt = m_aEventSinkHelpers.Count;
					for (int index = 0; index < cnt; index++)
					{
						_DAWControlEvents_SinkHelper helper = (_DAWControlEvents_SinkHelper)m_aEventSinkHelpers[index];
						if (helper.m_AWMessageDelegate != null && helper.m_AWMessageDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Advises a new sink carrying only the Generic handler.
		/// </summary>
		public void add_Generic(_DAWControlEvents_GenericEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_DAWControlEvents_SinkHelper helper = new _DAWControlEvents_SinkHelper();
				m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
				helper.m_GenericDelegate = handler;
				m_aEventSinkHelpers.Add(helper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		/// <summary>
		/// After removing the final Generic helper with nothing else subscribed, the connection
		/// point is released and both fields are cleared.
		/// </summary>
		public void remove_Generic(_DAWControlEvents_GenericEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int cnt = m_aEventSinkHelpers.Count;
					for (int index = 0; index < cnt; index++)
					{
						_DAWControlEvents_SinkHelper helper = (_DAWControlEvents_SinkHelper)m_aEventSinkHelpers[index];
						if (helper.m_GenericDelegate != null && helper.m_GenericDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
	}
}
