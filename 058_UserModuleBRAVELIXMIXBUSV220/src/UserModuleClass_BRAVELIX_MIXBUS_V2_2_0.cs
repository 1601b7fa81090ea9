/*
 * Connects control-system signals to a BraveLix MixBus object held in MODUL, which every input
 * handler calls into and whose callbacks drive every output. A push on INIT starts the library
 * with the two ushort parameters. Pushes, releases and level changes on the four-element MIXBUSON
 * and MIXBUSLEVEL arrays forward the element's index and its new state or value.
 * LogosSplusInitialize builds and registers the signals and handlers, LogosSimplSharpInitialize
 * creates MODUL, and FunctionMain assigns the four library callbacks that write INITCOMPLETE, MSG
 * and the two feedback arrays.
 */
using System;
using Crestron.Logos.SplusObjects;

namespace UserModule_BRAVELIX_MIXBUS_V2_2_0
{
    /// <summary>
    /// Links one panel's four mix bus controls to a BraveLix MixBus module: pushes and level
    /// changes go to the library, and the library's callbacks drive the feedback outputs.
    /// </summary>
    public class UserModuleClass_BRAVELIX_MIXBUS_V2_2_0 : Crestron.Logos.SplusObjects.SplusObject
    {
        static Crestron.SimplSharp.CCriticalSection g_criticalSection = new Crestron.SimplSharp.CCriticalSection();
        
        [Crestron.Logos.SplusObjects.SplusStructAttribute(-1, true, false)]
        public class SplusNVRAM : Crestron.Logos.SplusObjects.SplusStructureBase
        {
            public SplusNVRAM(Crestron.Logos.SplusObjects.SplusObject __caller__) : base(__caller__)
            {
            }
        }
        
        /// <summary>
        /// Wraps CEvent so that Reset, Set and Wait report their boolean results as integers, 1 for
        /// true and 0 for false.
        /// </summary>
        public class __CEvent__ : Crestron.SimplSharp.CEvent
        {
            public __CEvent__() : base()
            {
            }
            
            public void Close()
            {
                base.Close();
            }
            
            public int Reset()
            {
                if (base.Reset() == false)
                    return 0;
                else
                    return 1;
            }
            
            public int Set()
            {
                if (base.Set() == false)
                    return 0;
                else
                    return 1;
            }
            
            /// <summary>
            /// Returns 1 if the event was signalled within timeOutInMs, and 0 if the wait ended
            /// without it.
            /// </summary>
            public int Wait( int timeOutInMs )
            {
                if (base.Wait( timeOutInMs ) == false)
                    return 0;
                else
                    return 1;
            }
            
        }
        
        
        /// <summary>
        /// Wraps CMutex in the same way, so WaitForMutex returns 1 when the mutex was acquired and
        /// 0 when it was not.
        /// </summary>
        public class __CMutex__ : Crestron.SimplSharp.CMutex
        {
            public __CMutex__() : base()
            {
            }
            
            public void Close()
            {
                base.Close();
            }
            
            public void ReleaseMutex()
            {
                base.ReleaseMutex();
            }
            
            public int WaitForMutex()
            {
                if (base.WaitForMutex() == false)
                    return 0;
                else
                    return 1;
            }
            
        }
        
        /// <summary>
        /// Signal numbers: the parameters are 10 and 11. Digital inputs start with INIT at 0, so
        /// the four MIXBUSON inputs take 1 to 4. Digital outputs start with INITCOMPLETE at 0, so
        /// the four MIXBUSON_FB outputs take 1 to 4. Analog inputs and outputs are numbered
        /// separately, so MIXBUSLEVEL uses 0 to 3 and MIXBUSLEVEL_FB uses 1 to 4 after MSG at 0.
        /// </summary>
        private const uint MIXERID__Parameter__ = 10;
        private const uint MIXBUSNMBRS__Parameter__ = 11;
        private const uint INIT__DigitalInput__ = 0;
        private const uint MIXBUSON__DigitalInput__ = 1;
        private const uint MIXBUSLEVEL__AnalogSerialInput__ = 0;
        private const uint INITCOMPLETE__DigitalOutput__ = 0;
        private const uint MIXBUSON_FB__DigitalOutput__ = 1;
        private const uint MSG__AnalogSerialOutput__ = 0;
        private const uint MIXBUSLEVEL_FB__AnalogSerialOutput__ = 1;
        private Crestron.Logos.SplusObjects.UShortParameter MIXERID;
        private Crestron.Logos.SplusObjects.UShortParameter MIXBUSNMBRS;
        private Crestron.Logos.SplusObjects.DigitalInput INIT;
        /// <summary>
        /// The four-element arrays are filled at indices 1 to 4, so index 0 is never populated.
        /// </summary>
        private Crestron.Logos.SplusObjects.InOutArray<Crestron.Logos.SplusObjects.DigitalInput> MIXBUSON;
        private Crestron.Logos.SplusObjects.InOutArray<Crestron.Logos.SplusObjects.AnalogInput> MIXBUSLEVEL;
        private Crestron.Logos.SplusObjects.DigitalOutput INITCOMPLETE;
        private Crestron.Logos.SplusObjects.InOutArray<Crestron.Logos.SplusObjects.DigitalOutput> MIXBUSON_FB;
        private Crestron.Logos.SplusObjects.StringOutput MSG;
        private Crestron.Logos.SplusObjects.InOutArray<Crestron.Logos.SplusObjects.AnalogOutput> MIXBUSLEVEL_FB;
        /// <summary>
        /// The one library object that the input handlers send commands to and that raises the
        /// feedback callbacks, so every handler needs it to exist first.
        /// </summary>
        BraveLix.Modules.MixBus MODUL;
        private SplusNVRAM _SplusNVRAM;
        /// <summary>
        /// Passes the MIXERID and MIXBUSNMBRS parameter values, widened to int, to Initialize.
        /// Exceptions go to ObjectCatchHandler, and ObjectFinallyHandler runs with the event args
        /// in every case.
        /// </summary>
        private object INIT_OnPush_0 ( Object __EventInfo__ )
        {
            Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
            try
            {
                Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                __context__.SourceCodeLine = 65;
                MODUL . Initialize ( (int)( MIXERID  .Value ) , (int)( MIXBUSNMBRS  .Value ) ) ; 
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __SignalEventArg__ ); }
            return this;
            
        }
        
    /// <summary>
    /// GetLastModifiedArrayIndex identifies which of the four inputs fired. For example, pushing
    /// the third input calls ChangeModulMixBusOn(3, 1).
    /// </summary>
    private object MIXBUSON_OnPush_1 ( Object __EventInfo__ )
    {
        Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
        try
        {
            Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
            ushort __iterator0__ = 0;
            __context__.SourceCodeLine = 70;
            __iterator0__ = (ushort)( Crestron.Logos.SplusLibrary.Functions.GetLastModifiedArrayIndex( __SignalEventArg__ ) ) ;
            __context__.SourceCodeLine = 71;
            MODUL . ChangeModulMixBusOn ( (int)( __iterator0__ ) , (int)( 1 ) ) ; 
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( __SignalEventArg__ ); }
        return this;
        
    }
    
/// <summary>
/// Mirrors the push handler for the same index, but sends 0. A push followed by a release on input
/// 2 sends (2, 1) and then (2, 0).
/// </summary>
private object MIXBUSON_OnRelease_2 ( Object __EventInfo__ )
{
    Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
    try
    {
        Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        ushort __iterator0__ = 0;
        __context__.SourceCodeLine = 76;
        __iterator0__ = (ushort)( Crestron.Logos.SplusLibrary.Functions.GetLastModifiedArrayIndex( __SignalEventArg__ ) ) ;
        __context__.SourceCodeLine = 77;
        MODUL . ChangeModulMixBusOn ( (int)( __iterator0__ ) , (int)( 0 ) ) ; 
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    
}

/// <summary>
/// Reads the current value from the same element that changed and sends it together with that
/// index. For example, a change on input 4 sends (4, MIXBUSLEVEL[4].IntValue).
/// </summary>
private object MIXBUSLEVEL_OnChange_3 ( Object __EventInfo__ )
{
    Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
    try
    {
        Crestron.Logos.SplusObjects.SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        ushort __iterator0__ = 0;
        __context__.SourceCodeLine = 82;
        __iterator0__ = (ushort)( Crestron.Logos.SplusLibrary.Functions.GetLastModifiedArrayIndex( __SignalEventArg__ ) ) ;
        __context__.SourceCodeLine = 83;
        MODUL . ChangeModulMixBusLevel ( (int)( __iterator0__ ) , (int)( MIXBUSLEVEL[ __iterator0__ ] .IntValue ) ) ; 
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    
}

/// <summary>
/// Callback for the library's OnInitComplete and the first of four delegate targets. These use
/// try/finally with no catch, so an exception thrown here reaches the library after
/// ObjectFinallyHandler has run.
/// </summary>
public void ONINITCOMPLETE ( ushort STATE )
{
    
    try
    {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        
        __context__.SourceCodeLine = 90;
        INITCOMPLETE  .Value = (ushort) ( STATE ) ; 
        
    }
    
    
    finally
    {
        ObjectFinallyHandler();
        }
    
}

public void ONMSG ( Crestron.SimplSharp.SimplSharpString STR )
{
    
    try
    {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        
        __context__.SourceCodeLine = 95;
        // Converts the SimplSharpString to a plain string through ToString before writing it to
        // MSG.
        MSG  .UpdateValue ( ((object)(STR)).ToString ()  ) ; 
        
    }
    
    
    finally
    {
        ObjectFinallyHandler();
        }
    
}

public void ONMIXBUSON ( ushort MIXBUS, ushort STATE )
{
    
    try
    {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        
        __context__.SourceCodeLine = 100;
        // MIXBUS is used directly as the array index, so only 1 to 4 address a feedback output,
        // matching the indices the input handlers send.
        MIXBUSON_FB [ MIXBUS]  .Value = (ushort) ( STATE ) ; 
        
    }
    
    
    finally
    {
        ObjectFinallyHandler();
        }
    
}

public void ONMIXBUSLEVEL ( ushort MIXBUS, short LEVEL )
{
    
    try
    {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        
        __context__.SourceCodeLine = 104;
        // The signed LEVEL is cast to ushort, so negative values wrap around. For example, -1
        // becomes 65535 and -10 becomes 65526.
        MIXBUSLEVEL_FB [ MIXBUS]  .Value = (ushort) ( LEVEL ) ; 
        
    }
    
    
    finally
    {
        ObjectFinallyHandler();
        }
    
}

/// <summary>
/// Assigns the delegates only after WaitForInitializationComplete returns, so library callbacks
/// reach the outputs from then on. Each method group is cast to the BraveLix.Main delegate type, so
/// its signature must match that type.
/// </summary>
public override object FunctionMain (  object __obj__ ) 
    { 
    try
    {
        SplusExecutionContext __context__ = SplusFunctionMainStartCode();
        __context__.SourceCodeLine = 110;
        WaitForInitializationComplete ( ) ; 
        __context__.SourceCodeLine = 111;
        MODUL . OnInitComplete = (BraveLix.Main.DelegateUshort)ONINITCOMPLETE; 
        __context__.SourceCodeLine = 112;
        MODUL . OnMsg = (BraveLix.Main.DelegateString)ONMSG; 
        __context__.SourceCodeLine = 113;
        MODUL . OnMixBusOn = (BraveLix.Main.DelegateDoubleUshort)ONMIXBUSON; 
        __context__.SourceCodeLine = 114;
        MODUL . OnMixBusLevel = (BraveLix.Main.DelegateUshortShort)ONMIXBUSLEVEL; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( ); }
    return __obj__;
    }
/// <summary>
/// Creates every signal and adds it to its framework list keyed by signal number. Then it attaches
/// the input handlers and registers the NVRAM structure, which has no fields.
/// </summary>
public override void LogosSplusInitialize()
{
    _SplusNVRAM = new SplusNVRAM( this );
    
    INIT = new Crestron.Logos.SplusObjects.DigitalInput( INIT__DigitalInput__, this );
    m_DigitalInputList.Add( INIT__DigitalInput__, INIT );
    
    MIXBUSON = new InOutArray<DigitalInput>( 4, this );
    for( uint i = 0; i < 4; i++ )
    {
        // Each element gets its own number (base + i) and the array's base number. For example, i
        // = 2 gives number 3, stored at index 3.
        MIXBUSON[i+1] = new Crestron.Logos.SplusObjects.DigitalInput( MIXBUSON__DigitalInput__ + i, MIXBUSON__DigitalInput__, this );
        m_DigitalInputList.Add( MIXBUSON__DigitalInput__ + i, MIXBUSON[i+1] );
    }
    
    INITCOMPLETE = new Crestron.Logos.SplusObjects.DigitalOutput( INITCOMPLETE__DigitalOutput__, this );
    m_DigitalOutputList.Add( INITCOMPLETE__DigitalOutput__, INITCOMPLETE );
    
    MIXBUSON_FB = new InOutArray<DigitalOutput>( 4, this );
    for( uint i = 0; i < 4; i++ )
    {
        MIXBUSON_FB[i+1] = new Crestron.Logos.SplusObjects.DigitalOutput( MIXBUSON_FB__DigitalOutput__ + i, this );
        m_DigitalOutputList.Add( MIXBUSON_FB__DigitalOutput__ + i, MIXBUSON_FB[i+1] );
    }
    
    MIXBUSLEVEL = new InOutArray<AnalogInput>( 4, this );
    for( uint i = 0; i < 4; i++ )
    {
        MIXBUSLEVEL[i+1] = new Crestron.Logos.SplusObjects.AnalogInput( MIXBUSLEVEL__AnalogSerialInput__ + i, MIXBUSLEVEL__AnalogSerialInput__, this );
        m_AnalogInputList.Add( MIXBUSLEVEL__AnalogSerialInput__ + i, MIXBUSLEVEL[i+1] );
    }
    
    MIXBUSLEVEL_FB = new InOutArray<AnalogOutput>( 4, this );
    for( uint i = 0; i < 4; i++ )
    {
        MIXBUSLEVEL_FB[i+1] = new Crestron.Logos.SplusObjects.AnalogOutput( MIXBUSLEVEL_FB__AnalogSerialOutput__ + i, this );
        m_AnalogOutputList.Add( MIXBUSLEVEL_FB__AnalogSerialOutput__ + i, MIXBUSLEVEL_FB[i+1] );
    }
    
    MSG = new Crestron.Logos.SplusObjects.StringOutput( MSG__AnalogSerialOutput__, this );
    m_StringOutputList.Add( MSG__AnalogSerialOutput__, MSG );
    
    MIXERID = new Crestron.Logos.SplusObjects.UShortParameter( MIXERID__Parameter__, this );
    m_ParameterList.Add( MIXERID__Parameter__, MIXERID );
    
    MIXBUSNMBRS = new Crestron.Logos.SplusObjects.UShortParameter( MIXBUSNMBRS__Parameter__, this );
    m_ParameterList.Add( MIXBUSNMBRS__Parameter__, MIXBUSNMBRS );
    
    
    // One handler instance serves all elements of an array, because each handler derives the
    // element from the event args rather than from its registration.
    INIT.OnDigitalPush.Add( new InputChangeHandlerWrapper( INIT_OnPush_0, false ) );
    for( uint i = 0; i < 4; i++ )
        MIXBUSON[i+1].OnDigitalPush.Add( new InputChangeHandlerWrapper( MIXBUSON_OnPush_1, false ) );
        
    for( uint i = 0; i < 4; i++ )
        MIXBUSON[i+1].OnDigitalRelease.Add( new InputChangeHandlerWrapper( MIXBUSON_OnRelease_2, false ) );
        
    for( uint i = 0; i < 4; i++ )
        MIXBUSLEVEL[i+1].OnAnalogChange.Add( new InputChangeHandlerWrapper( MIXBUSLEVEL_OnChange_3, true ) );
        
        
    _SplusNVRAM.PopulateCustomAttributeList( true );
    
    NVRAM = _SplusNVRAM;
    
}

public override void LogosSimplSharpInitialize()
{
    // Every input handler dereferences MODUL, so it must exist before any of those handlers run.
    MODUL  = new BraveLix.Modules.MixBus();
    
    
}

/// <summary>
/// Passes the instance name, reference ID and string encoding straight to SplusObject.
/// </summary>
public UserModuleClass_BRAVELIX_MIXBUS_V2_2_0 ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}

/// <summary>
/// Reports null as the integer 1 and any other object as 0.
/// </summary>
public int IsNull(object obj)
{
    if ( obj == null )
        return 1;
    return 0;
}

}
}
