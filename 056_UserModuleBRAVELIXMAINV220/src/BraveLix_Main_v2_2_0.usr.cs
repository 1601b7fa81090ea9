/*
 * Connects a control-system logic module to a BraveLix.Main.Broker. The MIXERID, MIXERTYPE, PORT
 * and IP parameters configure the broker, the INIT, CONNECT, POLL and DEBUGON inputs become broker
 * calls, and broker callbacks are copied onto the digital, analog and string outputs.
 * LogosSplusInitialize builds the signal objects and attaches the input handlers, and
 * LogosSimplSharpInitialize creates the broker. FunctionMain waits for the framework to finish
 * initializing and then hooks the seven broker callbacks to the ON methods. Every broker call
 * passes MIXERID as an int, and only INIT hands the port and IP to the broker.
 */
using System;

using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;
using Crestron.SimplSharp;

namespace UserModule_BRAVELIX_MAIN_V2_2_0
{
    /// <summary>
    /// Exposes a SIMPL+ module whose inputs forward to a single BraveLix broker and whose
    /// outputs are driven by callbacks from that broker.
    /// </summary>
    public class UserModuleClass_BRAVELIX_MAIN_V2_2_0 : SplusObject
    {
        /// <summary>
        /// Static, so one lock object is shared by every instance of this module class rather than
        /// one per instance.
        /// </summary>
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        // Class Wide Constants
        const uint MIXERTYPE__Parameter__ = 10;
        /// <summary>
        /// MIXERTYPE and these three parameters use indices 10 to 13, apart from the input and
        /// output indices below, which start again at 0 within each signal kind.
        /// </summary>
        const uint MIXERID__Parameter__ = 11;
        const uint PORT__Parameter__ = 12;
        const uint IP__Parameter__ = 13;
        const uint INIT__DigitalInput__ = 0;
        const uint CONNECT__DigitalInput__ = 1;
        const uint POLL__DigitalInput__ = 2;
        const uint DEBUGON__DigitalInput__ = 3;
        const uint INITCOMPLETE__DigitalOutput__ = 0;
        /// <summary>
        /// Analog and string outputs share one numbered run: CONNECTIONSTATE takes 0 as the only
        /// analog output, and the five string outputs take 1 to 5.
        /// </summary>
        const uint CONNECTIONSTATE__AnalogSerialOutput__ = 0;
        const uint MSG__AnalogSerialOutput__ = 1;
        const uint PROTOVER__AnalogSerialOutput__ = 2;
        const uint PARAMSETVER__AnalogSerialOutput__ = 3;
        const uint MODELNAME__AnalogSerialOutput__ = 4;
        const uint FIRMWAREVERSION__AnalogSerialOutput__ = 5;
        
        // Class Wide Member Variables
        private Crestron.Logos.SplusObjects.UShortParameter MIXERTYPE;
        private Crestron.Logos.SplusObjects.UShortParameter MIXERID;
        private Crestron.Logos.SplusObjects.UShortParameter PORT;
        private Crestron.Logos.SplusObjects.StringParameter IP;
        private Crestron.Logos.SplusObjects.DigitalInput INIT;
        private Crestron.Logos.SplusObjects.DigitalInput CONNECT;
        private Crestron.Logos.SplusObjects.DigitalInput POLL;
        private Crestron.Logos.SplusObjects.DigitalInput DEBUGON;
        private Crestron.Logos.SplusObjects.DigitalOutput INITCOMPLETE;
        private Crestron.Logos.SplusObjects.AnalogOutput CONNECTIONSTATE;
        private Crestron.Logos.SplusObjects.StringOutput MSG;
        private Crestron.Logos.SplusObjects.StringOutput PROTOVER;
        private Crestron.Logos.SplusObjects.StringOutput PARAMSETVER;
        private Crestron.Logos.SplusObjects.StringOutput MODELNAME;
        private Crestron.Logos.SplusObjects.StringOutput FIRMWAREVERSION;
        
        /// <summary>
        /// Created in LogosSimplSharpInitialize and called by every input handler; this class sets
        /// its callback properties only in FunctionMain.
        /// </summary>
        private BraveLix.Main.Broker MIXER;
        
        /// <summary>
        /// SplusNVRAM declares no members of its own; LogosSplusInitialize also publishes this
        /// instance through the base NVRAM property.
        /// </summary>
        private SplusNVRAM _SplusNVRAM;
        
        // Delegate Functions
        
        // Event Handler Functions
        
        object INIT_OnPush_0 ( Object __EventInfo__ )
        
        { 
            // The framework passes the signal event as a plain object, and the cast gives the
            // arguments that the start code and ObjectFinallyHandler need.
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                // Paired with ObjectFinallyHandler in the finally block, which runs whether or not
                // the broker call throws; the returned context is not read here.
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                // Parameter values are ushort and are widened to int. Initialize takes MIXERID
                // first and MIXERTYPE second, the reverse of their declaration order, and IP is
                // passed as text. Example: MIXERID 1, MIXERTYPE 2 and PORT 5000 give Initialize(1,
                // 2, 5000, ip).
                MIXER . Initialize ( (int)( MIXERID  .Value ) , (int)( MIXERTYPE  .Value ) , (int)( PORT  .Value ) , IP .ToString() ) ; 
                // After Initialize, the current levels of DEBUGON and CONNECT are applied, because
                // their own handlers run only on a push or release. An input that is already high
                // when INIT is pushed would otherwise not be acted on.
                if ( Functions.TestForTrue  ( ( DEBUGON  .Value)  ) ) 
                    { MIXER . SetDebugOn ( (int)( MIXERID  .Value ) ) ; }
                ; 
                if ( Functions.TestForTrue  ( ( CONNECT  .Value)  ) ) 
                    { MIXER . Connect ( (int)( MIXERID  .Value ) ) ; }
                ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            // Returning this satisfies the handler signature; exceptions stop at
            // ObjectCatchHandler instead of leaving the method.
            return this;
        }
        
        object CONNECT_OnPush_1 ( Object __EventInfo__ )
        
        { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                // Nothing here checks that INIT has run first; the port and IP reach the broker
                // only through INIT_OnPush_0.
                MIXER . Connect ( (int)( MIXERID  .Value ) ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
        }
        
        object CONNECT_OnRelease_2 ( Object __EventInfo__ )
        
        { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                // Together with the push handler, this makes the broker connection follow the
                // CONNECT level: going high connects and going low disconnects.
                MIXER . Disconnect ( (int)( MIXERID  .Value ) ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
        }
        
        object POLL_OnPush_3 ( Object __EventInfo__ )
        
        { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                // Each push triggers exactly one Poll; holding POLL high does not repeat it, since
                // POLL has no release handler and no loop.
                MIXER . Poll ( (int)( MIXERID  .Value ) ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
        }
        
        object DEBUGON_OnPush_4 ( Object __EventInfo__ )
        
        { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                // DEBUGON works like CONNECT: push turns broker debugging on and the release
                // handler below turns it off.
                MIXER . SetDebugOn ( (int)( MIXERID  .Value ) ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
        }
        
        object DEBUGON_OnRelease_5 ( Object __EventInfo__ )
        
        { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                MIXER . SetDebugOff ( (int)( MIXERID  .Value ) ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
        }
        
        /// <summary>
        /// Called by the broker through OnInitComplete; STATE is written to the digital output as
        /// given, with no range check.
        /// </summary>
        public void ONINITCOMPLETE ( ushort STATE )
        {
            try
            {
                // Uses the start code meant for calls that arrive from C# delegates rather than
                // from signal events. There is no catch block, so an exception goes back to the
                // broker's call once ObjectFinallyHandler has run.
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                INITCOMPLETE  .Value = (ushort) ( STATE ) ; 
                
                
            }
            finally { ObjectFinallyHandler(); }
            
        }
        
    /// <summary>
    /// STATE is copied straight to the analog output, so the output shows the broker's own
    /// numbering; for example, a callback with 2 sets CONNECTIONSTATE to 2.
    /// </summary>
    public void ONCONNECTIONSTATE ( ushort STATE )
    {
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            CONNECTIONSTATE  .Value = (ushort) ( STATE ) ; 
            
            
        }
        finally { ObjectFinallyHandler(); }
        
    }
    
/// <summary>
/// Converts the SimplSharpString to text and pushes it to the MSG output with UpdateValue, once per
/// callback.
/// </summary>
public void ONMSG ( SimplSharpString STR )
    {
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            MSG  .UpdateValue ( STR  .ToString() ) ; 
            
            
        }
        finally { ObjectFinallyHandler(); }
        
    }
    
/// <summary>
/// The parameter named MSG hides the MSG output field in this method and the three below it. Inside
/// them, MSG is the incoming text, and only PROTOVER is updated here.
/// </summary>
public void ONPROTOKOLLVERSION ( SimplSharpString MSG )
    {
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            PROTOVER  .UpdateValue ( MSG  .ToString() ) ; 
            
            
        }
        finally { ObjectFinallyHandler(); }
        
    }
    
/// <summary>
/// Same pattern as the other string callbacks: each call overwrites FIRMWAREVERSION with the
/// broker's text.
/// </summary>
public void ONFIRMWAREVERSION ( SimplSharpString MSG )
    {
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            FIRMWAREVERSION  .UpdateValue ( MSG  .ToString() ) ; 
            
            
        }
        finally { ObjectFinallyHandler(); }
        
    }
    
/// <summary>
/// Each call overwrites PARAMSETVER with the broker's text.
/// </summary>
public void ONPARAMSETVERSION ( SimplSharpString MSG )
    {
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            PARAMSETVER  .UpdateValue ( MSG  .ToString() ) ; 
            
            
        }
        finally { ObjectFinallyHandler(); }
        
    }
    
/// <summary>
/// Each call overwrites MODELNAME with the broker's text.
/// </summary>
public void ONMODELNAME ( SimplSharpString MSG )
    {
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            MODELNAME  .UpdateValue ( MSG  .ToString() ) ; 
            
            
        }
        finally { ObjectFinallyHandler(); }
        
    }
    
    
/// <summary>
/// Runs after the signal objects and the broker exist; it blocks in WaitForInitializationComplete
/// and only then sets the broker's seven callback properties.
/// </summary>
public override object FunctionMain (  object __obj__ ) 
    { 
        try
        {
            SplusExecutionContext __context__ = SplusFunctionMainStartCode();
            WaitForInitializationComplete();
            // Each assignment uses = with a new delegate, so it replaces any handler already
            // stored on that member rather than adding to it.
            MIXER . OnInitComplete = new BraveLix.Main.DelegateUshort( ONINITCOMPLETE ) ; 
            MIXER . OnConnectionState = new BraveLix.Main.DelegateUshort( ONCONNECTIONSTATE ) ; 
            MIXER . OnFirmwareVersion = new BraveLix.Main.DelegateString( ONFIRMWAREVERSION ) ; 
            // The broker's OnProtokollVersion feeds the PROTOVER output through
            // ONPROTOKOLLVERSION.
            MIXER . OnProtokollVersion = new BraveLix.Main.DelegateString( ONPROTOKOLLVERSION ) ; 
            MIXER . OnParamSetVersion = new BraveLix.Main.DelegateString( ONPARAMSETVERSION ) ; 
            MIXER . OnModelName = new BraveLix.Main.DelegateString( ONMODELNAME ) ; 
            MIXER . OnMsg = new BraveLix.Main.DelegateString( ONMSG ) ; 
            
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler(); }
        return __obj__;
    }
    
    /// <summary>
    /// Creates each signal object with its index constant and registers it in the matching base
    /// list under that index, then adds the parameters and attaches the input handlers.
    /// </summary>
    public override void LogosSplusInitialize()
    {
        _SplusNVRAM = new SplusNVRAM( this );
        
        INIT = new Crestron.Logos.SplusObjects.DigitalInput( INIT__DigitalInput__, this );
        m_DigitalInputList.Add( INIT__DigitalInput__, INIT );
        
        CONNECT = new Crestron.Logos.SplusObjects.DigitalInput( CONNECT__DigitalInput__, this );
        m_DigitalInputList.Add( CONNECT__DigitalInput__, CONNECT );
        
        POLL = new Crestron.Logos.SplusObjects.DigitalInput( POLL__DigitalInput__, this );
        m_DigitalInputList.Add( POLL__DigitalInput__, POLL );
        
        DEBUGON = new Crestron.Logos.SplusObjects.DigitalInput( DEBUGON__DigitalInput__, this );
        m_DigitalInputList.Add( DEBUGON__DigitalInput__, DEBUGON );
        
        INITCOMPLETE = new Crestron.Logos.SplusObjects.DigitalOutput( INITCOMPLETE__DigitalOutput__, this );
        m_DigitalOutputList.Add( INITCOMPLETE__DigitalOutput__, INITCOMPLETE );
        
        CONNECTIONSTATE = new Crestron.Logos.SplusObjects.AnalogOutput( CONNECTIONSTATE__AnalogSerialOutput__, this );
        m_AnalogOutputList.Add( CONNECTIONSTATE__AnalogSerialOutput__, CONNECTIONSTATE );
        
        MSG = new Crestron.Logos.SplusObjects.StringOutput( MSG__AnalogSerialOutput__, this );
        m_StringOutputList.Add( MSG__AnalogSerialOutput__, MSG );
        
        PROTOVER = new Crestron.Logos.SplusObjects.StringOutput( PROTOVER__AnalogSerialOutput__, this );
        m_StringOutputList.Add( PROTOVER__AnalogSerialOutput__, PROTOVER );
        
        PARAMSETVER = new Crestron.Logos.SplusObjects.StringOutput( PARAMSETVER__AnalogSerialOutput__, this );
        m_StringOutputList.Add( PARAMSETVER__AnalogSerialOutput__, PARAMSETVER );
        
        MODELNAME = new Crestron.Logos.SplusObjects.StringOutput( MODELNAME__AnalogSerialOutput__, this );
        m_StringOutputList.Add( MODELNAME__AnalogSerialOutput__, MODELNAME );
        
        FIRMWAREVERSION = new Crestron.Logos.SplusObjects.StringOutput( FIRMWAREVERSION__AnalogSerialOutput__, this );
        m_StringOutputList.Add( FIRMWAREVERSION__AnalogSerialOutput__, FIRMWAREVERSION );
        
        
        
        MIXERTYPE = new Crestron.Logos.SplusObjects.UShortParameter( MIXERTYPE__Parameter__, this );
        m_ParameterList.Add( MIXERTYPE__Parameter__, MIXERTYPE );
        MIXERID = new Crestron.Logos.SplusObjects.UShortParameter( MIXERID__Parameter__, this );
        m_ParameterList.Add( MIXERID__Parameter__, MIXERID );
        PORT = new Crestron.Logos.SplusObjects.UShortParameter( PORT__Parameter__, this );
        m_ParameterList.Add( PORT__Parameter__, PORT );
        IP = new Crestron.Logos.SplusObjects.StringParameter( IP__Parameter__, this );
        m_ParameterList.Add( IP__Parameter__, IP );
        
        
        // CONNECT and DEBUGON get both push and release handlers, so their broker state tracks the
        // input level; INIT and POLL react to a push only.
        INIT.OnDigitalPush.Add( new InputChangeHandlerWrapper( INIT_OnPush_0, false ) );
        CONNECT.OnDigitalPush.Add( new InputChangeHandlerWrapper( CONNECT_OnPush_1, false ) );
        CONNECT.OnDigitalRelease.Add( new InputChangeHandlerWrapper( CONNECT_OnRelease_2, false ) );
        POLL.OnDigitalPush.Add( new InputChangeHandlerWrapper( POLL_OnPush_3, false ) );
        DEBUGON.OnDigitalPush.Add( new InputChangeHandlerWrapper( DEBUGON_OnPush_4, false ) );
        DEBUGON.OnDigitalRelease.Add( new InputChangeHandlerWrapper( DEBUGON_OnRelease_5, false ) );
        
        _SplusNVRAM.PopulateCustomAttributeList( true );
        
        // The base NVRAM property receives the same structure created at the start of this method.
        NVRAM = _SplusNVRAM;
        
    }
    
    /// <summary>
    /// Creates the broker; FunctionMain needs MIXER to be non-null when it assigns the callbacks,
    /// and every input handler dereferences it.
    /// </summary>
    public override void LogosSimplSharpInitialize()
    {
        MIXER  = new BraveLix.Main.Broker();
        
        
    }
    
    /// <summary>
    /// Passes the instance name, reference ID and string encoding unchanged to the SplusObject
    /// base.
    /// </summary>
    public UserModuleClass_BRAVELIX_MAIN_V2_2_0 ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
    
    
    /// <summary>
    /// Returns 1 for null and 0 otherwise, the same int-for-bool form that the wrapper classes
    /// below use.
    /// </summary>
    public int IsNull ( object obj ){ return (obj == null) ? 1 : 0; }
    
    
    [SplusStructAttribute(-1, true, false)]
    public class SplusNVRAM : SplusStructureBase
    {
    
        public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
        
        
    }
    /// <summary>
    /// Wraps CEvent so that Reset, Set and Wait report success as 1 or 0 instead of bool; Wait
    /// takes its timeout in milliseconds.
    /// </summary>
    public class __CEvent__ : CEvent
    {
        public __CEvent__() {}
        public void Close() { base.Close(); }
        public int Reset() { return base.Reset() ? 1 : 0; }
        public int Set() { return base.Set() ? 1 : 0; }
        public int Wait( int timeOutInMs ) { return base.Wait( timeOutInMs ) ? 1 : 0; }
    }
    /// <summary>
    /// Applies the same conversion to CMutex: WaitForMutex returns 1 when the wait succeeds and 0
    /// otherwise.
    /// </summary>
    public class __CMutex__ : CMutex
    {
        public __CMutex__() {}
        public void Close() { base.Close(); }
        public void ReleaseMutex() { base.ReleaseMutex(); }
        public int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
    }
}
}
