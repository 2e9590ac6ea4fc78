/*
 * Each explicit event accessor passes its delegate unchanged to the matching add_ or remove_
 * method, so subscribing always goes through the provider's own bookkeeping. The finalizer relies
 * on two members that this code shares with those methods: m_ConnectionPoint and the
 * m_aEventSinkHelpers list of sink helpers, each carrying an advise cookie.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace AWCONTROLLib
{
	// Summary:
	//     The events of _DAWControlEvents_Event, each one routed to its add_ and remove_ method.
	internal sealed partial class _DAWControlEvents_EventProvider
	{
		/// <summary>
		/// Explicit implementation, so these events can be reached only through a
		/// _DAWControlEvents_Event reference.
		/// </summary>
		event _DAWControlEvents_LastWordEventHandler _DAWControlEvents_Event.LastWord
		{
			add { add_LastWord(value); }
			remove { remove_LastWord(value); }
		}
		event _DAWControlEvents_LastLineEventHandler _DAWControlEvents_Event.LastLine
		{
			add { add_LastLine(value); }
			remove { remove_LastLine(value); }
		}
		event _DAWControlEvents_LastReplacedWordEventHandler _DAWControlEvents_Event.LastReplacedWord
		{
			add { add_LastReplacedWord(value); }
			remove { remove_LastReplacedWord(value); }
		}
		event _DAWControlEvents_LastReplacedLineEventHandler _DAWControlEvents_Event.LastReplacedLine
		{
			add { add_LastReplacedLine(value); }
			remove { remove_LastReplacedLine(value); }
		}
		event _DAWControlEvents_AWExecutedEventHandler _DAWControlEvents_Event.AWExecuted
		{
			add { add_AWExecuted(value); }
			remove { remove_AWExecuted(value); }
		}
		event _DAWControlEvents_CommandTagEventHandler _DAWControlEvents_Event.CommandTag
		{
			add { add_CommandTag(value); }
			remove { remove_CommandTag(value); }
		}
		event _DAWControlEvents_ExecuteCommandEventHandler _DAWControlEvents_Event.ExecuteCommand
		{
			add { add_ExecuteCommand(value); }
			remove { remove_ExecuteCommand(value); }
		}
		event _DAWControlEvents_AWMessageEventHandler _DAWControlEvents_Event.AWMessage
		{
			add { add_AWMessage(value); }
			remove { remove_AWMessage(value); }
		}
		event _DAWControlEvents_GenericEventHandler _DAWControlEvents_Event.Generic
		{
			add { add_Generic(value); }
			remove { remove_Generic(value); }
		}
		// Unadvises every sink helper still connected and releases the connection point; errors
		// are swallowed, as the object is being torn down.
		~_DAWControlEvents_EventProvider()
		{
			// Locking on the provider instance serializes teardown with any other code that locks
			// the same object.
			Monitor.Enter(this);
			try
			{
				// A null connection point skips the whole teardown, leaving the helper list
				// untouched.
				if (m_ConnectionPoint != null)
				{
					// The count is read once. With three helpers, Unadvise runs with the cookies
					// at indexes 0, 1 and 2.
					int cnt = m_aEventSinkHelpers.Count;
					for (int index = 0; index < cnt; index++)
					{
						_DAWControlEvents_SinkHelper helper = (_DAWControlEvents_SinkHelper)m_aEventSinkHelpers[index];
						m_ConnectionPoint.Unadvise(helper.m_dwCookie);
					}
					// Released only after every Unadvise, because each Unadvise call goes through
					// this connection point.
					Marshal.ReleaseComObject(m_ConnectionPoint);
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				// Runs even when Unadvise throws, so the lock is never left held.
				Monitor.Exit(this);
			}
		}
	}
}
