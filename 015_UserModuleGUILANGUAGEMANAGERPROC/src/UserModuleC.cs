/*
 * Connects Crestron control-system signals to a GUILanguageManager so a panel can show UI texts in
 * one of five languages. At startup FunctionMain activates a license from two string parameters,
 * registers each non-empty data file path with the manager, waits for initialization, sets the
 * path type and loads the language index kept in NVRAM. A press on any of five digital inputs
 * loads that language instead. GETGUITEXTSLIST does each load: it copies the texts onto string
 * outputs, publishes their count, stores the index in NVRAM and drives five selected flags.
 * LogosSplusInitialize builds the signals and LogosSimplSharpInitialize creates the manager before
 * FunctionMain runs.
 */
using System;
using Crestron.SimplSharp;
using Crestron.Logos.SplusObjects;
using Crestron.Logos.SplusLibrary;
using GUILanguageEngine4;


namespace UserModule_GUI_LANGUAGE_MANAGER_PROCESSOR_V2_0
{
    public class UserModuleClass_GUI_LANGUAGE_MANAGER_PROCESSOR_V2_0 : SplusObject
    {
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        /// <summary>
        /// Inputs, outputs and parameters are numbered separately, so digital input 0 and digital
        /// output 0 can coexist; MODULE_ISACTIVATED takes output 0 and LANGUAGE_IS_SELECTED takes
        /// outputs 1 to 5.
        /// </summary>
        const uint MODULE_ISACTIVATED__DigitalOutput__ = 0;
        const uint GET_LANGUAGE_GUI_TEXTS__DigitalInput__ = 0;
        const uint LANGUAGE_IS_SELECTED__DigitalOutput__ = 1;
        /// <summary>
        /// Analog and string outputs share one numbering, so the count is 0 and the 500
        /// GUI_TEXTS_LIST outputs occupy 1 to 500.
        /// </summary>
        const uint GUI_TEXTS_COUNT__AnalogSerialOutput__ = 0;
        const uint GUI_TEXTS_LIST__AnalogSerialOutput__ = 1;
        const uint LICENSE_KEY_OR_FILE_PATH__Parameter__ = 10;
        const uint ACTIVATION_KEY__Parameter__ = 11;
        /// <summary>
        /// The five data file path parameters take numbers 12 to 16, which is why
        /// DATA_FILES_PATH_TYPE follows at 17.
        /// </summary>
        const uint DATA_FILE_PATH__Parameter__ = 12;
        const uint DATA_FILES_PATH_TYPE__Parameter__ = 17;
        
        /// <summary>
        /// After readGUITextsListForLanguageNumber, guiTextsCount and selectedLanguageGUITextList
        /// hold the texts that GETGUITEXTSLIST copies out.
        /// </summary>
        GUILanguageEngine4.GUILanguageManager GUILANGUAGEMANAGER;
        
        InOutArray<DigitalInput> GET_LANGUAGE_GUI_TEXTS;
        InOutArray<DigitalOutput> LANGUAGE_IS_SELECTED;
        
        DigitalOutput MODULE_ISACTIVATED;
        AnalogOutput GUI_TEXTS_COUNT;
        InOutArray<StringOutput> GUI_TEXTS_LIST;
        StringParameter LICENSE_KEY_OR_FILE_PATH;
        StringParameter ACTIVATION_KEY;
        InOutArray<StringParameter> DATA_FILE_PATH;
        UShortParameter DATA_FILES_PATH_TYPE;
        
        SplusNVRAM _SplusNVRAM = null;
        
        /// <summary>
        /// Non-volatile storage registered with the base class; SELECTEDLANGUAGEINDEX is 0 until a
        /// language has loaded, and FunctionMain treats 0 as language 1.
        /// </summary>
        [Crestron.Logos.SplusObjects.SplusStructAttribute(-1, true, false)]
        public class SplusNVRAM : SplusStructureBase
        {
        
            [Crestron.Logos.SplusObjects.SplusStructAttribute(0, false, true)]
            public ushort SELECTEDLANGUAGEINDEX;
        
        
            public SplusNVRAM(SplusObject __caller__) : base(__caller__)
            {
            }
            
        }
        
        /// <summary>
        /// Turns the bool results of CEvent into 1 or 0 ints.
        /// </summary>
        public class __CEvent__ : CEvent
        {
            public __CEvent__() : base() {}
            public void Close() { base.Close(); }
        
            public int Reset() { return base.Reset() ? 1 : 0; }
        
            public int Set() { return base.Set() ? 1 : 0; }
        
            public int Wait( int timeOutInMs ){ return base.Wait( timeOutInMs ) ? 1 : 0; }
        }
        
    /// <summary>
    /// Turns the bool result of CMutex waits into 1 or 0.
    /// </summary>
    public class __CMutex__ : CMutex
    {
         public __CMutex__() : base() {}
         public void Close() { base.Close(); }
    
    
         public void ReleaseMutex() { base.ReleaseMutex(); }
    
         public int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
    }
            public int IsNull( object obj ){ return (obj == null) ? 1 : 0; }
    
    
    
        /// <summary>
        /// INDEX is one-based (1 to 5) and is passed to the manager unchanged. If the path at INDEX
        /// is empty, or the manager reports zero texts, nothing changes: the outputs keep the
        /// previous language, NVRAM is not updated and the flags stay as they were.
        /// </summary>
        void GETGUITEXTSLIST (  SplusExecutionContext __context__, ushort INDEX ) 
            { 
            ushort JINDEX = 0;
            ushort KINDEX = 0;
            ushort GUITEXTSCOUNT = 0;
            
            CrestronString[] TMPGUITEXT;
            // Buffer slots are zero-based while outputs are one-based; each buffer is an ASCII
            // string with capacity 200.
            TMPGUITEXT  = new CrestronString[ 501 ];
            for( uint i = 0; i < 501; i++ )
                TMPGUITEXT [i] = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 200, this );
            
            
            __context__.SourceCodeLine = 160;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt( Functions.Length( DATA_FILE_PATH[ INDEX ] ) > 0 ))  ) ) 
                { 
                __context__.SourceCodeLine = 162;
                GUILANGUAGEMANAGER.readGUITextsListForLanguageNumber( (int)( INDEX )) ; 
                __context__.SourceCodeLine = 164;
                GUITEXTSCOUNT = (ushort) ( GUILANGUAGEMANAGER.guiTextsCount ) ; 
                __context__.SourceCodeLine = 166;
                if ( Functions.TestForTrue  ( ( Functions.BoolToInt( GUITEXTSCOUNT > 0 ))  ) ) 
                    { 
                    __context__.SourceCodeLine = 168;
                    GUI_TEXTS_COUNT  .Value = (ushort) ( GUITEXTSCOUNT ) ; 
                    __context__.SourceCodeLine = 170;
                    ushort __FN_FORSTART_VAL__1 = (ushort) ( 0 ) ; 
                    // Safe from wrapping to 65535 because the count was checked above zero; for a
                    // count of 3 the loop runs j = 0, 1, 2.
                    ushort __FN_FOREND_VAL__1 = (ushort)( (ushort)( GUITEXTSCOUNT - 1) ); 
                    int __FN_FORSTEP_VAL__1 = (int)1; 
                    for ( JINDEX  = __FN_FORSTART_VAL__1; (__FN_FORSTEP_VAL__1 > 0)  ? ( (JINDEX  >= __FN_FORSTART_VAL__1) && (JINDEX  <= __FN_FOREND_VAL__1) ) : ( (JINDEX  <= __FN_FORSTART_VAL__1) && (JINDEX  >= __FN_FOREND_VAL__1) ) ; JINDEX  += (ushort)__FN_FORSTEP_VAL__1) 
                        { 
                        __context__.SourceCodeLine = 172;
                        // Text j is staged in buffer j and then written to output j + 1, so 3
                        // texts fill outputs 1, 2 and 3; outputs above the new count are not
                        // cleared here.
                        TMPGUITEXT [ JINDEX]  .UpdateValue ( GUILANGUAGEMANAGER.selectedLanguageGUITextList [ JINDEX ]  ) ; 
                        __context__.SourceCodeLine = 173;
                        GUI_TEXTS_LIST [ (JINDEX + 1)]  .UpdateValue ( TMPGUITEXT [ JINDEX ]  ) ; 
                        __context__.SourceCodeLine = 170;
                        } 
                    
                    __context__.SourceCodeLine = 177;
                    // The index is stored before the flag loop because that loop compares against
                    // this stored value.
                    _SplusNVRAM.SELECTEDLANGUAGEINDEX = (ushort) ( INDEX ) ; 
                    __context__.SourceCodeLine = 178;
                    ushort __FN_FORSTART_VAL__2 = (ushort) ( 1 ) ; 
                    ushort __FN_FOREND_VAL__2 = (ushort) ( 5 ) ; 
                    int __FN_FORSTEP_VAL__2 = (int)1; 
                    // For INDEX 3, flag 3 goes high and flags 1, 2, 4 and 5 go low.
                    for ( KINDEX  = __FN_FORSTART_VAL__2; (__FN_FORSTEP_VAL__2 > 0)  ? ( (KINDEX  >= __FN_FORSTART_VAL__2) && (KINDEX  <= __FN_FOREND_VAL__2) ) : ( (KINDEX  <= __FN_FORSTART_VAL__2) && (KINDEX  >= __FN_FOREND_VAL__2) ) ; KINDEX  += (ushort)__FN_FORSTEP_VAL__2) 
                        {
                        __context__.SourceCodeLine = 179;
                        LANGUAGE_IS_SELECTED [ KINDEX]  .Value = (ushort) ( Functions.BoolToInt( _SplusNVRAM.SELECTEDLANGUAGEINDEX == KINDEX ) ) ; 
                        __context__.SourceCodeLine = 178;
                        }
                    
                    } 
                
                }
            
            
            }
            
        /// <summary>
        /// Shared by all five inputs; GetLastModifiedArrayIndex gives the one-based position of the
        /// pressed input, which becomes the language number. Exceptions go to ObjectCatchHandler,
        /// and ObjectFinallyHandler runs in every case.
        /// </summary>
        object GET_LANGUAGE_GUI_TEXTS_OnPush_0 ( Object __EventInfo__ )
        
            { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            { 
            SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
            ushort JINDEX = 0;
            
            
            __context__.SourceCodeLine = 220;
            JINDEX = (ushort) ( Functions.GetLastModifiedArrayIndex( __SignalEventArg__ ) ) ; 
            __context__.SourceCodeLine = 222;
            GETGUITEXTSLIST (  __context__ , (ushort)( JINDEX )) ; 
            
            
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __SignalEventArg__ ); }
            return this;
            }
            
    /// <summary>
    /// The steps must stay in this order: license, file list, initialization wait, path type, then
    /// the first text load, which needs the file list and path type already set.
    /// </summary>
    public override object FunctionMain (  object __obj__ ) 
        { 
        ushort JINDEX = 0;
        
        try
        {
            SplusExecutionContext __context__ = SplusFunctionMainStartCode();
            
            __context__.SourceCodeLine = 286;
            // The activation result is cast to ushort, so any nonzero value drives
            // MODULE_ISACTIVATED high.
            MODULE_ISACTIVATED.Value = (ushort) ( GUILANGUAGEMANAGER.ActivateLicense( LICENSE_KEY_OR_FILE_PATH.ToString() , ACTIVATION_KEY.ToString() ) ) ; 
            __context__.SourceCodeLine = 288;
            ushort __FN_FORSTART_VAL__1 = (ushort) ( 1 ) ; 
            ushort __FN_FOREND_VAL__1 = (ushort) ( 5 ) ; 
            int __FN_FORSTEP_VAL__1 = (int)1; 
            for ( JINDEX  = __FN_FORSTART_VAL__1; (__FN_FORSTEP_VAL__1 > 0)  ? ( (JINDEX  >= __FN_FORSTART_VAL__1) && (JINDEX  <= __FN_FOREND_VAL__1) ) : ( (JINDEX  <= __FN_FORSTART_VAL__1) && (JINDEX  >= __FN_FOREND_VAL__1) ) ; JINDEX  += (ushort)__FN_FORSTEP_VAL__1) 
                { 
                __context__.SourceCodeLine = 290;
                // Empty paths are skipped, so their manager slots are never set here.
                if ( Functions.TestForTrue  ( ( Functions.BoolToInt( Functions.Length( DATA_FILE_PATH[ JINDEX ] ) > 0 ))  ) ) 
                    { 
                    __context__.SourceCodeLine = 291;
                    // Manager slots are zero-based: path parameter 1 goes to slot 0 and parameter
                    // 5 to slot 4.
                    GUILANGUAGEMANAGER.setDataFileListAtIndex( (int)((JINDEX - 1)), DATA_FILE_PATH[ JINDEX ].ToString()) ; 
                    } 
                
                __context__.SourceCodeLine = 288;
                } 
            
            __context__.SourceCodeLine = 294;
            // Blocks until the framework reports initialization complete; only after that are the
            // path type and texts applied.
            WaitForInitializationComplete ( ) ; 
            __context__.SourceCodeLine = 296;
            GUILANGUAGEMANAGER.dataFilesPathType = (ushort) ( DATA_FILES_PATH_TYPE  .Value ) ; 
            __context__.SourceCodeLine = 298;
            // A stored 0 or 1 loads language 1, 2 to 5 restore that language, and a larger stored
            // value loads nothing at startup.
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt( _SplusNVRAM.SELECTEDLANGUAGEINDEX <= 1 ))  ) ) 
                {
                __context__.SourceCodeLine = 299;
                GETGUITEXTSLIST (  __context__ , (ushort)( ((ushort)( 1 ))) ) ; 
                }
            
            else 
                {
                __context__.SourceCodeLine = 300;
                if ( Functions.TestForTrue  ( ( Functions.BoolToInt( _SplusNVRAM.SELECTEDLANGUAGEINDEX <= 5 ))  ) ) 
                    {
                    __context__.SourceCodeLine = 301;
                    GETGUITEXTSLIST (  __context__ , (ushort)( ((ushort)( _SplusNVRAM.SELECTEDLANGUAGEINDEX ))) ) ; 
                    }
                
                }
            
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler(); }
        return __obj__;
        }
        
    /// <summary>
    /// Every signal array here is one-based (element i + 1) and is registered in the base-class
    /// list under its signal number.
    /// </summary>
    public override void LogosSplusInitialize()
    {
        SocketInfo __socketinfo__ = new SocketInfo( 1, this );
        InitialParametersClass.ResolveHostName = __socketinfo__.ResolveHostName;
        _SplusNVRAM = new SplusNVRAM( this );
        
        GET_LANGUAGE_GUI_TEXTS = new InOutArray<DigitalInput>( 5, this );
        for( uint i = 0; i < 5; i++ )
        {
            // The second argument is the array's base number, shared by all five inputs.
            GET_LANGUAGE_GUI_TEXTS[i+1] = new DigitalInput( GET_LANGUAGE_GUI_TEXTS__DigitalInput__ + i, GET_LANGUAGE_GUI_TEXTS__DigitalInput__, this );
            m_DigitalInputList.Add( GET_LANGUAGE_GUI_TEXTS__DigitalInput__ + i, GET_LANGUAGE_GUI_TEXTS[i+1] );
        }
        
        MODULE_ISACTIVATED = new DigitalOutput( MODULE_ISACTIVATED__DigitalOutput__, this );
        m_DigitalOutputList.Add( MODULE_ISACTIVATED__DigitalOutput__, MODULE_ISACTIVATED );
        
        LANGUAGE_IS_SELECTED = new InOutArray<DigitalOutput>( 5, this );
        for( uint i = 0; i < 5; i++ )
        {
            LANGUAGE_IS_SELECTED[i+1] = new DigitalOutput( LANGUAGE_IS_SELECTED__DigitalOutput__ + i, this );
            m_DigitalOutputList.Add( LANGUAGE_IS_SELECTED__DigitalOutput__ + i, LANGUAGE_IS_SELECTED[i+1] );
        }
        
        GUI_TEXTS_COUNT = new AnalogOutput( GUI_TEXTS_COUNT__AnalogSerialOutput__, this );
        m_AnalogOutputList.Add( GUI_TEXTS_COUNT__AnalogSerialOutput__, GUI_TEXTS_COUNT );
        
        // Holds 500 outputs, numbered 1 to 500, although GETGUITEXTSLIST allocates 501 staging
        // buffers.
        GUI_TEXTS_LIST = new InOutArray<StringOutput>( 500, this );
        for( uint i = 0; i < 500; i++ )
        {
            GUI_TEXTS_LIST[i+1] = new StringOutput( GUI_TEXTS_LIST__AnalogSerialOutput__ + i, this );
            m_StringOutputList.Add( GUI_TEXTS_LIST__AnalogSerialOutput__ + i, GUI_TEXTS_LIST[i+1] );
        }
        
        DATA_FILES_PATH_TYPE = new UShortParameter( DATA_FILES_PATH_TYPE__Parameter__, this );
        m_ParameterList.Add( DATA_FILES_PATH_TYPE__Parameter__, DATA_FILES_PATH_TYPE );
        
        LICENSE_KEY_OR_FILE_PATH = new StringParameter( LICENSE_KEY_OR_FILE_PATH__Parameter__, this );
        m_ParameterList.Add( LICENSE_KEY_OR_FILE_PATH__Parameter__, LICENSE_KEY_OR_FILE_PATH );
        
        ACTIVATION_KEY = new StringParameter( ACTIVATION_KEY__Parameter__, this );
        m_ParameterList.Add( ACTIVATION_KEY__Parameter__, ACTIVATION_KEY );
        
        DATA_FILE_PATH = new InOutArray<StringParameter>( 5, this );
        for( uint i = 0; i < 5; i++ )
        {
            DATA_FILE_PATH[i+1] = new StringParameter( DATA_FILE_PATH__Parameter__ + i, DATA_FILE_PATH__Parameter__, this );
            m_ParameterList.Add( DATA_FILE_PATH__Parameter__ + i, DATA_FILE_PATH[i+1] );
        }
        
        
        // One handler serves all five inputs; it tells them apart by the last modified array
        // index, not by separate methods.
        for( uint i = 0; i < 5; i++ )
            GET_LANGUAGE_GUI_TEXTS[i+1].OnDigitalPush.Add( new InputChangeHandlerWrapper( GET_LANGUAGE_GUI_TEXTS_OnPush_0, false ) );
        
        // Registers the NVRAM fields before the struct becomes the module's NVRAM, so
        // SELECTEDLANGUAGEINDEX persists.
        _SplusNVRAM.PopulateCustomAttributeList( true );
        
        NVRAM = _SplusNVRAM;
        
    }
    
    /// <summary>
    /// Creates the manager that FunctionMain and GETGUITEXTSLIST use; calls on GUILANGUAGEMANAGER
    /// before this would hit a null reference.
    /// </summary>
    public override void LogosSimplSharpInitialize()
    {
        GUILANGUAGEMANAGER = new GUILanguageEngine4.GUILanguageManager();
        
        
    }
    
    /// <summary>
    /// Passes instance name, reference ID and string encoding to SplusObject; all signal setup
    /// happens in the initialize overrides.
    /// </summary>
    public UserModuleClass_GUI_LANGUAGE_MANAGER_PROCESSOR_V2_0 ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
    
    
}

}
