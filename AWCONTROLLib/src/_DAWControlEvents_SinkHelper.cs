/*
 * Receives the callbacks of the _DAWControlEvents interface and forwards each one to the delegate
 * in its matching field, doing nothing when that field is null. The event provider creates one
 * instance per subscription, sets one delegate field after Advise, and keeps the cookie here so
 * Unadvise can later disconnect it. ClassInterfaceType.None means COM sees only the implemented
 * event interface.
 */
using System.Runtime.InteropServices;

namespace AWCONTROLLib
{
	// Summary:
	//     Provides the connection point sink helper for the _DAWControlEvents interface.
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class _DAWControlEvents_SinkHelper : _DAWControlEvents
	{
		// Fields:
		public _DAWControlEvents_LastWordEventHandler m_LastWordDelegate;
		/// <summary>
		/// Written by Advise to identify this sink's connection and passed back to Unadvise on
		/// removal; it is zero until Advise sets it.
		/// </summary>
		public int m_dwCookie;
		public _DAWControlEvents_LastLineEventHandler m_LastLineDelegate;
		public _DAWControlEvents_LastReplacedWordEventHandler m_LastReplacedWordDelegate;
		public _DAWControlEvents_LastReplacedLineEventHandler m_LastReplacedLineDelegate;
		public _DAWControlEvents_AWExecutedEventHandler m_AWExecutedDelegate;
		public _DAWControlEvents_CommandTagEventHandler m_CommandTagDelegate;
		public _DAWControlEvents_ExecuteCommandEventHandler m_ExecuteCommandDelegate;
		public _DAWControlEvents_AWMessageEventHandler m_AWMessageDelegate;
		public _DAWControlEvents_GenericEventHandler m_GenericDelegate;

		// Constructors:
		//     Initializes a new instance of the
		//     AWCONTROLLib._DAWControlEvents_SinkHelper class.
		internal _DAWControlEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_LastWordDelegate = null;
			m_LastLineDelegate = null;
			m_LastReplacedWordDelegate = null;
			m_LastReplacedLineDelegate = null;
			m_AWExecutedDelegate = null;
			m_CommandTagDelegate = null;
			m_ExecuteCommandDelegate = null;
			m_AWMessageDelegate = null;
			m_GenericDelegate = null;
		}

	    // Methods:
		public void LastWord(string word)
		{
			// Each helper has one delegate set, so callbacks for every other event arrive here and
			// return without effect.
			if (m_LastWordDelegate != null)
			{
				m_LastWordDelegate(word);
			}
		}
		public void LastLine(string line)
		{
			if (m_LastLineDelegate != null)
			{
				m_LastLineDelegate(line);
			}
		}
		public void LastReplacedWord(string replacedWord)
		{
			if (m_LastReplacedWordDelegate != null)
			{
				m_LastReplacedWordDelegate(replacedWord);
			}
		}
		public void LastReplacedLine(string replacedLine)
		{
			if (m_LastReplacedLineDelegate != null)
			{
				m_LastReplacedLineDelegate(replacedLine);
			}
		}
		public void AWExecuted(string awExecuted)
		{
			if (m_AWExecutedDelegate != null)
			{
				m_AWExecutedDelegate(awExecuted);
			}
		}
		public void CommandTag(string commandTag)
		{
			if (m_CommandTagDelegate != null)
			{
				m_CommandTagDelegate(commandTag);
			}
		}
		public void ExecuteCommand(string parameter)
		{
			if (m_ExecuteCommandDelegate != null)
			{
				m_ExecuteCommandDelegate(parameter);
			}
		}
		/// <summary>
		/// Passes the message and its integer argument through unchanged.
		/// </summary>
		public void AWMessage(string message, int extra)
		{
			if (m_AWMessageDelegate != null)
			{
				m_AWMessageDelegate(message, extra);
			}
		}
		/// <summary>
		/// Forwards all three arguments, in order, to the Generic handler.
		/// </summary>
		public void Generic(string genericString, int genericLong, short numEvent)
		{
			if (m_GenericDelegate != null)
			{
				m_GenericDelegate(genericString, genericLong, numEvent);
			}
		}

	}
}
