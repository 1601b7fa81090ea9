/*
 * Connects a SIMPL+ program to the mix send object held in MODUL, for eight channels. A push on
 * INIT calls Initialize with the three parameters. Pushes and releases on the eight on/off inputs,
 * and changes on the eight level inputs, are forwarded to MODUL with the 1-based index of the
 * element that fired. Feedback flows the other way: MODUL calls four delegates, assigned in
 * FunctionMain, which write INITCOMPLETE, MSG and the two eight-element feedback arrays. MODUL is
 * created in LogosSimplSharpInitialize and is used by every input handler.
 */
using System;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;
using Crestron.SimplSharp;
using Amib.Threading;
using UserModule_BRAVELIX_MIXSEND_V2_2_0;

namespace UserModule_BRAVELIX_MIXSEND_V2_2_0
{
    public class UserModuleClass_BRAVELIX_MIXSEND_V2_2_0 : SplusObject
    {
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        
        /// <summary>
        /// The one control object shared by all input handlers. It reports back only through the
        /// four delegates set in FunctionMain.
        /// </summary>
        BraveLix.Modules.MixSend MODUL;
        private SplusNVRAM _SplusNVRAM;
        /// <summary>
        /// The parameters are numbered 10 to 12, clear of the signal numbers. Digital inputs use 0
        /// for INIT and 1 to 8 for MIXSENDON, so each array base constant is the signal number of
        /// its first element.
        /// </summary>
        private const uint MIXERID__Parameter__ = 10;
        private const uint CHANNELNMBRS__Parameter__ = 11;
        private const uint MIXBUSNR__Parameter__ = 12;
        private const uint INIT__DigitalInput__ = 0;
        private const uint MIXSENDON__DigitalInput__ = 1;
        private const uint MIXSENDLEVEL__AnalogSerialInput__ = 0;
        private const uint INITCOMPLETE__DigitalOutput__ = 0;
        private const uint MIXSENDON_FB__DigitalOutput__ = 1;
        /// <summary>
        /// MSG takes serial output number 0, so the level feedback array starts at 1 and covers 1
        /// to 8. The level inputs start at 0 and cover 0 to 7.
        /// </summary>
        private const uint MSG__AnalogSerialOutput__ = 0;
        private const uint MIXSENDLEVEL_FB__AnalogSerialOutput__ = 1;
        private UShortParameter MIXERID;
        private UShortParameter CHANNELNMBRS;
        private UShortParameter MIXBUSNR;
        private DigitalInput INIT;
        private InOutArray<DigitalInput> MIXSENDON;
        private InOutArray<AnalogInput> MIXSENDLEVEL;
        private DigitalOutput INITCOMPLETE;
        private InOutArray<DigitalOutput> MIXSENDON_FB;
        private StringOutput MSG;
        private InOutArray<AnalogOutput> MIXSENDLEVEL_FB;
        private object INIT_OnPush_0(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                
                __context__.SourceCodeLine = 72;
                // The arguments go in the order mixer, bus, channel count. That differs from the
                // parameter numbering of 10, 12, 11, so keep this order if the parameters are
                // renumbered.
                MODUL . Initialize ( (int)( MIXERID  .Value ), (int)( MIXBUSNR  .Value ), (int)( CHANNELNMBRS  .Value ) ) ; 
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __SignalEventArg__ ); }
            return this;
            
        }
        
    private object MIXSENDON_OnPush_1(object __EventInfo__)
    {
        SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
            
                ushort __splus_local_bmixsendon = 0;
                
                
                __context__.SourceCodeLine = 77;
                // This gives the 1-based position of the element that fired. Pushing the third
                // MIXSENDON element yields 3, so the next call becomes ChangeModulMixSendOn(3, 1).
                __splus_local_bmixsendon = (ushort) ( Functions.GetLastModifiedArrayIndex( __SignalEventArg__ ) ) ; 
                __context__.SourceCodeLine = 78;
                MODUL . ChangeModulMixSendOn ( (int)( __splus_local_bmixsendon ), (int)( 1 ) ) ; 
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __SignalEventArg__ ); }
            return this;
            
        }
        
    private object MIXSENDON_OnRelease_2(object __EventInfo__)
    {
        SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
            
                ushort __splus_local_bmixsendon = 0;
                
                
                __context__.SourceCodeLine = 83;
                // This uses the same index lookup as the push handler but sends 0. Releasing
                // element 3 becomes ChangeModulMixSendOn(3, 0).
                __splus_local_bmixsendon = (ushort) ( Functions.GetLastModifiedArrayIndex( __SignalEventArg__ ) ) ; 
                __context__.SourceCodeLine = 84;
                MODUL . ChangeModulMixSendOn ( (int)( __splus_local_bmixsendon ), (int)( 0 ) ) ; 
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __SignalEventArg__ ); }
            return this;
            
        }
        
    private object MIXSENDLEVEL_OnChange_3(object __EventInfo__)
    {
        SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
            
                ushort __splus_local_bmixsendlevel = 0;
                
                
                __context__.SourceCodeLine = 89;
                // The index both names the channel and selects the element whose current value is
                // read. A value of 16384 on element 2 gives ChangeModulMixSendLevel(2, 16384).
                __splus_local_bmixsendlevel = (ushort) ( Functions.GetLastModifiedArrayIndex( __SignalEventArg__ ) ) ; 
                __context__.SourceCodeLine = 90;
                MODUL . ChangeModulMixSendLevel ( (int)( __splus_local_bmixsendlevel ), MIXSENDLEVEL[ __splus_local_bmixsendlevel ] .IntValue ) ; 
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __SignalEventArg__ ); }
            return this;
            
        }
        
    /// <summary>
    /// MODUL calls this method and the three below it. Unlike the input handlers, they have only
    /// try/finally, so an exception goes back to the caller inside MODUL after ObjectFinallyHandler
    /// runs.
    /// </summary>
    public void ONINITCOMPLETE ( ushort STATE )
        {
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            __context__.SourceCodeLine = 99;
            INITCOMPLETE  .Value = (ushort) ( STATE ) ; 
            
        }
        finally { ObjectFinallyHandler(); }
        }
        
    public void ONMSG ( SimplSharpString STR )
        {
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            __context__.SourceCodeLine = 104;
            MSG  .UpdateValue ( STR .ToString() ) ; 
            
        }
        finally { ObjectFinallyHandler(); }
        }
        
    public void ONMIXSENDON ( ushort INPUT , ushort STATE )
        {
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            __context__.SourceCodeLine = 109;
            // INPUT is used directly as a 1-based array position, which matches the index the
            // input handlers send. Only the values 1 to 8 address an element.
            MIXSENDON_FB [ INPUT]  .Value = (ushort) ( STATE ) ; 
            
        }
        finally { ObjectFinallyHandler(); }
        }
        
    public void ONMIXSENDLEVEL ( ushort INPUT , short LEVEL )
        {
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            __context__.SourceCodeLine = 113;
            // The cast reads the signed level as unsigned. For example, -1 becomes 65535 and -100
            // becomes 65436, while 0 to 32767 pass through unchanged.
            MIXSENDLEVEL_FB [ INPUT]  .Value = (ushort) ( LEVEL ) ; 
            
        }
        finally { ObjectFinallyHandler(); }
        }
        
    public override object FunctionMain (  object __obj__ ) 
        { 
        try
        {
            SplusExecutionContext __context__ = SplusFunctionMainStartCode();
            __context__.SourceCodeLine = 119;
            // The delegates are wired only after this wait returns, once the framework has
            // finished setting up the output signals they write to.
            WaitForInitializationComplete ( ) ; 
            __context__.SourceCodeLine = 120;
            // Each assignment replaces any earlier delegate, so each MODUL event has one receiver.
            MODUL . OnInitComplete = new BraveLix.Main.DelegateUshort( ONINITCOMPLETE ) ; 
            __context__.SourceCodeLine = 121;
            MODUL . OnMsg = new BraveLix.Main.DelegateString( ONMSG ) ; 
            __context__.SourceCodeLine = 122;
            MODUL . OnMixSendOn = new BraveLix.Main.DelegateDoubleUshort( ONMIXSENDON ) ; 
            __context__.SourceCodeLine = 123;
            MODUL . OnMixSendLevel = new BraveLix.Main.DelegateUshortShort( ONMIXSENDLEVEL ) ; 
            
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler(); }
        return __obj__;
        }
        
    public override void LogosSplusInitialize()
        {
        _SplusNVRAM = new SplusNVRAM( this );
        
        INIT = new DigitalInput( INIT__DigitalInput__, this );
        m_DigitalInputList.Add( INIT__DigitalInput__, INIT );
        
        // The array holds eight elements addressed 1 to 8. The i+1 turns the zero-based loop
        // counter into that base, while the signal number is MIXSENDON__DigitalInput__ + i. So
        // element 1 is digital input 1 and element 8 is digital input 8.
        MIXSENDON = new InOutArray<DigitalInput>( 8, this );
        for( uint i = 0; i < 8; i++ )
            {
            MIXSENDON[i+1] = new DigitalInput( MIXSENDON__DigitalInput__ + i, MIXSENDON__DigitalInput__, this );
            m_DigitalInputList.Add( MIXSENDON__DigitalInput__ + i, MIXSENDON[i+1] );
            }
        
        INITCOMPLETE = new DigitalOutput( INITCOMPLETE__DigitalOutput__, this );
        m_DigitalOutputList.Add( INITCOMPLETE__DigitalOutput__, INITCOMPLETE );
        
        MIXSENDON_FB = new InOutArray<DigitalOutput>( 8, this );
        for( uint i = 0; i < 8; i++ )
            {
            MIXSENDON_FB[i+1] = new DigitalOutput( MIXSENDON_FB__DigitalOutput__ + i, this );
            m_DigitalOutputList.Add( MIXSENDON_FB__DigitalOutput__ + i, MIXSENDON_FB[i+1] );
            }
        
        MIXSENDLEVEL = new InOutArray<AnalogInput>( 8, this );
        for( uint i = 0; i < 8; i++ )
            {
            // Level inputs start at analog number 0, so element 1 is input 0 and element 8 is
            // input 7. The handler passes the element number to MODUL, not the signal number.
            MIXSENDLEVEL[i+1] = new AnalogInput( MIXSENDLEVEL__AnalogSerialInput__ + i, MIXSENDLEVEL__AnalogSerialInput__, this );
            m_AnalogInputList.Add( MIXSENDLEVEL__AnalogSerialInput__ + i, MIXSENDLEVEL[i+1] );
            }
        
        MIXSENDLEVEL_FB = new InOutArray<AnalogOutput>( 8, this );
        for( uint i = 0; i < 8; i++ )
            {
            // The feedback outputs start at number 1 because MSG holds number 0. Element n is
            // therefore output n.
            MIXSENDLEVEL_FB[i+1] = new AnalogOutput( MIXSENDLEVEL_FB__AnalogSerialOutput__ + i, this );
            m_AnalogOutputList.Add( MIXSENDLEVEL_FB__AnalogSerialOutput__ + i, MIXSENDLEVEL_FB[i+1] );
            }
        
        MSG = new StringOutput( MSG__AnalogSerialOutput__, this );
        m_StringOutputList.Add( MSG__AnalogSerialOutput__, MSG );
        
        MIXERID = new UShortParameter( MIXERID__Parameter__, this );
        m_ParameterList.Add( MIXERID__Parameter__, MIXERID );
        CHANNELNMBRS = new UShortParameter( CHANNELNMBRS__Parameter__, this );
        m_ParameterList.Add( CHANNELNMBRS__Parameter__, CHANNELNMBRS );
        MIXBUSNR = new UShortParameter( MIXBUSNR__Parameter__, this );
        m_ParameterList.Add( MIXBUSNR__Parameter__, MIXBUSNR );
        
        
        // All elements of an array share one handler, which tells them apart with
        // GetLastModifiedArrayIndex. Registering per element is what makes every channel fire.
        INIT.OnDigitalPush.Add( new InputChangeHandlerWrapper( INIT_OnPush_0, false ) );
        for( uint i = 0; i < 8; i++ )
            MIXSENDON[i+1].OnDigitalPush.Add( new InputChangeHandlerWrapper( MIXSENDON_OnPush_1, false ) );
            
        // Push and release are registered separately, so each edge of an on/off input sends its
        // own state of 1 or 0.
        for( uint i = 0; i < 8; i++ )
            MIXSENDON[i+1].OnDigitalRelease.Add( new InputChangeHandlerWrapper( MIXSENDON_OnRelease_2, false ) );
            
        for( uint i = 0; i < 8; i++ )
            MIXSENDLEVEL[i+1].OnAnalogChange.Add( new InputChangeHandlerWrapper( MIXSENDLEVEL_OnChange_3, true ) );
            
        // The NVRAM structure declares no members of its own. It is still built and attached so
        // the base class has its NVRAM object.
        _SplusNVRAM.PopulateCustomAttributeList( true );
        
        NVRAM = _SplusNVRAM;
        
        }
        
    public override void LogosSimplSharpInitialize()
        {
        // Every input handler and FunctionMain dereference this instance.
        MODUL  = new BraveLix.Modules.MixSend();
        
        
        }
        
    public UserModuleClass_BRAVELIX_MIXSEND_V2_2_0 ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
    
    
    /// <summary>
    /// Returns 1 for null and 0 otherwise, which gives the caller an integer result it can test.
    /// </summary>
    public int IsNull(object obj)
    {
        return (obj == null) ? 1 : 0;
    }
    
    
    [SplusStructAttribute(-1, true, false)]
    public class SplusNVRAM : SplusStructureBase
    {
    
        public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
        
        
        
    }
    
    
    /// <summary>
    /// Wraps CEvent and turns each bool result into 1 for true and 0 for false. The methods keep
    /// the base class names so callers use them unchanged.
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
    /// Wraps CMutex the same way: WaitForMutex returns 1 or 0 instead of a bool. Close and
    /// ReleaseMutex pass straight through to the base class.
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
