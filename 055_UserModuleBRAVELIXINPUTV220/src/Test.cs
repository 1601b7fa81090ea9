/*
 * Connects control-system signals to a BraveLix.Modules.Input object held in MODUL. Pushing INIT,
 * pressing or releasing an INPUTON element, or changing an INPUTLEVEL element each becomes a call
 * on MODUL. Four callbacks are handed to MODUL's delegates, and they write INITCOMPLETE, MSG,
 * INPUTON_FB and INPUTLEVEL_FB. LogosSimplSharpInitialize creates MODUL, and LogosSplusInitialize
 * builds, registers and hooks the signals. FunctionMain first waits for initialization to finish
 * and then assigns the callbacks.
 */
using System;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;
using Crestron.SimplSharp;

namespace UserModule_BRAVELIX_INPUT_V2_2_0
{
    public class UserModuleClass_BRAVELIX_INPUT_V2_2_0 : SplusObject
    {
        /// <summary>
        /// Because this field is static, one critical section is shared by every instance of the
        /// module class.
        /// </summary>
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        /// <summary>
        /// These are the signal indices. Each array signal takes consecutive indices from its base:
        /// INPUTON uses 1 to 8, INPUTLEVEL uses 0 to 7, and INPUTON_FB and INPUTLEVEL_FB use 1 to
        /// 8. MSG takes analog/serial output index 0, which puts the level feedback at 1 and up.
        /// </summary>
        const uint MIXERID__Parameter__ = 10;
        const uint CHANNELNMBRS__Parameter__ = 11;
        const uint INIT__DigitalInput__ = 0;
        const uint INPUTON__DigitalInput__ = 1;
        const uint INPUTLEVEL__AnalogSerialInput__ = 0;
        const uint INITCOMPLETE__DigitalOutput__ = 0;
        const uint INPUTON_FB__DigitalOutput__ = 1;
        const uint MSG__AnalogSerialOutput__ = 0;
        const uint INPUTLEVEL_FB__AnalogSerialOutput__ = 1;
        
        UShortParameter MIXERID;
        UShortParameter CHANNELNMBRS;
        DigitalInput INIT;
        InOutArray<DigitalInput> INPUTON;
        InOutArray<AnalogInput> INPUTLEVEL;
        DigitalOutput INITCOMPLETE;
        InOutArray<DigitalOutput> INPUTON_FB;
        StringOutput MSG;
        InOutArray<AnalogOutput> INPUTLEVEL_FB;
        /// <summary>
        /// MODUL is created in LogosSimplSharpInitialize, and every handler and callback
        /// registration below goes through it.
        /// </summary>
        BraveLix.Modules.Input MODUL;
        SplusNVRAM _SplusNVRAM;
        
        object INIT_OnPush_0(Object __EventInfo__)
        
            { 
            Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                __context__.SourceCodeLine = 65;
                // The two parameter values are passed to Initialize as ints. For example, MIXERID
                // 3 and CHANNELNMBRS 8 give Initialize(3, 8). Each push of INIT calls Initialize
                // again.
                MODUL . Initialize ( (int)( MIXERID  .Value ), (int)( CHANNELNMBRS  .Value ) ) ; 
                
            
        
            
            }
            catch (System.Exception ObjectCatchException)
            {
                ObjectCatchHandler(ObjectCatchException);
                } 
                finally
                { ObjectFinallyHandler(__SignalEventArg__); }
                return this;
        }
        
    
    object INPUTON_OnPush_1(Object __EventInfo__)
    { 
        Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
            ushort INPUTNMBR = 0;
            
            
            __context__.SourceCodeLine = 71;
            // The array elements are stored at positions i+1, so this index is 1-based. Pressing
            // the third INPUTON element gives 3, which goes straight to MODUL as the input number.
            INPUTNMBR = (ushort) (Functions.GetLastModifiedArrayIndex( __SignalEventArg__ )) ; 
            __context__.SourceCodeLine = 72;
            // A push always sends state 1 for that input. The release handler sends 0 for the same
            // index, so each press/release pair becomes an on/off pair.
            MODUL . ChangeModulInputOn ( (int)( INPUTNMBR ), (int)( 1 ) ) ; 
            
        
        
        }
        catch (System.Exception ObjectCatchException)
        {
            ObjectCatchHandler(ObjectCatchException);
            } 
            finally
            { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
    }
    
    object INPUTON_OnRelease_2(Object __EventInfo__)
    { 
        Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
            ushort INPUTNMBR = 0;
            
            
            __context__.SourceCodeLine = 77;
            // The index is worked out the same way as in the push handler, so a release reaches
            // the same input number its push did.
            INPUTNMBR = (ushort) (Functions.GetLastModifiedArrayIndex( __SignalEventArg__ )) ; 
            __context__.SourceCodeLine = 78;
            MODUL . ChangeModulInputOn ( (int)( INPUTNMBR ), (int)( 0 ) ) ; 
            
        
        
        }
        catch (System.Exception ObjectCatchException)
        {
            ObjectCatchHandler(ObjectCatchException);
            } 
            finally
            { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
    }
    
    object INPUTLEVEL_OnChange_3(Object __EventInfo__)
    { 
        Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
            ushort INPUTNMBR = 0;
            
            
            __context__.SourceCodeLine = 83;
            // The changed element's position is used both as the input number and to read that
            // element's current level.
            INPUTNMBR = (ushort) (Functions.GetLastModifiedArrayIndex( __SignalEventArg__ )) ; 
            __context__.SourceCodeLine = 84;
            // IntValue is passed as the level, so the value MODUL receives is the level at the
            // moment this handler runs.
            MODUL . ChangeModulInputLevel ( (int)( INPUTNMBR ), (int)( INPUTLEVEL[ INPUTNMBR ] .IntValue) ) ; 
            
        
        
        }
        catch (System.Exception ObjectCatchException)
        {
            ObjectCatchHandler(ObjectCatchException);
            } 
            finally
            { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
    }
    
    /// <summary>
    /// MODUL calls this through OnInitComplete, and STATE is copied straight to INITCOMPLETE. There
    /// is a finally but no catch, so an exception here goes back to the caller inside MODUL.
    /// </summary>
    public void ONINITCOMPLETE ( ushort STATE )
        { 
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            
            __context__.SourceCodeLine = 91;
            INITCOMPLETE  .Value = (ushort) ( STATE ) ; 
            
            
        }
            finally
            { ObjectFinallyHandler(); }
            }
            
    /// <summary>
    /// This runs through the OnMsg delegate. The SimplSharpString is turned into a string and put
    /// on the MSG serial output.
    /// </summary>
    public void ONMSG ( Crestron.SimplSharp.SimplSharpString STR )
        { 
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            
            __context__.SourceCodeLine = 96;
            MSG  .UpdateValue ( STR.ToString ( ) ) ; 
            
            
        }
            finally
            { ObjectFinallyHandler(); }
            }
            
    /// <summary>
    /// INPUT is used directly as a position in INPUTON_FB, whose elements sit at 1 to 8. The
    /// numbering that MODUL reports must therefore match the 1-based numbering it receives from the
    /// input handlers.
    /// </summary>
    public void ONINPUTON ( ushort INPUT , ushort STATE )
        { 
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            
            __context__.SourceCodeLine = 101;
            INPUTON_FB [ INPUT] .Value = (ushort) ( STATE ) ; 
            
            
        }
            finally
            { ObjectFinallyHandler(); }
            }
            
    public void ONINPUTLEVEL ( ushort INPUT , short LEVEL )
        { 
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            
            __context__.SourceCodeLine = 105;
            // The signed level is cast to ushort without a range check. In C#'s default unchecked
            // context a negative level wraps around, so -1 is written as 65535.
            INPUTLEVEL_FB [ INPUT] .Value = (ushort) ( LEVEL ) ; 
            
            
        }
            finally
            { ObjectFinallyHandler(); }
            }
            
    /// <summary>
    /// WaitForInitializationComplete runs before any delegate is assigned, so the callbacks reach
    /// MODUL only after that wait returns. Each cast turns a method group into the delegate type
    /// that MODUL's property expects.
    /// </summary>
    public override object FunctionMain (  object __obj__ )
        { 
        try
        {
            SplusExecutionContext __context__ = SplusFunctionMainStartCode();
            
            __context__.SourceCodeLine = 112;
            // The delegate assignments below come after this wait.
            WaitForInitializationComplete ( ) ; 
            __context__.SourceCodeLine = 113;
            MODUL . OnInitComplete  = (BraveLix.Main.DelegateUshort)ONINITCOMPLETE ; 
            __context__.SourceCodeLine = 114;
            MODUL . OnMsg  = (BraveLix.Main.DelegateString)ONMSG ; 
            __context__.SourceCodeLine = 115;
            MODUL . OnInputOn  = (BraveLix.Main.DelegateDoubleUshort)ONINPUTON ; 
            __context__.SourceCodeLine = 116;
            MODUL . OnInputLevel  = (BraveLix.Main.DelegateUshortShort)ONINPUTLEVEL ; 
            
            
        }
        catch (System.Exception ObjectCatchException)
        {
            ObjectCatchHandler(ObjectCatchException);
            } 
            finally
            { ObjectFinallyHandler(); }
            return __obj__;
    }
    
    /// <summary>
    /// Every signal is created with its index and added to the base class's list for its kind.
    /// These lists pair each index with its signal object. Array slot 0 is never filled, because
    /// the loops write positions 1 to 8.
    /// </summary>
    public override void LogosSplusInitialize()
        {
            _SplusNVRAM = new SplusNVRAM(this);
            
            INIT = new Crestron.Logos.SplusObjects.DigitalInput( INIT__DigitalInput__, this );
            m_DigitalInputList.Add( INIT__DigitalInput__, INIT );
            
            INPUTON = new InOutArray<DigitalInput>( 8, this );
            for( uint i = 0; i < 8; i++ )
            {
                // The array's base index is passed along with the element's own index, so element
                // i+1 of INPUTON gets signal index 1+i.
                INPUTON[i+1] = new Crestron.Logos.SplusObjects.DigitalInput( INPUTON__DigitalInput__ + i, INPUTON__DigitalInput__, this );
                m_DigitalInputList.Add( INPUTON__DigitalInput__ + i, INPUTON[i+1] );
            }
            
            INPUTLEVEL = new InOutArray<AnalogInput>( 8, this );
            for( uint i = 0; i < 8; i++ )
            {
                INPUTLEVEL[i+1] = new Crestron.Logos.SplusObjects.AnalogInput( INPUTLEVEL__AnalogSerialInput__ + i, INPUTLEVEL__AnalogSerialInput__, this );
                m_AnalogInputList.Add( INPUTLEVEL__AnalogSerialInput__ + i, INPUTLEVEL[i+1] );
            }
            
            INITCOMPLETE = new Crestron.Logos.SplusObjects.DigitalOutput( INITCOMPLETE__DigitalOutput__, this );
            m_DigitalOutputList.Add( INITCOMPLETE__DigitalOutput__, INITCOMPLETE );
            
            INPUTON_FB = new InOutArray<DigitalOutput>( 8, this );
            for( uint i = 0; i < 8; i++ )
            {
                // The feedback outputs are built like the inputs: element i+1 gets index base+i.
                // Position n here lines up with input position n.
                INPUTON_FB[i+1] = new Crestron.Logos.SplusObjects.DigitalOutput( INPUTON_FB__DigitalOutput__ + i, this );
                m_DigitalOutputList.Add( INPUTON_FB__DigitalOutput__ + i, INPUTON_FB[i+1] );
            }
            
            INPUTLEVEL_FB = new InOutArray<AnalogOutput>( 8, this );
            for( uint i = 0; i < 8; i++ )
            {
                INPUTLEVEL_FB[i+1] = new Crestron.Logos.SplusObjects.AnalogOutput( INPUTLEVEL_FB__AnalogSerialOutput__ + i, this );
                m_AnalogOutputList.Add( INPUTLEVEL_FB__AnalogSerialOutput__ + i, INPUTLEVEL_FB[i+1] );
            }
            
            MSG = new Crestron.Logos.SplusObjects.StringOutput( MSG__AnalogSerialOutput__, this );
            m_StringOutputList.Add( MSG__AnalogSerialOutput__, MSG );
            
            // MIXERID and CHANNELNMBRS are registered at 10 and 11. Their values are read only
            // when INIT is pushed.
            MIXERID = new Crestron.Logos.SplusObjects.UShortParameter( MIXERID__Parameter__, this );
            m_ParameterList.Add( MIXERID__Parameter__, MIXERID );
            
            CHANNELNMBRS = new Crestron.Logos.SplusObjects.UShortParameter( CHANNELNMBRS__Parameter__, this );
            m_ParameterList.Add( CHANNELNMBRS__Parameter__, CHANNELNMBRS );
            
            
            // Handlers are attached only after every signal exists. Each of the eight elements of
            // each array gets the same shared method, which tells the elements apart by the array
            // index of the event.
            INIT.OnDigitalPush.Add( new InputChangeHandlerWrapper( INIT_OnPush_0, false ) );
            for( uint i = 0; i < 8; i++ )
                INPUTON[i+1].OnDigitalPush.Add( new InputChangeHandlerWrapper( INPUTON_OnPush_1, false ) );
            for( uint i = 0; i < 8; i++ )
                INPUTON[i+1].OnDigitalRelease.Add( new InputChangeHandlerWrapper( INPUTON_OnRelease_2, false ) );
            for( uint i = 0; i < 8; i++ )
                INPUTLEVEL[i+1].OnAnalogChange.Add( new InputChangeHandlerWrapper( INPUTLEVEL_OnChange_3, true ) );
            
            
            // SplusNVRAM declares no fields, so the attribute list it builds has nothing of its
            // own before it is handed to the base NVRAM property.
            _SplusNVRAM.PopulateCustomAttributeList( true );
            
            NVRAM = _SplusNVRAM;
        }
        
    /// <summary>
    /// MODUL is created here, on the SIMPL# side. The input handlers and FunctionMain both
    /// dereference it.
    /// </summary>
    public override void LogosSimplSharpInitialize()
        {
            MODUL  = new BraveLix.Modules.Input();
            
        }
        
    public UserModuleClass_BRAVELIX_INPUT_V2_2_0 ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ){}
    /// <summary>
    /// Returns an int rather than a bool: 1 when obj is null and 0 otherwise.
    /// </summary>
    public int IsNull( object obj ){
    	return (obj == null) ? 1 : 0;
    }
    
    
    
    /// <summary>
    /// This structure has only a constructor that passes the owner to the base class.
    /// </summary>
    [SplusStructAttribute(-1, true, false)]
    public class SplusNVRAM : SplusStructureBase
    {
    
        public SplusNVRAM( SplusObject __caller__ ) : base ( __caller__ ) {}
        
        
        
        
    }
    
    /// <summary>
    /// Wraps CEvent so that each bool result comes back as 1 for true or 0 for false. Close only
    /// forwards to the base method.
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
    /// Wraps CMutex the same way: WaitForMutex reports 1 or 0, and Close and ReleaseMutex only
    /// forward to the base methods.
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
