namespace AWCONTROLLib {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Managed events of the control's _DAWControlEvents source; _DAWControlEvents_EventProvider
    /// connects each handler to the control's connection point.
    /// </summary>
    [ComEventInterface(typeof(_DAWControlEvents), typeof(_DAWControlEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _DAWControlEvents_Event {
        
        event _DAWControlEvents_LastWordEventHandler LastWord;
        
        event _DAWControlEvents_LastLineEventHandler LastLine;
        
        event _DAWControlEvents_LastReplacedWordEventHandler LastReplacedWord;
        
        event _DAWControlEvents_LastReplacedLineEventHandler LastReplacedLine;
        
        event _DAWControlEvents_AWExecutedEventHandler AWExecuted;
        
        event _DAWControlEvents_CommandTagEventHandler CommandTag;
        
        event _DAWControlEvents_ExecuteCommandEventHandler ExecuteCommand;
        
        event _DAWControlEvents_AWMessageEventHandler AWMessage;
        
        event _DAWControlEvents_GenericEventHandler Generic;
    }
    
    /// <summary>
    /// CoClass interface of AWControlClass: the control's methods and its events.
    /// </summary>
    [ComImport()]
    [Guid("23D0BE5B-BC74-4061-BD09-5D69F52FFD84")]
    [CoClass(typeof(AWControlClass))]
    public interface AWControl : _DAWControl, _DAWControlEvents_Event {
    }
}
