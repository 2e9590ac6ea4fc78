/*
 * Hosts a COM control in Windows Forms by deriving from AxHost and forwarding every property and
 * method call to the underlying control object. AttachInterfaces casts the hosted object to
 * _DAWControl and stores it in ocx, and each wrapper member throws InvalidActiveXStateException
 * while ocx is still null. For the reverse direction, CreateSink builds an
 * AxAWControlEventMulticaster and connects it to the control's _DAWControlEvents connection point.
 * The COM control then calls the multicaster, which packs the arguments into a small event object
 * and calls the matching internal RaiseOn method on AxAWControl, which raises the public .NET
 * event. CreateSink passes ocx to the connection, so it needs AttachInterfaces to have succeeded
 * first.
 */
namespace AxAWCONTROLLib
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using AWCONTROLLib;
    
    
    /// <summary>
    /// LastWordEvent is the event the designer picks when the control is double-clicked; the Clsid
    /// attribute carries the same class id string that the constructor passes to AxHost, and the
    /// two must stay identical.
    /// </summary>
    [DefaultEvent("LastWordEvent")]
    [AxHost.Clsid("{2d861f0e-4386-41ef-85dd-5817e8422376}")]
    [DesignTimeVisible(true)]
    public class AxAWControl : AxHost
    {
        
        /// <summary>
        /// Stays null until AttachInterfaces succeeds; every property and method below checks it
        /// before touching the COM object, and CreateSink hands it to the connection point.
        /// </summary>
        private AWCONTROLLib._DAWControl ocx;
        
        /// <summary>
        /// Sink object that receives the COM event calls; it is created in CreateSink and the field
        /// holds a reference next to the cookie that connects it.
        /// </summary>
        private AxAWControlEventMulticaster eventMulticaster;
        
        /// <summary>
        /// Handle for the event connection; it is assigned only if the connection in CreateSink
        /// succeeds, and DetachSink calls Disconnect on it.
        /// </summary>
        private ConnectionPointCookie cookie;
        
        /// <summary>
        /// Constructor
        /// </summary>
        public AxAWControl() : 
                base("2d861f0e-4386-41ef-85dd-5817e8422376")
        {
        }

        /// <summary>
        /// DispId 10 is the dispatch id the COM control uses for this property; Hidden keeps the
        /// designer from writing the value into generated form code, so it is set only at run time.
        /// </summary>
        [DispId(10)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string Version
        {
            // Reading before the COM object is attached, for example before the control is
            // created, throws rather than returning a default value.
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Version", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // No value is cached here; each read goes across to the COM object.
                return this.ocx.Version;
            }
            // The setter makes the same null check, reporting PropertySet instead of PropertyGet
            // as the kind of access that failed.
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Version", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The string is passed through unchanged; any validation happens inside the COM
                // control, not in this wrapper.
                this.ocx.Version = value;
            }
        }
        
        /// <summary>
        /// DispId 11; like Version it is hidden from designer serialization and throws until the
        /// COM object is attached.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(11)]
        public virtual string AWDirectory
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AWDirectory", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // Forwarded straight to the COM object with no caching or conversion.
                return this.ocx.AWDirectory;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AWDirectory", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // Passed through as given; this wrapper does not check for null or empty strings.
                this.ocx.AWDirectory = value;
            }
        }
        
        /// <summary>
        /// DispId 12; same guard and pass-through pattern as the other string properties.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(12)]
        public virtual string CurrentUser
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("CurrentUser", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // Each read asks the COM object again, so the value reflects its current state.
                return this.ocx.CurrentUser;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("CurrentUser", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The COM control receives the value unchanged.
                this.ocx.CurrentUser = value;
            }
        }
        
        /// <summary>
        /// DispId 13; same guard and pass-through pattern as the other string properties.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(13)]
        public virtual string CurrentProfile
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("CurrentProfile", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // Forwarded straight to the COM object.
                return this.ocx.CurrentProfile;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("CurrentProfile", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The COM control receives the value unchanged.
                this.ocx.CurrentProfile = value;
            }
        }
        
        #region Event handlers for events defined in the _DAWControlEvents interface
        /// <summary>
        /// Each of these nine events is raised only by its matching internal RaiseOn method, which
        /// the multicaster calls when the COM control fires the event of the same name; nothing
        /// fires while the sink is disconnected.
        /// </summary>
        public event _DAWControlEvents_LastWordEventHandler LastWordEvent;
        
        public event _DAWControlEvents_LastLineEventHandler LastLineEvent;
        
        public event _DAWControlEvents_LastReplacedWordEventHandler LastReplacedWordEvent;
        
        public event _DAWControlEvents_LastReplacedLineEventHandler LastReplacedLineEvent;
        
        /// <summary>
        /// Raised with the string the COM control passes to the multicaster's AWExecuted method.
        /// </summary>
        public event _DAWControlEvents_AWExecutedEventHandler AWExecuted;
        
        public event _DAWControlEvents_CommandTagEventHandler CommandTag;
        
        public event _DAWControlEvents_ExecuteCommandEventHandler ExecuteCommand;
        
        /// <summary>
        /// Its argument object carries both a string and an int, unlike the single-string events
        /// above.
        /// </summary>
        public event _DAWControlEvents_AWMessageEventHandler AWMessage;
        
        /// <summary>
        /// Carries a string, an int and a short, the same shape as the parameters of GenericMethod.
        /// </summary>
        public event _DAWControlEvents_GenericEventHandler Generic;
        #endregion

        /// <summary>
        /// GetMenuFlags
        /// </summary>
        /// <param name="flags">flags</param>
        /// <param name="wordbases">wordbases</param>
        public virtual void GetMenuFlags(ref int flags, ref string wordbases)
        {
            // The same guard opens every method: it uses MethodInvoke as the access kind and names
            // the method in the exception.
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetMenuFlags", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Both arguments are passed by reference, so whatever the COM method writes back ends
            // up in the caller's variables after the call returns.
            this.ocx.GetMenuFlags(ref flags, ref wordbases);
        }
        
        /// <summary>
        /// GetMenuInfo
        /// </summary>
        /// <param name="flags">flags</param>
        public virtual string GetMenuInfo(ref int flags)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetMenuInfo", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Returns the COM method's string result, and flags may also be updated in place
            // through the ref parameter.
            return this.ocx.GetMenuInfo(ref flags);
        }
        
        /// <summary>
        /// RunMenuCommand
        /// </summary>
        /// <param name="cmdId">cmdId</param>
        public virtual void RunMenuCommand(int cmdId)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("RunMenuCommand", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The command id is passed on without any range check in this wrapper.
            this.ocx.RunMenuCommand(cmdId);
        }
        
        /// <summary>
        /// Register
        /// </summary>
        /// <param name="agentName">agentName</param>
        public virtual void Register(string agentName)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("Register", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The agent name goes to the COM object as given; a null string is not checked here.
            this.ocx.Register(agentName);
        }
        
        /// <summary>
        /// UnRegister
        /// </summary>
        /// <param name="agentName">agentName</param>
        public virtual void UnRegister(string agentName)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("UnRegister", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Same pass-through as Register, with the same name argument.
            this.ocx.UnRegister(agentName);
        }
        
        /// <summary>
        /// FeedbackMessage
        /// </summary>
        /// <param name="message">message</param>
        public virtual void FeedbackMessage(string message)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("FeedbackMessage", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The message string is forwarded unchanged.
            this.ocx.FeedbackMessage(message);
        }
        
        /// <summary>
        /// MrIBeamState
        /// </summary>
        /// <param name="state">state</param>
        public virtual void MrIBeamState(short state)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("MrIBeamState", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The value is a 16-bit short, matching the COM signature; callers holding an int must
            // convert it first.
            this.ocx.MrIBeamState(state);
        }
        
        /// <summary>
        /// LastWord
        /// </summary>
        /// <param name="word">word</param>
        /// <param name="delimiter">delimiter</param>
        /// <param name="useAWDelimiters">useAWDelimiters</param>
        /// <param name="position">position</param>
        public virtual void LastWord(ref string word, ref string delimiter, ref short useAWDelimiters, short position)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("LastWord", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Word, delimiter and useAWDelimiters are ref, so the COM method can fill them in;
            // position is passed by value only.
            this.ocx.LastWord(ref word, ref delimiter, ref useAWDelimiters, position);
        }
        
        /// <summary>
        /// LastLine
        /// </summary>
        /// <param name="line">line</param>
        /// <param name="position">position</param>
        public virtual void LastLine(ref string line, short position)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("LastLine", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The line is returned through the ref parameter rather than as a return value.
            this.ocx.LastLine(ref line, position);
        }
        
        /// <summary>
        /// LastReplacedWord
        /// </summary>
        /// <param name="replacedWord">replacedWord</param>
        /// <param name="position">position</param>
        public virtual void LastReplacedWord(ref string replacedWord, short position)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("LastReplacedWord", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The result comes back through replacedWord; position goes in by value.
            this.ocx.LastReplacedWord(ref replacedWord, position);
        }

        /// <summary>
        /// LastReplacedLine
        /// </summary>
        /// <param name="replacedLine">replacedLine</param>
        /// <param name="position">position</param>
        public virtual void LastReplacedLine(ref string replacedLine, short position)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("LastReplacedLine", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Same ref-out pattern as LastReplacedWord, applied to a whole line.
            this.ocx.LastReplacedLine(ref replacedLine, position);
        }
        
        /// <summary>
        /// LastActiveWord
        /// </summary>
        /// <param name="iscode">iscode</param>
        /// <param name="word">word</param>
        /// <param name="code">code</param>
        /// <param name="delimiter">delimiter</param>
        /// <param name="activeW">activeW</param>
        /// <param name="activeC">activeC</param>
        /// <param name="awID">awID</param>
        /// <param name="position">position</param>
        public virtual void LastActiveWord(ref short iscode, ref string word, ref string code, ref string delimiter, ref short activeW, ref short activeC, ref int awID, short position)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("LastActiveWord", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Seven of the eight arguments are ref and may be overwritten by the COM method; only
            // position is input-only, so callers must pass variables, not constants, for the rest.
            this.ocx.LastActiveWord(ref iscode, ref word, ref code, ref delimiter, ref activeW, ref activeC, ref awID, position);
        }

        /// <summary>
        /// LastNestedAW
        /// </summary>
        /// <param name="iscode">iscode</param>
        /// <param name="word">word</param>
        /// <param name="code">code</param>
        /// <param name="activeW">activeW</param>
        /// <param name="activeC">activeC</param>
        /// <param name="awID">awID</param>
        /// <param name="position">position</param>
        public virtual void LastNestedAW(ref short iscode, ref string word, ref string code, ref short activeW, ref short activeC, ref int awID, short position)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("LastNestedAW", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Same shape as LastActiveWord without the delimiter argument; the order of the ref
            // arguments must match the COM signature exactly.
            this.ocx.LastNestedAW(ref iscode, ref word, ref code, ref activeW, ref activeC, ref awID, position);
        }

        /// <summary>
        /// FetchID
        /// </summary>
        /// <param name="field">field</param>
        /// <param name="iD">iD</param>
        /// <param name="fieldResult">fieldResult</param>
        public virtual void FetchID(string field, int iD, ref string fieldResult)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("FetchID", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The field name and id go in by value, and the result is written back into
            // fieldResult.
            this.ocx.FetchID(field, iD, ref fieldResult);
        }
        
        /// <summary>
        /// Fetch
        /// </summary>
        /// <param name="field">field</param>
        /// <param name="what">what</param>
        /// <param name="size">size</param>
        /// <param name="iDArray">iDArray</param>
        public virtual void Fetch(string field, string what, ref int size, ref object iDArray)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("Fetch", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The id array is passed as a ref object, the COM variant form, so callers must cast
            // whatever comes back; size is also written back by reference.
            this.ocx.Fetch(field, what, ref size, ref iDArray);
        }

        /// <summary>
        /// SendString
        /// </summary>
        /// <param name="string">string</param>
        public virtual void SendString(string @string)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SendString", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The parameter is named with the verbatim identifier @string because string is a C#
            // keyword.
            this.ocx.SendString(@string);
        }
        
        /// <summary>
        /// SendScript
        /// </summary>
        /// <param name="script">script</param>
        public virtual void SendScript(string script)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SendScript", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The script text is forwarded unchanged.
            this.ocx.SendScript(script);
        }
        
        /// <summary>
        /// ExecuteCode
        /// </summary>
        /// <param name="code">code</param>
        public virtual void ExecuteCode(string code)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ExecuteCode", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The code string is forwarded unchanged.
            this.ocx.ExecuteCode(code);
        }
        
        /// <summary>
        /// ExecuteWord
        /// </summary>
        /// <param name="word">word</param>
        public virtual void ExecuteWord(string word)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ExecuteWord", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The word string is forwarded unchanged.
            this.ocx.ExecuteWord(word);
        }
        
        /// <summary>
        /// ExecuteID
        /// </summary>
        /// <param name="iD">iD</param>
        public virtual void ExecuteID(int iD)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ExecuteID", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The id is forwarded without any check in this wrapper.
            this.ocx.ExecuteID(iD);
        }
        
        /// <summary>
        /// CheckAW
        /// </summary>
        /// <param name="iD">iD</param>
        public virtual void CheckAW(int iD)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("CheckAW", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The id is forwarded without any check in this wrapper.
            this.ocx.CheckAW(iD);
        }
        
        /// <summary>
        /// AddAW
        /// </summary>
        /// <param name="code">code</param>
        /// <param name="codeActive">codeActive</param>
        /// <param name="word">word</param>
        /// <param name="wordActive">wordActive</param>
        /// <param name="action">action</param>
        /// <param name="description">description</param>
        /// <param name="type">type</param>
        /// <param name="editor">editor</param>
        /// <param name="xid">xid</param>
        /// <param name="signature">signature</param>
        /// <param name="flags">flags</param>
        /// <param name="group">group</param>
        /// <param name="icon">icon</param>
        /// <param name="about">about</param>
        /// <param name="dialogSettings">dialogSettings</param>
        /// <param name="iD">iD</param>
        /// <param name="location">location</param>
        public virtual void AddAW(string code, short codeActive, string word, short wordActive, string action, string description, string type, string editor, int xid, string signature, int flags, string group, string icon, string about, short dialogSettings, int iD, string location)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("AddAW", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // All seventeen arguments are passed positionally in the COM signature's order;
            // several neighbouring parameters are plain strings, so swapping two of them still
            // compiles but sends values to the wrong fields.
            this.ocx.AddAW(code, codeActive, word, wordActive, action, description, type, editor, xid, signature, flags, group, icon, about, dialogSettings, iD, location);
        }
        
        /// <summary>
        /// GenericMethod
        /// </summary>
        /// <param name="genericString">genericString</param>
        /// <param name="genericLong">genericLong</param>
        /// <param name="numEvent">numEvent</param>
        public virtual void GenericMethod(string genericString, int genericLong, short numEvent)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GenericMethod", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The three arguments have the same types and order as the Generic event, a string, an
            // int and a short.
            this.ocx.GenericMethod(genericString, genericLong, numEvent);
        }
        
        /// <summary>
        /// RegisteredAgents
        /// </summary>
        /// <param name="agents">agents</param>
        public virtual void RegisteredAgents(ref object agents)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("RegisteredAgents", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The agent list comes back through a ref object, the variant form, and callers must
            // cast it.
            this.ocx.RegisteredAgents(ref agents);
        }
        
        /// <summary>
        /// Fetch2
        /// </summary>
        /// <param name="field">field</param>
        /// <param name="what">what</param>
        /// <param name="size">size</param>
        public virtual void Fetch2(string field, string what, ref int size)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("Fetch2", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Unlike Fetch, there is no array argument here; only size is written back by
            // reference.
            this.ocx.Fetch2(field, what, ref size);
        }
        
        /// <summary>
        /// CloseAgent
        /// </summary>
        /// <param name="agentName">agentName</param>
        /// <param name="parameter">parameter</param>
        /// <param name="password">password</param>
        public virtual void CloseAgent(string agentName, short parameter, int password)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("CloseAgent", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // All three arguments are passed by value, and the int password is forwarded as given.
            this.ocx.CloseAgent(agentName, parameter, password);
        }

        /// <summary>
        /// NotifyAWMonitorThatActionPadIsNotActive
        /// </summary>
        public virtual void NotifyAWMonitorThatActionPadIsNotActive()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("NotifyAWMonitorThatActionPadIsNotActive", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Takes no arguments and is forwarded only after the same null guard as the other
            // methods.
            this.ocx.NotifyAWMonitorThatActionPadIsNotActive();
        }
        
        /// <summary>
        /// AxHost calls this to connect events; any exception is swallowed, so if the connection
        /// fails the control still works but none of the nine events will fire.
        /// </summary>
        protected override void CreateSink()
        {
            try
            {
                // The multicaster keeps a back reference to this control so it can call the
                // internal RaiseOn methods.
                this.eventMulticaster = new AxAWControlEventMulticaster(this);
                // Finds the _DAWControlEvents connection point on the COM object and registers the
                // multicaster with it; the interface type must be the one the multicaster
                // implements, or the connection fails and the swallowed exception leaves cookie
                // null.
                this.cookie = new ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(AWCONTROLLib._DAWControlEvents));
            }
            catch (System.Exception)
            {
            }
        }
        
        /// <summary>
        /// AxHost calls this to disconnect the event sink; errors are ignored so teardown
        /// continues.
        /// </summary>
        protected override void DetachSink()
        {
            try
            {
                // If CreateSink never assigned cookie, this throws a NullReferenceException, which
                // the catch below absorbs.
                this.cookie.Disconnect();
            }
            catch (System.Exception)
            {
            }
        }
        
        /// <summary>
        /// AxHost calls this once the hosted object exists; the typed reference stored here is what
        /// every wrapper member uses.
        /// </summary>
        protected override void AttachInterfaces()
        {
            try
            {
                // If the object does not support _DAWControl, the cast throws and the exception is
                // swallowed, leaving ocx null so later calls throw InvalidActiveXStateException.
                this.ocx = ((AWCONTROLLib._DAWControl)(this.GetOcx()));
            }
            catch (System.Exception)
            {
            }
        }
        
        /// <summary>
        /// The null check means an event with no subscribers is skipped rather than throwing;
        /// sender is whatever the multicaster passes, which is this control.
        /// </summary>
        internal void RaiseOnLastWordEvent(object sender, _DAWControlEvents_LastWordEvent e)
        {
            if ((this.LastWordEvent != null))
            {
                this.LastWordEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Same null-checked raise pattern as RaiseOnLastWordEvent.
        /// </summary>
        internal void RaiseOnLastLineEvent(object sender, _DAWControlEvents_LastLineEvent e)
        {
            if ((this.LastLineEvent != null))
            {
                this.LastLineEvent(sender, e);
            }
        }
        
        internal void RaiseOnLastReplacedWordEvent(object sender, _DAWControlEvents_LastReplacedWordEvent e)
        {
            if ((this.LastReplacedWordEvent != null))
            {
                this.LastReplacedWordEvent(sender, e);
            }
        }
        
        internal void RaiseOnLastReplacedLineEvent(object sender, _DAWControlEvents_LastReplacedLineEvent e)
        {
            if ((this.LastReplacedLineEvent != null))
            {
                this.LastReplacedLineEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Called only from the multicaster's AWExecuted method in this file.
        /// </summary>
        internal void RaiseOnAWExecuted(object sender, _DAWControlEvents_AWExecutedEvent e)
        {
            if ((this.AWExecuted != null))
            {
                this.AWExecuted(sender, e);
            }
        }
        
        internal void RaiseOnCommandTag(object sender, _DAWControlEvents_CommandTagEvent e)
        {
            if ((this.CommandTag != null))
            {
                this.CommandTag(sender, e);
            }
        }
        
        internal void RaiseOnExecuteCommand(object sender, _DAWControlEvents_ExecuteCommandEvent e)
        {
            if ((this.ExecuteCommand != null))
            {
                this.ExecuteCommand(sender, e);
            }
        }
        
        /// <summary>
        /// The argument object carries the message and the extra int from the COM call.
        /// </summary>
        internal void RaiseOnAWMessage(object sender, _DAWControlEvents_AWMessageEvent e)
        {
            if ((this.AWMessage != null))
            {
                this.AWMessage(sender, e);
            }
        }
        
        /// <summary>
        /// Forwards the three-field Generic argument object to subscribers.
        /// </summary>
        internal void RaiseOnGeneric(object sender, _DAWControlEvents_GenericEvent e)
        {
            if ((this.Generic != null))
            {
                this.Generic(sender, e);
            }
        }
    }
    
    /// <summary>
    /// _DAWControlEvents_LastWordEvent
    /// </summary>
    public class _DAWControlEvents_LastWordEvent
    {
        /// <summary>
        /// The event argument classes use public fields instead of deriving from EventArgs; the
        /// multicaster does not read them after raising, so a handler that changes a field does not
        /// send anything back to the COM control.
        /// </summary>
        public string word;
        
        /// <summary>
        /// The string is stored as received, and it can be null if the COM side sends none.
        /// </summary>
        public _DAWControlEvents_LastWordEvent(string word)
        {
            this.word = word;
        }
    }
    
    /// <summary>
    /// _DAWControlEvents_LastLineEvent
    /// </summary>
    public class _DAWControlEvents_LastLineEvent
    {
        public string line;
        
        public _DAWControlEvents_LastLineEvent(string line)
        {
            this.line = line;
        }
    }
    
    /// <summary>
    /// _DAWControlEvents_LastReplacedWordEvent
    /// </summary>
    public class _DAWControlEvents_LastReplacedWordEvent
    {
        public string replacedWord;
        
        public _DAWControlEvents_LastReplacedWordEvent(string replacedWord)
        {
            this.replacedWord = replacedWord;
        }
    }
    
    /// <summary>
    /// _DAWControlEvents_LastReplacedLineEvent
    /// </summary>
    public class _DAWControlEvents_LastReplacedLineEvent
    {
        public string replacedLine;
        
        public _DAWControlEvents_LastReplacedLineEvent(string replacedLine)
        {
            this.replacedLine = replacedLine;
        }
    }

    /// <summary>
    /// _DAWControlEvents_AWExecutedEvent
    /// </summary>
    public class _DAWControlEvents_AWExecutedEvent
    {
        public string aWExecuted;
        
        public _DAWControlEvents_AWExecutedEvent(string aWExecuted)
        {
            this.aWExecuted = aWExecuted;
        }
    }
    
    /// <summary>
    /// _DAWControlEvents_CommandTagEvent
    /// </summary>
    public class _DAWControlEvents_CommandTagEvent
    {
        public string commandTag;
        
        public _DAWControlEvents_CommandTagEvent(string commandTag)
        {
            this.commandTag = commandTag;
        }
    }
    
    /// <summary>
    /// _DAWControlEvents_ExecuteCommandEvent
    /// </summary>
    public class _DAWControlEvents_ExecuteCommandEvent
    {
        public string parameter;
        
        public _DAWControlEvents_ExecuteCommandEvent(string parameter)
        {
            this.parameter = parameter;
        }
    }
    
    /// <summary>
    /// _DAWControlEvents_AWMessageEvent
    /// </summary>
    public class _DAWControlEvents_AWMessageEvent
    {
        public string message;
        
        /// <summary>
        /// Second value of the AWMessage event, stored next to the message exactly as the COM
        /// control sent it.
        /// </summary>
        public int extra;
        
        public _DAWControlEvents_AWMessageEvent(string message, int extra)
        {
            this.message = message;
            this.extra = extra;
        }
    }
    
    /// <summary>
    /// _DAWControlEvents_GenericEvent
    /// </summary>
    public class _DAWControlEvents_GenericEvent
    {
        public string genericString;
        
        /// <summary>
        /// Int and short companions to genericString, copied from the COM call without conversion.
        /// </summary>
        public int genericLong;
        
        public short numEvent;
        
        public _DAWControlEvents_GenericEvent(string genericString, int genericLong, short numEvent)
        {
            this.genericString = genericString;
            this.genericLong = genericLong;
            this.numEvent = numEvent;
        }
    }
    
    /// <summary>
    ///_DAWControlEvents_LastWordEventHandler 
    /// </summary>
    public delegate void _DAWControlEvents_LastWordEventHandler(object sender, _DAWControlEvents_LastWordEvent e);
    
    /// <summary>
    ///_DAWControlEvents_LastLineEventHandler 
    /// </summary>
    public delegate void _DAWControlEvents_LastLineEventHandler(object sender, _DAWControlEvents_LastLineEvent e);

    /// <summary>
    ///_DAWControlEvents_LastReplacedWordEventHandler 
    /// </summary>
    public delegate void _DAWControlEvents_LastReplacedWordEventHandler(object sender, _DAWControlEvents_LastReplacedWordEvent e);
    
    /// <summary>
    ///_DAWControlEvents_LastReplacedLineEventHandler 
    /// </summary>
    public delegate void _DAWControlEvents_LastReplacedLineEventHandler(object sender, _DAWControlEvents_LastReplacedLineEvent e);
    
    /// <summary>
    ///_DAWControlEvents_AWExecutedEventHandler 
    /// </summary>
    public delegate void _DAWControlEvents_AWExecutedEventHandler(object sender, _DAWControlEvents_AWExecutedEvent e);

    /// <summary>
    ///_DAWControlEvents_CommandTagEventHandler 
    /// </summary>
    public delegate void _DAWControlEvents_CommandTagEventHandler(object sender, _DAWControlEvents_CommandTagEvent e);
    
    /// <summary>
    ///_DAWControlEvents_ExecuteCommandEventHandler 
    /// </summary>
    public delegate void _DAWControlEvents_ExecuteCommandEventHandler(object sender, _DAWControlEvents_ExecuteCommandEvent e);

    /// <summary>
    ///_DAWControlEvents_AWMessageEventHandler 
    /// </summary>
    public delegate void _DAWControlEvents_AWMessageEventHandler(object sender, _DAWControlEvents_AWMessageEvent e);
    
    /// <summary>
    ///_DAWControlEvents_GenericEventHandler 
    /// </summary>
    public delegate void _DAWControlEvents_GenericEventHandler(object sender, _DAWControlEvents_GenericEvent e);
    
    /// <summary>
    /// ClassInterfaceType.None stops .NET from generating a class interface, so COM sees this
    /// object only through the _DAWControlEvents interface it implements.
    /// </summary>
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    public class AxAWControlEventMulticaster : AWCONTROLLib._DAWControlEvents
    {
        
        /// <summary>
        /// The control whose events this sink raises; it is set once in the constructor.
        /// </summary>
        private AxAWControl parent;
        
        /// <summary>
        /// Created by AxAWControl.CreateSink with the control itself as parent.
        /// </summary>
        public AxAWControlEventMulticaster(AxAWControl parent)
        {
            this.parent = parent;
        }
        
        /// <summary>
        /// OnLastWord
        /// </summary>
        /// <param name="word">word</param>
        public virtual void LastWord(string word)
        {
            // Each sink method wraps its arguments in a new event object and raises it with parent
            // as sender, so handlers see the hosting control rather than this sink.
            _DAWControlEvents_LastWordEvent e = new _DAWControlEvents_LastWordEvent(word);
            this.parent.RaiseOnLastWordEvent(parent, e);
        }
        
        /// <summary>
        /// OnLastLine
        /// </summary>
        /// <param name="line">line</param>
        public virtual void LastLine(string line)
        {
            // Same wrap-and-raise step for the LastLine event.
            _DAWControlEvents_LastLineEvent e = new _DAWControlEvents_LastLineEvent(line);
            this.parent.RaiseOnLastLineEvent(parent, e);
        }
        
        /// <summary>
        /// OnLastReplacedWord
        /// </summary>
        /// <param name="replacedWord">replacedWord</param>
        public virtual void LastReplacedWord(string replacedWord)
        {
            // Same wrap-and-raise step for the LastReplacedWord event.
            _DAWControlEvents_LastReplacedWordEvent e = new _DAWControlEvents_LastReplacedWordEvent(replacedWord);
            this.parent.RaiseOnLastReplacedWordEvent(parent, e);
        }
        
        /// <summary>
        /// OnLastReplacedLine
        /// </summary>
        /// <param name="replacedLine">replacedLine</param>
        public virtual void LastReplacedLine(string replacedLine)
        {
            // Same wrap-and-raise step for the LastReplacedLine event.
            _DAWControlEvents_LastReplacedLineEvent e = new _DAWControlEvents_LastReplacedLineEvent(replacedLine);
            this.parent.RaiseOnLastReplacedLineEvent(parent, e);
        }
        
        /// <summary>
        ///OnAWExecuted 
        /// </summary>
        /// <param name="aWExecuted">aWExecuted</param>
        public virtual void AWExecuted(string aWExecuted)
        {
            // Same wrap-and-raise step; the string becomes the aWExecuted field.
            _DAWControlEvents_AWExecutedEvent e = new _DAWControlEvents_AWExecutedEvent(aWExecuted);
            this.parent.RaiseOnAWExecuted(parent, e);
        }

        /// <summary>
        /// OnCommandTag
        /// </summary>
        /// <param name="commandTag">commandTag</param>
        public virtual void CommandTag(string commandTag)
        {
            // Same wrap-and-raise step for the CommandTag event.
            _DAWControlEvents_CommandTagEvent e = new _DAWControlEvents_CommandTagEvent(commandTag);
            this.parent.RaiseOnCommandTag(parent, e);
        }
        
        /// <summary>
        /// OnExecuteCommand
        /// </summary>
        /// <param name="parameter">parameter</param>
        public virtual void ExecuteCommand(string parameter)
        {
            // Same wrap-and-raise step; the string becomes the parameter field.
            _DAWControlEvents_ExecuteCommandEvent e = new _DAWControlEvents_ExecuteCommandEvent(parameter);
            this.parent.RaiseOnExecuteCommand(parent, e);
        }
        
        /// <summary>
        /// OnAWMessage
        /// </summary>
        /// <param name="message">message</param>
        /// <param name="extra">extra</param>
        public virtual void AWMessage(string message, int extra)
        {
            // Both values from the COM call, the message and the extra int, go into one argument
            // object.
            _DAWControlEvents_AWMessageEvent e = new _DAWControlEvents_AWMessageEvent(message, extra);
            this.parent.RaiseOnAWMessage(parent, e);
        }
        
        /// <summary>
        /// OnGeneric
        /// </summary>
        /// <param name="genericString">genericString</param>
        /// <param name="genericLong">genericLong</param>
        /// <param name="numEvent">numEvent</param>
        public virtual void Generic(string genericString, int genericLong, short numEvent)
        {
            // All three COM arguments are copied into the event object in the same order they
            // arrive.
            _DAWControlEvents_GenericEvent e = new _DAWControlEvents_GenericEvent(genericString, genericLong, numEvent);
            this.parent.RaiseOnGeneric(parent, e);
        }
    }
}
