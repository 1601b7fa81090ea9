/*
 * Connects a SIMPL+ style module's signals to a Dca object. INIT pushes, the eight on/off inputs
 * and the eight level inputs each call a method on MODUL. Dca answers through four delegates that
 * drive INITCOMPLETE, MSG and the eight on and level feedback outputs. LogosSimplSharpInitialize
 * creates MODUL, LogosSplusInitialize builds and registers the signals and attaches the input
 * handlers, and FunctionMain then hooks up the callbacks. The MIXERID and DCANMBRS parameters
 * reach Dca only when INIT is pushed.
 */
using System;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;
using Crestron.SimplSharp;
using BraveLix.Modules;
using BraveLix.Main;
using BraveLix;

namespace UserModule_BRAVELIX_DCA_V2_2_0
{
    public class UserModuleClass_BRAVELIX_DCA_V2_2_0 : SplusObject
    {
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        
        /// <summary>
        /// Parameter numbers 10 and 11 are the keys these two parameters get in m_ParameterList.
        /// </summary>
        const uint MIXERID__Parameter__ = 10;
        UShortParameter MIXERID;
        const uint DCANMBRS__Parameter__ = 11;
        UShortParameter DCANMBRS;
        
        const uint INIT__DigitalInput__ = 0;
        DigitalInput INIT;
        /// <summary>
        /// INIT takes digital input 0, so the eight DCAON inputs are numbered 1 to 8.
        /// </summary>
        const uint DCAON__DigitalInput__ = 1;
        const uint DCALEVEL__AnalogSerialInput__ = 0;
        const uint INITCOMPLETE__DigitalOutput__ = 0;
        DigitalOutput INITCOMPLETE;
        /// <summary>
        /// INITCOMPLETE takes digital output 0, so the eight on-feedback outputs are numbered 1 to
        /// 8.
        /// </summary>
        const uint DCAON_FB__DigitalOutput__ = 1;
        const uint MSG__AnalogSerialOutput__ = 0;
        StringOutput MSG;
        /// <summary>
        /// MSG takes analog/serial output 0, so the level feedback outputs are numbered 1 to 8,
        /// while the level inputs are numbered 0 to 7.
        /// </summary>
        const uint DCALEVEL_FB__AnalogSerialOutput__ = 1;
        InOutArray<DigitalInput> DCAON;
        InOutArray<AnalogInput> DCALEVEL;
        InOutArray<DigitalOutput> DCAON_FB;
        InOutArray<AnalogOutput> DCALEVEL_FB;
        /// <summary>
        /// MODUL is created in LogosSimplSharpInitialize, and its callbacks are assigned in
        /// FunctionMain.
        /// </summary>
        Dca MODUL;
        SplusNVRAM _SplusNVRAM = null;
        
        
        /// <summary>
        /// Any exception goes to ObjectCatchHandler, and ObjectFinallyHandler runs whether or not
        /// the call succeeds. The same pattern is used by every input handler below.
        /// </summary>
        object INIT_OnPush_0(Object __EventInfo__)
        
            { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                __context__.SourceCodeLine = 62;
                // The ushort parameter values always fit in Int32, so these casts cannot lose
                // data.
                MODUL.Initialize((Int32)( MIXERID.Value ), (Int32)( DCANMBRS.Value ));
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
    
        /// <summary>
        /// One handler serves all eight inputs. The arrays are filled at i+1, so the index starts
        /// at 1: pushing the third input passes (3, 1) to ChangeModulDcaOn.
        /// </summary>
        object DCAON_OnPush_1(Object __EventInfo__)
        
            { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                
                    
                    ushort __FN_D_push_arg__ = 0;
                    
                    
                    __context__.SourceCodeLine = 67;
                    __FN_D_push_arg__ = (ushort)( Functions.GetLastModifiedArrayIndex( __SignalEventArg__ ) ) ; 
                    __context__.SourceCodeLine = 68;
                    MODUL.ChangeModulDcaOn( (int)( __FN_D_push_arg__ ), (int)( 1 ) ) ; 
                
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
    
        /// <summary>
        /// Mirrors the push handler, but sends state 0 for the released input.
        /// </summary>
        object DCAON_OnRelease_2(Object __EventInfo__)
        
            { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                
                    
                    ushort __FN_R_push_arg__ = 0;
                    
                    
                    __context__.SourceCodeLine = 73;
                    __FN_R_push_arg__ = (ushort)( Functions.GetLastModifiedArrayIndex( __SignalEventArg__ ) ) ; 
                    __context__.SourceCodeLine = 74;
                    MODUL.ChangeModulDcaOn( (int)( __FN_R_push_arg__ ), (int)( 0 ) ) ; 
                
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
    
        /// <summary>
        /// The level is read back from the same array element that raised the change. This handler
        /// alone is registered with true instead of false.
        /// </summary>
        object DCALEVEL_OnChange_3(Object __EventInfo__)
        
            { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                
                    
                    ushort __FN_C_push_arg__ = 0;
                    
                    
                    __context__.SourceCodeLine = 79;
                    __FN_C_push_arg__ = (ushort)( Functions.GetLastModifiedArrayIndex( __SignalEventArg__ ) ) ; 
                    __context__.SourceCodeLine = 80;
                    MODUL.ChangeModulDcaLevel( (int)( __FN_C_push_arg__ ), (int)( DCALEVEL[ __FN_C_push_arg__ ] .IntValue ) ) ; 
                
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
    
    /// <summary>
    /// Called by Dca. There is no catch here, so an exception runs the finally block and then
    /// propagates back into Dca.
    /// </summary>
    public void ONINITCOMPLETE ( ushort STATE ) 
        { 
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            
            __context__.SourceCodeLine = 86;
            // For a nonzero STATE the output goes high, and for 0 it goes low.
            INITCOMPLETE  .Value = (ushort) ( STATE ) ; 
        }
        finally { ObjectFinallyHandler(); }
        
        }
        
    public void ONMSG ( SimplSharpString STR ) 
        { 
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            
            __context__.SourceCodeLine = 90;
            MSG  .UpdateValue ( STR.ToString()  ) ; 
        }
        finally { ObjectFinallyHandler(); }
        
        }
        
    /// <summary>
    /// DCA is used directly as an index into the 1-based, eight-element array, so only the values 1
    /// to 8 address a feedback output.
    /// </summary>
    public void ONDCAON ( ushort DCA, ushort STATE ) 
        { 
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            
            __context__.SourceCodeLine = 94;
            DCAON_FB[ DCA ]  .Value = (ushort) ( STATE ) ; 
        }
        finally { ObjectFinallyHandler(); }
        
        }
        
    public void ONDCALEVEL ( ushort DCA, short LEVEL ) 
        { 
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            
            __context__.SourceCodeLine = 98;
            // The cast from short to ushort keeps the bit pattern: a LEVEL of 100 stays 100, while
            // -1 becomes 65535.
            DCALEVEL_FB[ DCA ]  .Value = (ushort) ( LEVEL ) ; 
        }
        finally { ObjectFinallyHandler(); }
        
        }
        
    /// <summary>
    /// The delegates are assigned only after WaitForInitializationComplete returns. Dca callbacks
    /// can reach the outputs only after that point.
    /// </summary>
    public override Object FunctionMain (  Object __obj__ ) 
        { 
        try
        {
            SplusExecutionContext __context__ = SplusFunctionMainStartCode();
            
            
            __context__.SourceCodeLine = 108;
            WaitForInitializationComplete ( ) ; 
            __context__.SourceCodeLine = 109;
            MODUL . OnInitComplete  = new DelegateUshort( ONINITCOMPLETE );  
            __context__.SourceCodeLine = 110;
            MODUL . OnMsg  = new DelegateString( ONMSG );  
            __context__.SourceCodeLine = 111;
            MODUL . OnDcaOn  = new DelegateDoubleUshort( ONDCAON );  
            __context__.SourceCodeLine = 112;
            MODUL . OnDcaLevel  = new DelegateUshortShort( ONDCALEVEL );  
            
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler(); }
        return __obj__;
        }
        
    /// <summary>
    /// Every signal is created and added to its list, keyed by signal number, before any handler is
    /// attached. The handler loops therefore find all array elements filled.
    /// </summary>
    public override void LogosSplusInitialize()
    {
        _SplusNVRAM = new SplusNVRAM( this );
        
        INIT = new DigitalInput( INIT__DigitalInput__, this );
        m_DigitalInputList.Add( INIT__DigitalInput__, INIT );
        
        // An InOutArray of size 8 is addressed 1 to 8, which is why each loop writes element i+1
        // while numbering the signals from the base constant plus i.
        DCAON = new InOutArray<DigitalInput>( 8, this );
        for( uint i = 0; i < 8; i++ )
        {
            DCAON[i+1] = new DigitalInput( DCAON__DigitalInput__ + i, DCAON__DigitalInput__, this );
            m_DigitalInputList.Add( DCAON__DigitalInput__ + i, DCAON[i+1] );
        }
        
        INITCOMPLETE = new DigitalOutput( INITCOMPLETE__DigitalOutput__, this );
        m_DigitalOutputList.Add( INITCOMPLETE__DigitalOutput__, INITCOMPLETE );
        
        DCAON_FB = new InOutArray<DigitalOutput>( 8, this );
        for( uint i = 0; i < 8; i++ )
        {
            DCAON_FB[i+1] = new DigitalOutput( DCAON_FB__DigitalOutput__ + i, this );
            m_DigitalOutputList.Add( DCAON_FB__DigitalOutput__ + i, DCAON_FB[i+1] );
        }
        
        DCALEVEL = new InOutArray<AnalogInput>( 8, this );
        for( uint i = 0; i < 8; i++ )
        {
            DCALEVEL[i+1] = new AnalogInput( DCALEVEL__AnalogSerialInput__ + i, DCALEVEL__AnalogSerialInput__, this );
            m_AnalogInputList.Add( DCALEVEL__AnalogSerialInput__ + i, DCALEVEL[i+1] );
        }
        
        DCALEVEL_FB = new InOutArray<AnalogOutput>( 8, this );
        for( uint i = 0; i < 8; i++ )
        {
            DCALEVEL_FB[i+1] = new AnalogOutput( DCALEVEL_FB__AnalogSerialOutput__ + i, this );
            m_AnalogOutputList.Add( DCALEVEL_FB__AnalogSerialOutput__ + i, DCALEVEL_FB[i+1] );
        }
        
        MSG = new StringOutput( MSG__AnalogSerialOutput__, this );
        m_StringOutputList.Add( MSG__AnalogSerialOutput__, MSG );
        
        MIXERID = new UShortParameter( MIXERID__Parameter__, this );
        m_ParameterList.Add( MIXERID__Parameter__, MIXERID );
        
        DCANMBRS = new UShortParameter( DCANMBRS__Parameter__, this );
        m_ParameterList.Add( DCANMBRS__Parameter__, DCANMBRS );
        
        INIT.OnDigitalPush.Add( new InputChangeHandlerWrapper( INIT_OnPush_0, false ) );
        
        // Each of the eight inputs gets its own wrapper around the shared handler, which tells the
        // inputs apart with GetLastModifiedArrayIndex.
        for (uint i = 0; i < 8; i++)
            DCAON[i+1].OnDigitalPush.Add( new InputChangeHandlerWrapper( DCAON_OnPush_1, false ) );
        
        for (uint i = 0; i < 8; i++)
            DCAON[i+1].OnDigitalRelease.Add( new InputChangeHandlerWrapper( DCAON_OnRelease_2, false ) );
        
        for (uint i = 0; i < 8; i++)
            DCALEVEL[i+1].OnAnalogChange.Add( new InputChangeHandlerWrapper( DCALEVEL_OnChange_3, true ) );
            
        // SplusNVRAM declares no fields, so the attribute list it populates has nothing
        // module-specific in it.
        _SplusNVRAM.PopulateCustomAttributeList( true );
        
        NVRAM = _SplusNVRAM;
        
    }
    
    public override void LogosSimplSharpInitialize()
    {
        // Dca is constructed here, before FunctionMain assigns its delegates.
        MODUL = new Dca();
        
        
    }
    
    public UserModuleClass_BRAVELIX_DCA_V2_2_0 ( string InstanceName, string ReferenceID, CrestronStringEncoding nEncodingType ) : 
        base(InstanceName, ReferenceID, nEncodingType)
    {
    }
    
    /// <summary>
    /// Returns an int (1 for null, 0 otherwise) rather than a bool, the same 1/0 style the wrapper
    /// classes below use.
    /// </summary>
    public int IsNull(Object obj)
    { 
        return (obj == null) ? 1 : 0; 
    }
    
    [SplusStructAttribute(-1, true, false)]
    public class SplusNVRAM : SplusStructureBase
    {
    
        public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
        
    }
    
    /// <summary>
    /// Wraps CEvent so that Reset, Set and Wait report success as 1 and failure as 0: a Wait that
    /// times out returns 0.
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
    /// Wraps CMutex in the same way: WaitForMutex turns its bool result into 1 or 0.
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
