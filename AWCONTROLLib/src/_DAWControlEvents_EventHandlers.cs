/*
 * Declares the delegate types that managed handlers must match to receive events named after a
 * _DAWControlEvents source. Each one takes a string marshaled as a COM BSTR, and two of them also
 * take integer values. Warning 1591, which flags public members without XML documentation, is
 * disabled for the file.
 */
#pragma warning disable 1591

namespace AWCONTROLLib {
    
    
    /// <summary>
    /// ComVisible(false) keeps each of these delegate types out of COM type export, so they are
    /// seen only from managed code.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _DAWControlEvents_AWExecutedEventHandler([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string AWExecuted);
    
    /// <summary>
    /// This is one of only two delegates with a second argument: the BSTR text plus a 32-bit C#
    /// int.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _DAWControlEvents_AWMessageEventHandler([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Message, int Extra);
    
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _DAWControlEvents_CommandTagEventHandler([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string CommandTag);
    
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _DAWControlEvents_ExecuteCommandEventHandler([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Parameter);
    
    /// <summary>
    /// Of all the delegates here, only this one takes three arguments: a BSTR string, a 32-bit int
    /// and a 16-bit short.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _DAWControlEvents_GenericEventHandler([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string GenericString, int GenericLong, short NumEvent);
    
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _DAWControlEvents_LastLineEventHandler([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Line);
    
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _DAWControlEvents_LastReplacedLineEventHandler([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ReplacedLine);
    
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _DAWControlEvents_LastReplacedWordEventHandler([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ReplacedWord);
    
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _DAWControlEvents_LastWordEventHandler([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Word);
}
