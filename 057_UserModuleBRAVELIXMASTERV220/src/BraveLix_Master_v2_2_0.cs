/*
 * Bridges SIMPL signals to a BraveLix.Modules.Master object held in MODUL. The signals and their
 * handlers are built in LogosSplusInitialize, and MODUL is built in LogosSimplSharpInitialize.
 * FunctionMain then waits for initialization and hooks four callbacks from MODUL to the output
 * signals. An INIT push passes the MIXERID parameter to MODUL.Initialize. Pushes, releases and
 * level changes on the two-element input arrays go to MODUL with the element's 1-based index, and
 * MODUL reports state back through the callbacks.
 */
using System;
using Crestron.SimplSharp;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;

namespace UserModule_BRAVELIX_MASTER_V2_2_0
{
    /// <summary>
    /// Connects two master on inputs and two level inputs to a BraveLix master module and sends
    /// its state back to 1-based feedback arrays.
    /// </summary>
    public class UserModuleClass_BRAVELIX_MASTER_V2_2_0 : SplusObject
    {
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        
        /// <summary>
        /// Signal numbers are counted separately for each signal kind, so digital input 0, analog
        /// input 0 and both outputs numbered 0 do not clash; the arrays take the numbers that
        /// follow, e.g. MASTERON uses digital inputs 1 and 2.
        /// </summary>
        const uint MIXERID__Parameter__ = 10;
        const uint INIT__DigitalInput__ = 0;
        const uint MASTERON__DigitalInput__ = 1;
        const uint MASTERLEVEL__AnalogSerialInput__ = 0;
        const uint INITCOMPLETE__DigitalOutput__ = 0;
        const uint MASTERON_FB__DigitalOutput__ = 1;
        const uint MSG__AnalogSerialOutput__ = 0;
        const uint MASTERLEVEL_FB__AnalogSerialOutput__ = 1;
        UShortParameter MIXERID;
        DigitalInput INIT;
        InOutArray<DigitalInput> MASTERON;
        InOutArray<AnalogInput> MASTERLEVEL;
        DigitalOutput INITCOMPLETE;
        InOutArray<DigitalOutput> MASTERON_FB;
        StringOutput MSG;
        InOutArray<AnalogOutput> MASTERLEVEL_FB;
        
        /// <summary>
        /// Created in LogosSimplSharpInitialize; every input handler and callback goes through this
        /// single instance.
        /// </summary>
        BraveLix.Modules.Master MODUL;
        
        SplusNVRAM _SplusNVRAM;
        
        /// <summary>
        /// The parameter value is widened to int before it is passed, so the full ushort range, 0
        /// to 65535, reaches Initialize unchanged.
        /// </summary>
        private object INIT_OnPush_0 ( Object __EventInfo__ )
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode( __SignalEventArg__ );
                __context__.SourceCodeLine = 58;
                MODUL . Initialize (  (int) ( MIXERID.Value)  ) ; 
                
            }
            catch ( Exception __e__ ) { ObjectCatchHandler( __e__ ) ; }
            finally { ObjectFinallyHandler( __SignalEventArg__ ); }
            return this;
            
        }
        
        private object MASTERON_OnPush_1 ( Object __EventInfo__ )
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode( __SignalEventArg__ );
                ushort I = 0;
                
                
                __context__.SourceCodeLine = 63;
                // The arrays are filled at indices 1 and 2, so the index passed on is 1 or 2,
                // never 0.
                I = (ushort)( Functions.GetLastModifiedArrayIndex( __SignalEventArg__ ) ) ; 
                __context__.SourceCodeLine = 64;
                // A push always reports state 1; MASTERON_OnRelease_2 reports 0, so the pair keeps
                // MODUL in step with the held state of each input.
                MODUL . ChangeModulMasterOn (  (int) ( I ) , (int)( 1 ) ) ; 
                
            }
            catch ( Exception __e__ ) { ObjectCatchHandler( __e__ ) ; }
            finally { ObjectFinallyHandler( __SignalEventArg__ ); }
            return this;
            
        }
        
        private object MASTERON_OnRelease_2 ( Object __EventInfo__ )
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode( __SignalEventArg__ );
                ushort I = 0;
                
                
                __context__.SourceCodeLine = 69;
                I = (ushort)( Functions.GetLastModifiedArrayIndex( __SignalEventArg__ ) ) ; 
                __context__.SourceCodeLine = 70;
                MODUL . ChangeModulMasterOn (  (int) ( I ) , (int)( 0 ) ) ; 
                
            }
            catch ( Exception __e__ ) { ObjectCatchHandler( __e__ ) ; }
            finally { ObjectFinallyHandler( __SignalEventArg__ ); }
            return this;
            
        }
        
        private object MASTERLEVEL_OnChange_3 ( Object __EventInfo__ )
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode( __SignalEventArg__ );
                ushort I = 0;
                
                
                __context__.SourceCodeLine = 76;
                I = (ushort)( Functions.GetLastModifiedArrayIndex( __SignalEventArg__ ) ) ; 
                __context__.SourceCodeLine = 77;
                // The level is read as a signed IntValue from the element that changed, so MODUL
                // gets the same index and that element's current value in one call.
                MODUL . ChangeModulMasterLevel (  (int) ( I ) , (int)( MASTERLEVEL[ I ] .IntValue ) ) ; 
                
            }
            catch ( Exception __e__ ) { ObjectCatchHandler( __e__ ) ; }
            finally { ObjectFinallyHandler( __SignalEventArg__ ); }
            return this;
            
        }
        
    /// <summary>
    /// Invoked by MODUL through OnInitComplete; STATE drives INITCOMPLETE directly, so any nonzero
    /// value sets the output high.
    /// </summary>
    public void ONINITCOMPLETE ( ushort STATE )
    {
        // These callbacks have only a finally block, so an exception thrown here goes back to the
        // code in MODUL that invoked the delegate.
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            __context__.SourceCodeLine = 85;
            INITCOMPLETE  .Value = (ushort) ( STATE ) ; 
            
        }
        finally { ObjectFinallyHandler(); }
        
    }
    
    
    public void ONMSG ( SimplSharpString STR )
    {
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            __context__.SourceCodeLine = 89;
            // The SimplSharpString is turned into a plain string before the output is updated.
            MSG  .UpdateValue ( STR.ToString()  ) ; 
            
        }
        finally { ObjectFinallyHandler(); }
        
    }
    
    
    public void ONMASTERON ( ushort MASTER , ushort STATE )
    {
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            __context__.SourceCodeLine = 93;
            // MASTER is used as the array index directly, so it must be 1 or 2 to address a
            // populated element.
            MASTERON_FB [ MASTER]  .Value = (ushort) ( STATE ) ; 
            
        }
        finally { ObjectFinallyHandler(); }
        
    }
    
    
    public void ONMASTERLEVEL ( ushort MASTER , short LEVEL )
    {
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            __context__.SourceCodeLine = 97;
            // The signed level is cast to ushort, so negative values wrap: -1 becomes 65535 and
            // -32768 becomes 32768 on the feedback output.
            MASTERLEVEL_FB [ MASTER]  .Value = (ushort) ( LEVEL ) ; 
            
        }
        finally { ObjectFinallyHandler(); }
        
    }
    
    
    public override object FunctionMain (  object __obj__ )
    {
        try
        {
            SplusExecutionContext __context__ = SplusFunctionMainStartCode();
            __context__.SourceCodeLine = 104;
            // Callbacks are assigned only after initialization has finished, so signal objects
            // already exist before MODUL can write to them.
            WaitForInitializationComplete ( ) ; 
            __context__.SourceCodeLine = 105;
            // Each method is cast to the delegate type MODUL exposes; the parameter lists must
            // match, e.g. ONMASTERLEVEL takes (ushort, short).
            MODUL . OnInitComplete = (BraveLix.Main.DelegateUshort) ( ONINITCOMPLETE ) ; 
            __context__.SourceCodeLine = 106;
            MODUL . OnMsg = (BraveLix.Main.DelegateString) ( ONMSG ) ; 
            __context__.SourceCodeLine = 107;
            MODUL . OnMasterOn = (BraveLix.Main.DelegateDoubleUshort) ( ONMASTERON ) ; 
            __context__.SourceCodeLine = 108;
            MODUL . OnMasterLevel = (BraveLix.Main.DelegateUshortShort) ( ONMASTERLEVEL ) ; 
            
            
        }
        catch ( Exception __e__ ) { ObjectCatchHandler( __e__ ) ; }
        finally { ObjectFinallyHandler( ); }
        return __obj__;
    }
    
    
    /// <summary>
    /// Declares no fields, so nothing is kept in nonvolatile memory for this module.
    /// </summary>
    [SplusStructAttribute(-1, true, false)]
    public class SplusNVRAM : SplusStructureBase
    {
    
        public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
        
        
    };
    
    public override void LogosSplusInitialize()
    {
        _SplusNVRAM = new SplusNVRAM( this );
        
        INIT = new DigitalInput( INIT__DigitalInput__, this );
        m_DigitalInputList.Add( INIT__DigitalInput__, INIT );
        
        // InOutArray is 1-based here, so elements are stored at i+1 while signal numbers use i,
        // e.g. i=1 stores element 2 as digital input 2.
        MASTERON = new InOutArray<DigitalInput>( 2, this );
        for( uint i = 0; i < 2; i++ )
        {
            // The second argument is the array's base signal number, shared by both elements,
            // which lets the array identify which of its elements changed.
            MASTERON[i+1] = new DigitalInput( MASTERON__DigitalInput__ + i, MASTERON__DigitalInput__, this );
            m_DigitalInputList.Add( MASTERON__DigitalInput__ + i, MASTERON[i+1] );
        }
        
        
        INITCOMPLETE = new DigitalOutput( INITCOMPLETE__DigitalOutput__, this );
        m_DigitalOutputList.Add( INITCOMPLETE__DigitalOutput__, INITCOMPLETE );
        
        MASTERON_FB = new InOutArray<DigitalOutput>( 2, this );
        for( uint i = 0; i < 2; i++ )
        {
            MASTERON_FB[i+1] = new DigitalOutput( MASTERON_FB__DigitalOutput__ + i, this );
            m_DigitalOutputList.Add( MASTERON_FB__DigitalOutput__ + i, MASTERON_FB[i+1] );
        }
        
        
        MASTERLEVEL = new InOutArray<AnalogInput>( 2, this );
        for( uint i = 0; i < 2; i++ )
        {
            // Level inputs take analog numbers 0 and 1, since INIT uses a digital number and the
            // level array has its own numbering.
            MASTERLEVEL[i+1] = new AnalogInput( MASTERLEVEL__AnalogSerialInput__ + i, MASTERLEVEL__AnalogSerialInput__, this );
            m_AnalogInputList.Add( MASTERLEVEL__AnalogSerialInput__ + i, MASTERLEVEL[i+1] );
        }
        
        
        MASTERLEVEL_FB = new InOutArray<AnalogOutput>( 2, this );
        for( uint i = 0; i < 2; i++ )
        {
            MASTERLEVEL_FB[i+1] = new AnalogOutput( MASTERLEVEL_FB__AnalogSerialOutput__ + i, this );
            m_AnalogOutputList.Add( MASTERLEVEL_FB__AnalogSerialOutput__ + i, MASTERLEVEL_FB[i+1] );
        }
        
        
        // MSG gets string output 0, which is separate from analog outputs 1 and 2 used by
        // MASTERLEVEL_FB.
        MSG = new StringOutput( MSG__AnalogSerialOutput__, this );
        m_StringOutputList.Add( MSG__AnalogSerialOutput__, MSG );
        
        MIXERID = new UShortParameter( MIXERID__Parameter__, this );
        m_ParameterList.Add( MIXERID__Parameter__, MIXERID );
        
        
        // INIT reacts only to pushes; releasing it does nothing.
        INIT.OnDigitalPush.Add( new InputChangeHandlerWrapper( INIT_OnPush_0, false ) );
        
        // Both elements share one push handler and one release handler, which tell elements apart
        // through the last modified array index.
        for( uint i = 0; i < 2; i++ )
            MASTERON[i+1].OnDigitalPush.Add( new InputChangeHandlerWrapper( MASTERON_OnPush_1, false ) );
            
        for( uint i = 0; i < 2; i++ )
            MASTERON[i+1].OnDigitalRelease.Add( new InputChangeHandlerWrapper( MASTERON_OnRelease_2, false ) );
            
        // Only level changes are wired; there is no handler that sends the current levels to MODUL
        // at startup.
        for( uint i = 0; i < 2; i++ )
            MASTERLEVEL[i+1].OnAnalogChange.Add( new InputChangeHandlerWrapper( MASTERLEVEL_OnChange_3, true ) );
            
        // The NVRAM structure is registered and attached to the base class only after all signals
        // are in place.
        _SplusNVRAM.PopulateCustomAttributeList( true );
        
        NVRAM = _SplusNVRAM;
        
    }
    
    public override void LogosSimplSharpInitialize()
    {
        // Runs separately from signal setup; the callbacks stay unassigned until FunctionMain
        // runs.
        MODUL = new BraveLix.Modules.Master();
        
        
    }
    
    public UserModuleClass_BRAVELIX_MASTER_V2_2_0 ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
    
    
    /// <summary>
    /// Returns an int flag rather than a bool, 1 for null and 0 otherwise, to match the other
    /// helpers here.
    /// </summary>
    public int IsNull( object obj ){ return ( (obj == null) ? 1 : 0 ) ; }
    
    
    /// <summary>
    /// Wraps CEvent so that each bool result becomes 1 or 0, e.g. a Wait that times out returns 0.
    /// </summary>
    public class __CEvent__ : CEvent
    {
        public __CEvent__() : base() {}
        public void Close() { base.Close(); }
        public int Reset() { return base.Reset() ? 1 : 0; }
        public int Set() { return base.Set() ? 1 : 0; }
        public int Wait( int timeOutInMs ) { return base.Wait( timeOutInMs ) ? 1 : 0; }
    }
    /// <summary>
    /// Wraps CMutex in the same way, with WaitForMutex returning 1 when the mutex was acquired and
    /// 0 otherwise.
    /// </summary>
    public class __CMutex__ : CMutex
    {
        public __CMutex__() : base() {}
        public void Close() { base.Close(); }
        public void ReleaseMutex() { base.ReleaseMutex(); }
        public int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
    }
}
}
