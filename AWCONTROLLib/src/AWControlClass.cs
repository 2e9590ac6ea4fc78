/*
 * Declares the .NET view of a COM component that is reached only through IDispatch. _DAWControl
 * lists its properties and methods, _DAWControlEvents lists the callbacks it raises, and
 * AWControlClass is the creatable class that binds them together. Creating AWControlClass with new
 * makes the runtime activate the COM object by the class Guid. Each extern member then forwards to
 * that object through IDispatch::Invoke using its DispId. Because both interfaces are
 * dispatch-only, the DispId numbers and parameter types must match what the component expects,
 * while member order and C# names do not matter. The class and _DAWControl must be kept identical
 * member for member.
 */
namespace AWCONTROLLib {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// DispInterface _DAWControlEvents
    /// </summary>
    [ComImport()]
    [Guid("7AE01456-E5DB-460F-809C-580529EBC4DE")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _DAWControlEvents {
        
        /// <summary>
        /// Event DispIds start at 1 and are numbered separately from the method DispIds 10 to 40 in
        /// _DAWControl. The component raises an event by invoking the sink's IDispatch with one of
        /// these numbers, so a sink class implementing this interface must keep each number and
        /// parameter list unchanged.
        /// </summary>
        [DispId(1)]
        void LastWord([MarshalAs(UnmanagedType.BStr)] string Word);
        
        /// <summary>
        /// LastWord through LastReplacedLine push a single string to the sink. The same-named
        /// methods in _DAWControl take ref strings and a position, so they are distinct members,
        /// and changing one set does not alter the other.
        /// </summary>
        [DispId(2)]
        void LastLine([MarshalAs(UnmanagedType.BStr)] string Line);
        
        [DispId(3)]
        void LastReplacedWord([MarshalAs(UnmanagedType.BStr)] string ReplacedWord);
        
        [DispId(4)]
        void LastReplacedLine([MarshalAs(UnmanagedType.BStr)] string ReplacedLine);
        
        [DispId(5)]
        void AWExecuted([MarshalAs(UnmanagedType.BStr)] string AWExecuted);
        
        [DispId(6)]
        void CommandTag([MarshalAs(UnmanagedType.BStr)] string CommandTag);
        
        [DispId(7)]
        void ExecuteCommand([MarshalAs(UnmanagedType.BStr)] string Parameter);
        
        /// <summary>
        /// Extra is an int, sent as a 32-bit VT_I4 value, so it covers the full int range.
        /// </summary>
        [DispId(8)]
        void AWMessage([MarshalAs(UnmanagedType.BStr)] string Message, int Extra);
        
        /// <summary>
        /// NumEvent is a 16-bit short, so it holds values from -32768 to 32767. With a string, a
        /// 32-bit int and a short, this event has the same three-argument shape as GenericMethod
        /// (DispId 33) on the control side.
        /// </summary>
        [DispId(9)]
        void Generic([MarshalAs(UnmanagedType.BStr)] string GenericString, int GenericLong, short NumEvent);
    }

    /// <summary>
    /// DispInterface _DAWControl
    /// </summary>
    [ComImport()]
    [Guid("23D0BE5B-BC74-4061-BD09-5D69F52FFD84")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface _DAWControl {
        
        /// <summary>
        /// Property DispIds begin at 10, above the event range. The getter turns the returned BSTR
        /// into a managed string and the setter hands a managed string over as a BSTR, so each read
        /// or write is its own IDispatch round trip to the component.
        /// </summary>
        [DispId(10)]
        string Version { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }
        
        [DispId(11)]
        string AWDirectory { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }
        
        [DispId(12)]
        string CurrentUser { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }
        
        [DispId(13)]
        string CurrentProfile { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }
        
        /// <summary>
        /// Register and UnRegister take the same single BSTR argument and differ only in DispId (14
        /// and 15). Swapping the two numbers would still compile but would route each call to the
        /// other operation.
        /// </summary>
        [DispId(14)]
        void Register([MarshalAs(UnmanagedType.BStr)] string AgentName);
        
        [DispId(15)]
        void UnRegister([MarshalAs(UnmanagedType.BStr)] string AgentName);
        
        [DispId(16)]
        void FeedbackMessage([MarshalAs(UnmanagedType.BStr)] string Message);
        
        /// <summary>
        /// State is passed by value as a 16-bit short, so callers holding an int must cast it. An
        /// unchecked cast wraps values out of range, for example (short)40000 becomes -25536.
        /// </summary>
        [DispId(17)]
        void MrIBeamState(short State);
        
        /// <summary>
        /// Word, Delimiter and UseAWDelimiters are in/out, while position travels one way only.
        /// After a call such as LastWord(ref w, ref d, ref u, p), the caller reads the component's
        /// results from w, d and u rather than from a return value.
        /// </summary>
        [DispId(18)]
        void LastWord([MarshalAs(UnmanagedType.BStr)] ref string Word, [MarshalAs(UnmanagedType.BStr)] ref string Delimiter, ref short UseAWDelimiters, short position);
        
        [DispId(19)]
        void LastLine([MarshalAs(UnmanagedType.BStr)] ref string Line, short position);
        
        [DispId(20)]
        void LastReplacedWord([MarshalAs(UnmanagedType.BStr)] ref string ReplacedWord, short position);
        
        [DispId(21)]
        void LastReplacedLine([MarshalAs(UnmanagedType.BStr)] ref string ReplacedLine, short position);
        
        /// <summary>
        /// LastActiveWord hands back seven results through ref arguments, mixing shorts, BSTRs and
        /// an int. Over IDispatch these are matched by position, so reordering or retyping any of
        /// them would give the component values in the wrong slots even though the C# still
        /// compiles.
        /// </summary>
        [DispId(22)]
        void LastActiveWord(ref short Iscode, [MarshalAs(UnmanagedType.BStr)] ref string Word, [MarshalAs(UnmanagedType.BStr)] ref string Code, [MarshalAs(UnmanagedType.BStr)] ref string Delimiter, ref short ActiveW, ref short ActiveC, ref int AwID, short position);
        
        /// <summary>
        /// Same shape as LastActiveWord without the Delimiter string: six ref values plus a
        /// by-value position.
        /// </summary>
        [DispId(23)]
        void LastNestedAW(ref short Iscode, [MarshalAs(UnmanagedType.BStr)] ref string Word, [MarshalAs(UnmanagedType.BStr)] ref string Code, ref short ActiveW, ref short ActiveC, ref int AwID, short position);
        
        /// <summary>
        /// field and ID go in by value, and FieldResult is the only output, read from the ref
        /// string once the call returns.
        /// </summary>
        [DispId(24)]
        void FetchID([MarshalAs(UnmanagedType.BStr)] string field, int ID, [MarshalAs(UnmanagedType.BStr)] ref string FieldResult);
        
        /// <summary>
        /// UnmanagedType.Struct on an object parameter marshals it as a VARIANT, so IDArray can
        /// carry any VARIANT the component writes. If the component places a SAFEARRAY in it, the
        /// caller receives a managed Array, so check the runtime type before casting. size is a ref
        /// int and can be updated as well.
        /// </summary>
        [DispId(25)]
        void Fetch([MarshalAs(UnmanagedType.BStr)] string field, [MarshalAs(UnmanagedType.BStr)] string what, ref int size, [MarshalAs(UnmanagedType.Struct)] ref object IDArray);
        
        [DispId(26)]
        void SendString([MarshalAs(UnmanagedType.BStr)] string String);
        
        [DispId(27)]
        void SendScript([MarshalAs(UnmanagedType.BStr)] string Script);
        
        [DispId(28)]
        void ExecuteCode([MarshalAs(UnmanagedType.BStr)] string Code);
        
        [DispId(29)]
        void ExecuteWord([MarshalAs(UnmanagedType.BStr)] string Word);
        
        [DispId(30)]
        void ExecuteID(int ID);
        
        [DispId(31)]
        void CheckAW(int ID);

        /// <summary>
        /// AddAW takes seventeen positional arguments. The strings go as BSTR, CodeActive,
        /// WordActive and DialogSettings as 16-bit shorts, and Xid, Flags and ID as 32-bit ints.
        /// Dispatch matches them by position, so the order here and in AWControlClass must stay
        /// exactly as listed.
        /// </summary>
        [DispId(32)]
        void AddAW([MarshalAs(UnmanagedType.BStr)] string Code, short CodeActive, [MarshalAs(UnmanagedType.BStr)] string Word, short WordActive, [MarshalAs(UnmanagedType.BStr)] string Action, [MarshalAs(UnmanagedType.BStr)] string Description, [MarshalAs(UnmanagedType.BStr)] string Type, [MarshalAs(UnmanagedType.BStr)] string Editor, int Xid, [MarshalAs(UnmanagedType.BStr)] string Signature, int Flags, [MarshalAs(UnmanagedType.BStr)] string Group, [MarshalAs(UnmanagedType.BStr)] string Icon, [MarshalAs(UnmanagedType.BStr)] string About, short DialogSettings, int ID, [MarshalAs(UnmanagedType.BStr)] string Location);

        [DispId(33)]
        void GenericMethod([MarshalAs(UnmanagedType.BStr)] string GenericString, int GenericLong, short NumEvent);

        [DispId(34)]
        void RegisteredAgents([MarshalAs(UnmanagedType.Struct)] ref object Agents);
        
        /// <summary>
        /// Fetch2 is Fetch without the IDArray VARIANT. field and what are sent by value, and size
        /// alone is passed by reference, so it is the only value the component can hand back
        /// through this call.
        /// </summary>
        [DispId(35)]
        void Fetch2([MarshalAs(UnmanagedType.BStr)] string field, [MarshalAs(UnmanagedType.BStr)] string what, ref int size);
        
        [DispId(36)]
        void CloseAgent([MarshalAs(UnmanagedType.BStr)] string AgentName, short Parameter, int Password);
        
        [DispId(37)]
        void NotifyAWMonitorThatActionPadIsNotActive();
        
        /// <summary>
        /// Flags and Wordbases both come back through ref, so one call yields both an int and a
        /// string.
        /// </summary>
        [DispId(38)]
        void GetMenuFlags(ref int Flags, [MarshalAs(UnmanagedType.BStr)] ref string Wordbases);
        
        /// <summary>
        /// Apart from property getters, GetMenuInfo is the only member that returns a value, a BSTR
        /// converted to a managed string. Flags is also in/out, so a single call can both read and
        /// update it.
        /// </summary>
        [DispId(39)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetMenuInfo(ref int Flags);
        
        [DispId(40)]
        void RunMenuCommand(int CmdId);
    }


    /// <summary>
    /// CoClass AWControlClass
    /// </summary>
    [ComImport()]
    [Guid("2D861F0E-4386-41EF-85DD-5817E8422376")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("AWCONTROLLib._DAWControlEvents\0\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl)]
    public class AWControlClass : _DAWControl {
        
        /// <summary>
        /// ClassInterfaceType.None means no separate class interface is produced, so _DAWControl is
        /// the only route into the object. The ComSourceInterfaces string ends in two null
        /// characters because the attribute reads a null-separated list of event interface names,
        /// here only _DAWControlEvents.
        /// </summary>
        [DispId(10)]
        public virtual extern string Version {
            // The members have no body. MethodImplOptions.InternalCall with MethodCodeType.Runtime
            // tells the CLR to supply the implementation, which forwards the call to the COM
            // object under the given DispId. Each accessor repeats the property's DispId because
            // get and set are separate methods at runtime, and it must stay equal to the
            // property's and to _DAWControl's.
            [DispId(10)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(10)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        
        [DispId(11)]
        public virtual extern string AWDirectory {
            [DispId(11)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(11)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        
        [DispId(12)]
        public virtual extern string CurrentUser {
            [DispId(12)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(12)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        
        [DispId(13)]
        public virtual extern string CurrentProfile {
            [DispId(13)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(13)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// Each method mirrors its _DAWControl counterpart as a public virtual member implementing
        /// the interface. Calling through either the class or the interface reaches the same DispId
        /// on the same object.
        /// </summary>
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Register([MarshalAs(UnmanagedType.BStr)] string AgentName);
        
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void UnRegister([MarshalAs(UnmanagedType.BStr)] string AgentName);
        
        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void FeedbackMessage([MarshalAs(UnmanagedType.BStr)] string Message);
        
        [DispId(17)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void MrIBeamState(short State);
        
        /// <summary>
        /// As in _DAWControl, the ref arguments carry the component's values back, so the caller's
        /// variables hold the results once the call returns.
        /// </summary>
        [DispId(18)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void LastWord([MarshalAs(UnmanagedType.BStr)] ref string Word, [MarshalAs(UnmanagedType.BStr)] ref string Delimiter, ref short UseAWDelimiters, short position);
        
        [DispId(19)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void LastLine([MarshalAs(UnmanagedType.BStr)] ref string Line, short position);

        [DispId(20)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void LastReplacedWord([MarshalAs(UnmanagedType.BStr)] ref string ReplacedWord, short position);
        
        [DispId(21)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void LastReplacedLine([MarshalAs(UnmanagedType.BStr)] ref string ReplacedLine, short position);
        
        [DispId(22)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void LastActiveWord(ref short Iscode, [MarshalAs(UnmanagedType.BStr)] ref string Word, [MarshalAs(UnmanagedType.BStr)] ref string Code, [MarshalAs(UnmanagedType.BStr)] ref string Delimiter, ref short ActiveW, ref short ActiveC, ref int AwID, short position);
        
        [DispId(23)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void LastNestedAW(ref short Iscode, [MarshalAs(UnmanagedType.BStr)] ref string Word, [MarshalAs(UnmanagedType.BStr)] ref string Code, ref short ActiveW, ref short ActiveC, ref int AwID, short position);
        
        [DispId(24)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void FetchID([MarshalAs(UnmanagedType.BStr)] string field, int ID, [MarshalAs(UnmanagedType.BStr)] ref string FieldResult);
        
        [DispId(25)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Fetch([MarshalAs(UnmanagedType.BStr)] string field, [MarshalAs(UnmanagedType.BStr)] string what, ref int size, [MarshalAs(UnmanagedType.Struct)] ref object IDArray);
        
        [DispId(26)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SendString([MarshalAs(UnmanagedType.BStr)] string String);
        
        [DispId(27)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SendScript([MarshalAs(UnmanagedType.BStr)] string Script);
        
        [DispId(28)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ExecuteCode([MarshalAs(UnmanagedType.BStr)] string Code);
        
        [DispId(29)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ExecuteWord([MarshalAs(UnmanagedType.BStr)] string Word);
        
        [DispId(30)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ExecuteID(int ID);
        
        [DispId(31)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void CheckAW(int ID);

        /// <summary>
        /// The class and the interface each keep their own copy of this long signature. Editing one
        /// without the other stops the class from implementing _DAWControl, which the compiler
        /// reports, but a matching change to both with a wrong order is not caught.
        /// </summary>
        [DispId(32)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void AddAW([MarshalAs(UnmanagedType.BStr)] string Code, short CodeActive, [MarshalAs(UnmanagedType.BStr)] string Word, short WordActive, [MarshalAs(UnmanagedType.BStr)] string Action, [MarshalAs(UnmanagedType.BStr)] string Description, [MarshalAs(UnmanagedType.BStr)] string Type, [MarshalAs(UnmanagedType.BStr)] string Editor, int Xid, [MarshalAs(UnmanagedType.BStr)] string Signature, int Flags, [MarshalAs(UnmanagedType.BStr)] string Group, [MarshalAs(UnmanagedType.BStr)] string Icon, [MarshalAs(UnmanagedType.BStr)] string About, short DialogSettings, int ID, [MarshalAs(UnmanagedType.BStr)] string Location);

        [DispId(33)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GenericMethod([MarshalAs(UnmanagedType.BStr)] string GenericString, int GenericLong, short NumEvent);
        
        /// <summary>
        /// Agents is a VARIANT passed by reference, so the component can replace the caller's
        /// object with a value of any VARIANT type. Inspect its runtime type before using it.
        /// </summary>
        [DispId(34)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void RegisteredAgents([MarshalAs(UnmanagedType.Struct)] ref object Agents);
        
        [DispId(35)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Fetch2([MarshalAs(UnmanagedType.BStr)] string field, [MarshalAs(UnmanagedType.BStr)] string what, ref int size);
        
        [DispId(36)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void CloseAgent([MarshalAs(UnmanagedType.BStr)] string AgentName, short Parameter, int Password);
        
        /// <summary>
        /// This takes no arguments and returns nothing. A caller sees only the call itself, plus an
        /// exception if the component returns a failure HRESULT.
        /// </summary>
        [DispId(37)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void NotifyAWMonitorThatActionPadIsNotActive();
        
        [DispId(38)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetMenuFlags(ref int Flags, [MarshalAs(UnmanagedType.BStr)] ref string Wordbases);
        
        [DispId(39)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetMenuInfo(ref int Flags);
        
        /// <summary>
        /// CmdId is passed by value as a 32-bit int. This is the highest DispId in use, so any
        /// member added to both declarations needs a number not taken between 10 and 40, and one
        /// the component itself recognises.
        /// </summary>
        [DispId(40)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void RunMenuCommand(int CmdId);
    }
}
