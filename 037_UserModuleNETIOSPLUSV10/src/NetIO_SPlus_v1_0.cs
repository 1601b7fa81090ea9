/*
 * Connects a control program to a networked power distribution unit through the NetIO.NetIODriver
 * held in PDU. LogosSimplSharpInitialize creates the driver, and LogosSplusInitialize builds every
 * input, output and parameter signal and binds it to its join. FunctionMain waits for
 * initialization, builds a JSON URL from the IP parameter, initializes the driver with the
 * credentials and that URL, and copies device, global, outlet and input readings into string and
 * digital outputs. A push on GETINFOPDU repeats the fetch and refreshes everything except the
 * device identity outputs. A push on any element of the four eight-element power arrays sends one
 * outlet action and then refreshes only the outlet outputs.
 */
using System;
using Crestron.SimplSharp;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;

namespace UserModule_NETIO_SPLUS_V1_0
{
    public class UserModuleClass_NETIO_SPLUS_V1_0 : SplusObject
    {
        /// <summary>
        /// Wraps CEvent so that its bool results come back as integers. Wait, for example, returns
        /// 1 when the base Wait reports true within timeOutInMs and 0 otherwise.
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
        /// The same integer-returning wrapper around CMutex: WaitForMutex yields 1 or 0 from the
        /// base bool result.
        /// </summary>
        public class __CMutex__ : CMutex
        {
            public __CMutex__() {}
            public void Close() { base.Close(); }
            public void ReleaseMutex() { base.ReleaseMutex(); }
            public int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
        }
        /// <summary>
        /// Gives an integer truth value instead of a bool: 1 for a null reference and 0 for
        /// anything else.
        /// </summary>
        public int IsNull( object obj ){ return (obj == null) ? 1 : 0; }
        
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        
        
        
        /// <summary>
        /// Digital input joins. GETINFOPDU sits alone at 0, and each eight-element array takes a
        /// contiguous block that starts at its constant: POWERTOGGLE 1 to 8, POWERON 9 to 16,
        /// POWEROFF 17 to 24 and POWERRESET 25 to 32. If an array count in LogosSplusInitialize
        /// grows, the later starting joins must move so the blocks do not overlap.
        /// </summary>
        const uint GETINFOPDU__DigitalInput__ = 0;
        const uint POWERTOGGLE__DigitalInput__ = 1;
        const uint POWERON__DigitalInput__ = 9;
        const uint POWEROFF__DigitalInput__ = 17;
        const uint POWERRESET__DigitalInput__ = 25;
        /// <summary>
        /// Outlet feedback takes digital outputs 0 to 7, one per outlet, filled as start plus
        /// zero-based offset.
        /// </summary>
        const uint POWERFB__DigitalOutput__ = 0;
        /// <summary>
        /// The fifteen single string outputs take joins 0 to 14, one each, before the per-outlet
        /// and per-input arrays begin.
        /// </summary>
        const uint DEVICEMODEL__AnalogSerialOutput__ = 0;
        const uint DEVICENAME__AnalogSerialOutput__ = 1;
        const uint DEVICEMAC__AnalogSerialOutput__ = 2;
        const uint DEVICESERIAL__AnalogSerialOutput__ = 3;
        const uint DEVICEJSONVER__AnalogSerialOutput__ = 4;
        const uint DEVICEUPTIME__AnalogSerialOutput__ = 5;
        const uint DEVICEVER__AnalogSerialOutput__ = 6;
        const uint DEVICEOEMID__AnalogSerialOutput__ = 7;
        const uint DEVICEVENDORID__AnalogSerialOutput__ = 8;
        const uint DEVICENUMOUTPUTS__AnalogSerialOutput__ = 9;
        const uint DEVICENUMINPUTS__AnalogSerialOutput__ = 10;
        const uint GLOBALVOLTAGE__AnalogSerialOutput__ = 11;
        const uint GLOBALCURRENT__AnalogSerialOutput__ = 12;
        const uint GLOBALFREQUENCY__AnalogSerialOutput__ = 13;
        const uint GLOBALTOTALENERGY__AnalogSerialOutput__ = 14;
        /// <summary>
        /// Array string outputs follow contiguously. OUTPUTNAME covers 15 to 22, CURRENT 23 to 30
        /// and LOAD 31 to 38 for eight outlets. INPUTNAME covers 39 to 40, INPUTCOUNT 41 to 42,
        /// INPUTTEMPF 43 to 44 and INPUTTEMPC 45 to 46 for two inputs each.
        /// </summary>
        const uint OUTPUTNAME__AnalogSerialOutput__ = 15;
        const uint CURRENT__AnalogSerialOutput__ = 23;
        const uint LOAD__AnalogSerialOutput__ = 31;
        const uint INPUTNAME__AnalogSerialOutput__ = 39;
        const uint INPUTCOUNT__AnalogSerialOutput__ = 41;
        const uint INPUTTEMPF__AnalogSerialOutput__ = 43;
        const uint INPUTTEMPC__AnalogSerialOutput__ = 45;
        /// <summary>
        /// Parameter numbers for the credentials and host that FunctionMain reads. They are
        /// numbered separately from the signal joins above.
        /// </summary>
        const uint USERNAME__Parameter__ = 10;
        const uint PASSWORD__Parameter__ = 11;
        const uint IP__Parameter__ = 12;
        
        DigitalInput GETINFOPDU;
        /// <summary>
        /// These arrays are 1-based: LogosSplusInitialize fills slots 1 through 8, and slot n
        /// corresponds to outlet n.
        /// </summary>
        InOutArray<DigitalInput> POWERTOGGLE;
        InOutArray<DigitalInput> POWERON;
        InOutArray<DigitalInput> POWEROFF;
        InOutArray<DigitalInput> POWERRESET;
        InOutArray<DigitalOutput> POWERFB;
        StringOutput DEVICEMODEL;
        StringOutput DEVICENAME;
        StringOutput DEVICEMAC;
        StringOutput DEVICESERIAL;
        StringOutput DEVICEJSONVER;
        StringOutput DEVICEUPTIME;
        StringOutput DEVICEVER;
        StringOutput DEVICEOEMID;
        StringOutput DEVICEVENDORID;
        StringOutput DEVICENUMOUTPUTS;
        StringOutput DEVICENUMINPUTS;
        StringOutput GLOBALVOLTAGE;
        StringOutput GLOBALCURRENT;
        StringOutput GLOBALFREQUENCY;
        StringOutput GLOBALTOTALENERGY;
        InOutArray<StringOutput> OUTPUTNAME;
        InOutArray<StringOutput> CURRENT;
        InOutArray<StringOutput> LOAD;
        InOutArray<StringOutput> INPUTNAME;
        InOutArray<StringOutput> INPUTCOUNT;
        InOutArray<StringOutput> INPUTTEMPF;
        InOutArray<StringOutput> INPUTTEMPC;
        StringParameter USERNAME;
        StringParameter PASSWORD;
        StringParameter IP;
        /// <summary>
        /// The single driver that every reading and command goes through, shared by FunctionMain
        /// and all push handlers. It is assigned only in LogosSimplSharpInitialize. Its Initialize
        /// call happens only in FunctionMain, so a handler that fires before that point reaches a
        /// driver on which Initialize has not yet been called.
        /// </summary>
        private NetIO.NetIODriver PDU;
        SplusNVRAM _SplusNVRAM;
        private CrestronString MAKEURL( SplusExecutionContext __context__ )
        {
            CrestronString DYN;
            DYN  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 255, this );
            
            __context__.SourceCodeLine = 114;
            MakeString ( DYN , "http://{0}/netio.json", IP ) ; 
            __context__.SourceCodeLine = 116;
            return ( DYN ) ; 
            
            }
            
        /// <summary>
        /// Copies the eleven device identity fields from the driver into their string outputs. Only
        /// FunctionMain calls this method, so these outputs, uptime included, keep their startup
        /// values after later GETINFOPDU pushes.
        /// </summary>
        private void GETDEVICEDATA (  SplusExecutionContext __context__ ) 
            { 
            __context__.SourceCodeLine = 121;
            DEVICEMODEL  .UpdateValue ( PDU . GetDeviceModel (  )  ) ; 
            __context__.SourceCodeLine = 122;
            DEVICENAME  .UpdateValue ( PDU . GetDeviceName (  )  ) ; 
            __context__.SourceCodeLine = 123;
            DEVICEMAC  .UpdateValue ( PDU . GetDeviceMAC (  )  ) ; 
            __context__.SourceCodeLine = 124;
            DEVICESERIAL  .UpdateValue ( PDU . GetDeviceSN (  )  ) ; 
            __context__.SourceCodeLine = 125;
            DEVICEJSONVER  .UpdateValue ( PDU . GetDeviceJSONVer (  )  ) ; 
            __context__.SourceCodeLine = 126;
            DEVICEUPTIME  .UpdateValue ( PDU . GetDeviceUptime (  )  ) ; 
            __context__.SourceCodeLine = 127;
            DEVICEVER  .UpdateValue ( PDU . GetDeviceVersion (  )  ) ; 
            __context__.SourceCodeLine = 128;
            DEVICEOEMID  .UpdateValue ( PDU . GetDeviceOemID (  )  ) ; 
            __context__.SourceCodeLine = 129;
            DEVICEVENDORID  .UpdateValue ( PDU . GetDeviceVendorID (  )  ) ; 
            __context__.SourceCodeLine = 130;
            DEVICENUMOUTPUTS  .UpdateValue ( PDU . GetDeviceNumOutputs (  )  ) ; 
            __context__.SourceCodeLine = 131;
            DEVICENUMINPUTS  .UpdateValue ( PDU . GetDeviceNumInputs (  )  ) ; 
            
            }
            
        /// <summary>
        /// Copies the four whole-unit readings into their string outputs. Both callers run it right
        /// after PDU.GetInfo, so it reads whatever that fetch left in the driver.
        /// </summary>
        private void GETGLOBALDATA (  SplusExecutionContext __context__ ) 
            { 
            __context__.SourceCodeLine = 137;
            GLOBALVOLTAGE  .UpdateValue ( PDU . GetGlobalVoltage (  )  ) ; 
            __context__.SourceCodeLine = 138;
            GLOBALCURRENT  .UpdateValue ( PDU . GetGlobalCurrent (  )  ) ; 
            __context__.SourceCodeLine = 139;
            GLOBALFREQUENCY  .UpdateValue ( PDU . GetGlobalFrequency (  )  ) ; 
            __context__.SourceCodeLine = 140;
            GLOBALTOTALENERGY  .UpdateValue ( PDU . GetGlobalEnergy (  )  ) ; 
            
            }
            
        /// <summary>
        /// Refreshes names, on/off feedback, current and load for outlets 1 to 8 in four separate
        /// passes. Each pass updates one output group for all outlets before the next group starts.
        /// The signal arrays are 1-based and the driver getters take I - 1, so slot 1 reads driver
        /// index 0 and slot 8 reads index 7.
        /// </summary>
        private void GETOUTPUTSDATA (  SplusExecutionContext __context__ ) 
            { 
            ushort I = 0;
            
            
            __context__.SourceCodeLine = 147;
            ushort __FN_FORSTART_VAL__1 = (ushort) ( 1 ) ;
            ushort __FN_FOREND_VAL__1 = (ushort)8; 
            int __FN_FORSTEP_VAL__1 = (int)1; 
            for ( I  = __FN_FORSTART_VAL__1; (__FN_FORSTEP_VAL__1 > 0)  ? ( (I  >= __FN_FORSTART_VAL__1) && (I  <= __FN_FOREND_VAL__1) ) : ( (I  <= __FN_FORSTART_VAL__1) && (I  >= __FN_FOREND_VAL__1) ) ; I  += (ushort)__FN_FORSTEP_VAL__1) 
                { 
                __context__.SourceCodeLine = 148;
                OUTPUTNAME [ I]  .UpdateValue ( PDU . GetOutputName (  (int) ( I - 1 )  )  ) ; 
                __context__.SourceCodeLine = 147;
                } 
            
            __context__.SourceCodeLine = 150;
            ushort __FN_FORSTART_VAL__2 = (ushort) ( 1 ) ;
            ushort __FN_FOREND_VAL__2 = (ushort)8; 
            int __FN_FORSTEP_VAL__2 = (int)1; 
            for ( I  = __FN_FORSTART_VAL__2; (__FN_FORSTEP_VAL__2 > 0)  ? ( (I  >= __FN_FORSTART_VAL__2) && (I  <= __FN_FOREND_VAL__2) ) : ( (I  <= __FN_FORSTART_VAL__2) && (I  >= __FN_FOREND_VAL__2) ) ; I  += (ushort)__FN_FORSTEP_VAL__2) 
                { 
                __context__.SourceCodeLine = 151;
                // The driver's per-outlet state is cast to ushort and written straight into the
                // feedback output's Value rather than through UpdateValue, as the string outputs
                // use.
                POWERFB [ I] . Value = (ushort) ( PDU.GetOutputState( (int)( I - 1 ) ) ) ; 
                __context__.SourceCodeLine = 150;
                } 
            
            __context__.SourceCodeLine = 153;
            ushort __FN_FORSTART_VAL__3 = (ushort) ( 1 ) ;
            ushort __FN_FOREND_VAL__3 = (ushort)8; 
            int __FN_FORSTEP_VAL__3 = (int)1; 
            for ( I  = __FN_FORSTART_VAL__3; (__FN_FORSTEP_VAL__3 > 0)  ? ( (I  >= __FN_FORSTART_VAL__3) && (I  <= __FN_FOREND_VAL__3) ) : ( (I  <= __FN_FORSTART_VAL__3) && (I  >= __FN_FOREND_VAL__3) ) ; I  += (ushort)__FN_FORSTEP_VAL__3) 
                { 
                __context__.SourceCodeLine = 154;
                CURRENT [ I]  .UpdateValue ( PDU . GetOutputCurrent (  (int) ( I - 1 )  )  ) ; 
                __context__.SourceCodeLine = 153;
                } 
            
            __context__.SourceCodeLine = 156;
            ushort __FN_FORSTART_VAL__4 = (ushort) ( 1 ) ;
            ushort __FN_FOREND_VAL__4 = (ushort)8; 
            int __FN_FORSTEP_VAL__4 = (int)1; 
            for ( I  = __FN_FORSTART_VAL__4; (__FN_FORSTEP_VAL__4 > 0)  ? ( (I  >= __FN_FORSTART_VAL__4) && (I  <= __FN_FOREND_VAL__4) ) : ( (I  <= __FN_FORSTART_VAL__4) && (I  >= __FN_FOREND_VAL__4) ) ; I  += (ushort)__FN_FORSTEP_VAL__4) 
                { 
                __context__.SourceCodeLine = 157;
                LOAD [ I]  .UpdateValue ( PDU . GetOutputLoad (  (int) ( I - 1 )  )  ) ; 
                __context__.SourceCodeLine = 156;
                } 
            
            }
            
        private void GETINPUTSDATA (  SplusExecutionContext __context__ ) 
            { 
            ushort I = 0;
            
            
            __context__.SourceCodeLine = 164;
            ushort __FN_FORSTART_VAL__1 = (ushort) ( 1 ) ;
            ushort __FN_FOREND_VAL__1 = (ushort)2; 
            int __FN_FORSTEP_VAL__1 = (int)1; 
            for ( I  = __FN_FORSTART_VAL__1; (__FN_FORSTEP_VAL__1 > 0)  ? ( (I  >= __FN_FORSTART_VAL__1) && (I  <= __FN_FOREND_VAL__1) ) : ( (I  <= __FN_FORSTART_VAL__1) && (I  >= __FN_FOREND_VAL__1) ) ; I  += (ushort)__FN_FORSTEP_VAL__1) 
                { 
                __context__.SourceCodeLine = 165;
                INPUTNAME [ I]  .UpdateValue ( PDU . GetInputName (  (int) ( I - 1 )  )  ) ; 
                __context__.SourceCodeLine = 164;
                } 
            
            __context__.SourceCodeLine = 167;
            ushort __FN_FORSTART_VAL__2 = (ushort) ( 1 ) ;
            ushort __FN_FOREND_VAL__2 = (ushort)2; 
            int __FN_FORSTEP_VAL__2 = (int)1; 
            for ( I  = __FN_FORSTART_VAL__2; (__FN_FORSTEP_VAL__2 > 0)  ? ( (I  >= __FN_FORSTART_VAL__2) && (I  <= __FN_FOREND_VAL__2) ) : ( (I  <= __FN_FORSTART_VAL__2) && (I  >= __FN_FOREND_VAL__2) ) ; I  += (ushort)__FN_FORSTEP_VAL__2) 
                { 
                __context__.SourceCodeLine = 168;
                INPUTCOUNT [ I]  .UpdateValue ( Functions.ItoA (  (int) ( PDU.GetInputCount( (int)( I - 1 ) ) )  )  ) ; 
                __context__.SourceCodeLine = 167;
                } 
            
            __context__.SourceCodeLine = 170;
            ushort __FN_FORSTART_VAL__3 = (ushort) ( 1 ) ;
            ushort __FN_FOREND_VAL__3 = (ushort)2; 
            int __FN_FORSTEP_VAL__3 = (int)1; 
            for ( I  = __FN_FORSTART_VAL__3; (__FN_FORSTEP_VAL__3 > 0)  ? ( (I  >= __FN_FORSTART_VAL__3) && (I  <= __FN_FOREND_VAL__3) ) : ( (I  <= __FN_FORSTART_VAL__3) && (I  >= __FN_FOREND_VAL__3) ) ; I  += (ushort)__FN_FORSTEP_VAL__3) 
                { 
                __context__.SourceCodeLine = 171;
                INPUTTEMPC [ I]  .UpdateValue ( Functions.ItoA (  (int) ( PDU.GetInputTempC( (int)( I - 1 ) ) )  )  ) ; 
                __context__.SourceCodeLine = 170;
                } 
            
            __context__.SourceCodeLine = 173;
            ushort __FN_FORSTART_VAL__4 = (ushort) ( 1 ) ;
            ushort __FN_FOREND_VAL__4 = (ushort)2; 
            int __FN_FORSTEP_VAL__4 = (int)1; 
            for ( I  = __FN_FORSTART_VAL__4; (__FN_FORSTEP_VAL__4 > 0)  ? ( (I  >= __FN_FORSTART_VAL__4) && (I  <= __FN_FOREND_VAL__4) ) : ( (I  <= __FN_FORSTART_VAL__4) && (I  >= __FN_FOREND_VAL__4) ) ; I  += (ushort)__FN_FORSTEP_VAL__4) 
                { 
                __context__.SourceCodeLine = 174;
                INPUTTEMPF [ I]  .UpdateValue ( Functions.ItoA (  (int) ( PDU.GetInputTempF( (int)( I - 1 ) ) )  )  ) ; 
                __context__.SourceCodeLine = 173;
                } 
            
            }
            
        /// <summary>
        /// Refresh on demand: asks the driver to GetInfo, then updates the global, outlet and input
        /// outputs in that order. An exception at any step goes to ObjectCatchHandler and skips the
        /// remaining steps. Outputs written before the failure keep their new values, and the rest
        /// keep their old ones. ObjectFinallyHandler runs in both cases.
        /// </summary>
        object GETINFOPDU_OnPush_0 ( object __EventInfo__ )
        
            { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                __context__.SourceCodeLine = 184;
                PDU . GetInfo (  ) ; 
                __context__.SourceCodeLine = 186;
                GETGLOBALDATA (  __context__  ) ; 
                __context__.SourceCodeLine = 188;
                GETOUTPUTSDATA (  __context__  ) ; 
                __context__.SourceCodeLine = 190;
                GETINPUTSDATA (  __context__  ) ; 
                
            
            }
            catch(System.Exception ObjectCatchHandlerException)
            {
                ObjectCatchHandler(ObjectCatchHandlerException);
            }
            finally
            {
                ObjectFinallyHandler( __SignalEventArg__ );
            }
            return this;
            
        }
        
    /// <summary>
    /// One handler shared by all eight POWERON inputs. GetLastModifiedArrayIndex reports which
    /// element was pushed, so a push on POWERON[3] gives I = 3.
    /// </summary>
    object POWERON_OnPush_1 ( object __EventInfo__ )
    
        { 
        SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
            ushort I = 0;
            
            
            __context__.SourceCodeLine = 197;
            I = (ushort) ( Functions.GetLastModifiedArrayIndex( __SignalEventArg__ ) ) ; 
            __context__.SourceCodeLine = 199;
            // Sends action code 1 for the pushed outlet. OutputAction receives the 1-based array
            // index as it is, while the getters in GETOUTPUTSDATA receive I - 1. The off, toggle
            // and reset handlers pass their index the same way, with codes 0, 4 and 2.
            PDU . OutputAction (  (int) ( I ) , (int)( 1 ) ) ; 
            __context__.SourceCodeLine = 201;
            // Refreshes only the outlet outputs, straight after the action. GetInfo is not called
            // in between, so the names, feedback, current and load shown are what the driver's
            // getters return at that moment.
            GETOUTPUTSDATA (  __context__  ) ; 
            
        
        }
        catch(System.Exception ObjectCatchHandlerException)
        {
            ObjectCatchHandler(ObjectCatchHandlerException);
        }
        finally
        {
            ObjectFinallyHandler( __SignalEventArg__ );
        }
        return this;
        
    }
    
/// <summary>
/// Same flow as the POWERON handler: finds the pushed element of POWEROFF and sends action code 0
/// for that index before the outlet refresh.
/// </summary>
object POWEROFF_OnPush_2 ( object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        ushort I = 0;
        
        
        __context__.SourceCodeLine = 208;
        I = (ushort) ( Functions.GetLastModifiedArrayIndex( __SignalEventArg__ ) ) ; 
        __context__.SourceCodeLine = 210;
        PDU . OutputAction (  (int) ( I ) , (int)( 0 ) ) ; 
        __context__.SourceCodeLine = 212;
        GETOUTPUTSDATA (  __context__  ) ; 
        
    
    }
    catch(System.Exception ObjectCatchHandlerException)
    {
        ObjectCatchHandler(ObjectCatchHandlerException);
    }
    finally
    {
        ObjectFinallyHandler( __SignalEventArg__ );
    }
    return this;
    
}

/// <summary>
/// Same flow for POWERTOGGLE with action code 4, followed by the same outlet refresh without a
/// GetInfo call.
/// </summary>
object POWERTOGGLE_OnPush_3 ( object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        ushort I = 0;
        
        
        __context__.SourceCodeLine = 219;
        I = (ushort) ( Functions.GetLastModifiedArrayIndex( __SignalEventArg__ ) ) ; 
        __context__.SourceCodeLine = 221;
        PDU . OutputAction (  (int) ( I ) , (int)( 4 ) ) ; 
        __context__.SourceCodeLine = 223;
        GETOUTPUTSDATA (  __context__  ) ; 
        
    
    }
    catch(System.Exception ObjectCatchHandlerException)
    {
        ObjectCatchHandler(ObjectCatchHandlerException);
    }
    finally
    {
        ObjectFinallyHandler( __SignalEventArg__ );
    }
    return this;
    
}

/// <summary>
/// Same flow for POWERRESET with action code 2. The outlet refresh runs as soon as OutputAction
/// returns.
/// </summary>
object POWERRESET_OnPush_4 ( object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        ushort I = 0;
        
        
        __context__.SourceCodeLine = 230;
        I = (ushort) ( Functions.GetLastModifiedArrayIndex( __SignalEventArg__ ) ) ; 
        __context__.SourceCodeLine = 232;
        PDU . OutputAction (  (int) ( I ) , (int)( 2 ) ) ; 
        __context__.SourceCodeLine = 234;
        GETOUTPUTSDATA (  __context__  ) ; 
        
    
    }
    catch(System.Exception ObjectCatchHandlerException)
    {
        ObjectCatchHandler(ObjectCatchHandlerException);
    }
    finally
    {
        ObjectFinallyHandler( __SignalEventArg__ );
    }
    return this;
    
}

/// <summary>
/// Startup path. It blocks in WaitForInitializationComplete before reading USERNAME, PASSWORD or
/// IP, then builds the URL, initializes the driver, fetches once and fills all four output groups.
/// This is the only path that sets the device identity outputs.
/// </summary>
public override object FunctionMain (  object __obj__ ) 
    { 
    CrestronString URL;
    URL  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 255, this );
    
    
    try
    {
        SplusExecutionContext __context__ = SplusFunctionMainStartCode();
        
        __context__.SourceCodeLine = 247;
        WaitForInitializationComplete ( ) ; 
        __context__.SourceCodeLine = 249;
        // The formatted URL is copied into a local 255-character string, whose text is then handed
        // to the driver.
        URL  .UpdateValue ( MAKEURL (  __context__  )  ) ; 
        __context__.SourceCodeLine = 251;
        // Initialize is called only here, with plain strings from the parameters and URL. The push
        // handlers never call it themselves, so they depend on this step having completed.
        PDU . Initialize (  USERNAME.ToString() , PASSWORD.ToString() , URL.ToString() ) ; 
        __context__.SourceCodeLine = 253;
        PDU . GetInfo (  ) ; 
        __context__.SourceCodeLine = 255;
        GETDEVICEDATA (  __context__  ) ; 
        __context__.SourceCodeLine = 257;
        GETGLOBALDATA (  __context__  ) ; 
        __context__.SourceCodeLine = 259;
        GETOUTPUTSDATA (  __context__  ) ; 
        __context__.SourceCodeLine = 261;
        GETINPUTSDATA (  __context__  ) ; 
        
        
    }
    catch(System.Exception ObjectCatchHandlerException)
    {
        // An exception during initialization or the first fetch lands here, and the remaining
        // reads are skipped. Outputs not yet written stay at their defaults until a GETINFOPDU
        // push fills the global, outlet and input groups.
        ObjectCatchHandler(ObjectCatchHandlerException);
    }
    finally
    {
        ObjectFinallyHandler();
    }
    return __obj__;
    }
    
    


/// <summary>
/// Creates each signal, binds it to its join number and adds it to the module's input, output or
/// parameter list. Each array is created with its element count and then filled at 1-based slot i +
/// 1 with join start + i. For example, POWERON slot 4 is built at i = 3 with join 9 + 3 = 12.
/// </summary>
public override void LogosSplusInitialize()
{
    SocketInfo __socketinfo__ = new SocketInfo( 1, this );
    InitialParametersClass.ResolveHostName = __socketinfo__.ResolveHostName;
    
    _SplusNVRAM = new SplusNVRAM( this );
    
    GETINFOPDU  = new DigitalInput( GETINFOPDU__DigitalInput__, this );
    m_DigitalInputList.Add( GETINFOPDU__DigitalInput__, GETINFOPDU );
    
    POWERTOGGLE  = new InOutArray<DigitalInput>( 8, this );
    for( uint i = 0; i < 8; i++ )
    {
        // Each digital input element receives its array's starting join as a second argument
        // alongside its own join. The digital and string outputs further down receive only their
        // own join.
        POWERTOGGLE[i+1]  = new DigitalInput( POWERTOGGLE__DigitalInput__ + i, POWERTOGGLE__DigitalInput__, this );
        m_DigitalInputList.Add( POWERTOGGLE__DigitalInput__ + i, POWERTOGGLE[i+1] );
    }
    
    POWERON  = new InOutArray<DigitalInput>( 8, this );
    for( uint i = 0; i < 8; i++ )
    {
        POWERON[i+1]  = new DigitalInput( POWERON__DigitalInput__ + i, POWERON__DigitalInput__, this );
        m_DigitalInputList.Add( POWERON__DigitalInput__ + i, POWERON[i+1] );
    }
    
    POWEROFF  = new InOutArray<DigitalInput>( 8, this );
    for( uint i = 0; i < 8; i++ )
    {
        POWEROFF[i+1]  = new DigitalInput( POWEROFF__DigitalInput__ + i, POWEROFF__DigitalInput__, this );
        m_DigitalInputList.Add( POWEROFF__DigitalInput__ + i, POWEROFF[i+1] );
    }
    
    POWERRESET  = new InOutArray<DigitalInput>( 8, this );
    for( uint i = 0; i < 8; i++ )
    {
        POWERRESET[i+1]  = new DigitalInput( POWERRESET__DigitalInput__ + i, POWERRESET__DigitalInput__, this );
        m_DigitalInputList.Add( POWERRESET__DigitalInput__ + i, POWERRESET[i+1] );
    }
    
    POWERFB  = new InOutArray<DigitalOutput>( 8, this );
    for( uint i = 0; i < 8; i++ )
    {
        POWERFB[i+1]  = new DigitalOutput( POWERFB__DigitalOutput__ + i, this );
        m_DigitalOutputList.Add( POWERFB__DigitalOutput__ + i, POWERFB[i+1] );
    }
    
    DEVICEMODEL  = new StringOutput( DEVICEMODEL__AnalogSerialOutput__, this );
    m_StringOutputList.Add( DEVICEMODEL__AnalogSerialOutput__, DEVICEMODEL );
    
    DEVICENAME  = new StringOutput( DEVICENAME__AnalogSerialOutput__, this );
    m_StringOutputList.Add( DEVICENAME__AnalogSerialOutput__, DEVICENAME );
    
    DEVICEMAC  = new StringOutput( DEVICEMAC__AnalogSerialOutput__, this );
    m_StringOutputList.Add( DEVICEMAC__AnalogSerialOutput__, DEVICEMAC );
    
    DEVICESERIAL  = new StringOutput( DEVICESERIAL__AnalogSerialOutput__, this );
    m_StringOutputList.Add( DEVICESERIAL__AnalogSerialOutput__, DEVICESERIAL );
    
    DEVICEJSONVER  = new StringOutput( DEVICEJSONVER__AnalogSerialOutput__, this );
    m_StringOutputList.Add( DEVICEJSONVER__AnalogSerialOutput__, DEVICEJSONVER );
    
    DEVICEUPTIME  = new StringOutput( DEVICEUPTIME__AnalogSerialOutput__, this );
    m_StringOutputList.Add( DEVICEUPTIME__AnalogSerialOutput__, DEVICEUPTIME );
    
    DEVICEVER  = new StringOutput( DEVICEVER__AnalogSerialOutput__, this );
    m_StringOutputList.Add( DEVICEVER__AnalogSerialOutput__, DEVICEVER );
    
    DEVICEOEMID  = new StringOutput( DEVICEOEMID__AnalogSerialOutput__, this );
    m_StringOutputList.Add( DEVICEOEMID__AnalogSerialOutput__, DEVICEOEMID );
    
    DEVICEVENDORID  = new StringOutput( DEVICEVENDORID__AnalogSerialOutput__, this );
    m_StringOutputList.Add( DEVICEVENDORID__AnalogSerialOutput__, DEVICEVENDORID );
    
    DEVICENUMOUTPUTS  = new StringOutput( DEVICENUMOUTPUTS__AnalogSerialOutput__, this );
    m_StringOutputList.Add( DEVICENUMOUTPUTS__AnalogSerialOutput__, DEVICENUMOUTPUTS );
    
    DEVICENUMINPUTS  = new StringOutput( DEVICENUMINPUTS__AnalogSerialOutput__, this );
    m_StringOutputList.Add( DEVICENUMINPUTS__AnalogSerialOutput__, DEVICENUMINPUTS );
    
    GLOBALVOLTAGE  = new StringOutput( GLOBALVOLTAGE__AnalogSerialOutput__, this );
    m_StringOutputList.Add( GLOBALVOLTAGE__AnalogSerialOutput__, GLOBALVOLTAGE );
    
    GLOBALCURRENT  = new StringOutput( GLOBALCURRENT__AnalogSerialOutput__, this );
    m_StringOutputList.Add( GLOBALCURRENT__AnalogSerialOutput__, GLOBALCURRENT );
    
    GLOBALFREQUENCY  = new StringOutput( GLOBALFREQUENCY__AnalogSerialOutput__, this );
    m_StringOutputList.Add( GLOBALFREQUENCY__AnalogSerialOutput__, GLOBALFREQUENCY );
    
    GLOBALTOTALENERGY  = new StringOutput( GLOBALTOTALENERGY__AnalogSerialOutput__, this );
    m_StringOutputList.Add( GLOBALTOTALENERGY__AnalogSerialOutput__, GLOBALTOTALENERGY );
    
    OUTPUTNAME  = new InOutArray<StringOutput>( 8, this );
    for( uint i = 0; i < 8; i++ )
    {
        OUTPUTNAME[i+1]  = new StringOutput( OUTPUTNAME__AnalogSerialOutput__ + i, this );
        m_StringOutputList.Add( OUTPUTNAME__AnalogSerialOutput__ + i, OUTPUTNAME[i+1] );
    }
    
    CURRENT  = new InOutArray<StringOutput>( 8, this );
    for( uint i = 0; i < 8; i++ )
    {
        CURRENT[i+1]  = new StringOutput( CURRENT__AnalogSerialOutput__ + i, this );
        m_StringOutputList.Add( CURRENT__AnalogSerialOutput__ + i, CURRENT[i+1] );
    }
    
    LOAD  = new InOutArray<StringOutput>( 8, this );
    for( uint i = 0; i < 8; i++ )
    {
        LOAD[i+1]  = new StringOutput( LOAD__AnalogSerialOutput__ + i, this );
        m_StringOutputList.Add( LOAD__AnalogSerialOutput__ + i, LOAD[i+1] );
    }
    
    // The input arrays hold two elements, which matches the 1 to 2 loops in GETINPUTSDATA.
    // Changing one of these counts without the other leaves slots unread or reads slots that do
    // not exist.
    INPUTNAME  = new InOutArray<StringOutput>( 2, this );
    for( uint i = 0; i < 2; i++ )
    {
        INPUTNAME[i+1]  = new StringOutput( INPUTNAME__AnalogSerialOutput__ + i, this );
        m_StringOutputList.Add( INPUTNAME__AnalogSerialOutput__ + i, INPUTNAME[i+1] );
    }
    
    INPUTCOUNT  = new InOutArray<StringOutput>( 2, this );
    for( uint i = 0; i < 2; i++ )
    {
        INPUTCOUNT[i+1]  = new StringOutput( INPUTCOUNT__AnalogSerialOutput__ + i, this );
        m_StringOutputList.Add( INPUTCOUNT__AnalogSerialOutput__ + i, INPUTCOUNT[i+1] );
    }
    
    INPUTTEMPF  = new InOutArray<StringOutput>( 2, this );
    for( uint i = 0; i < 2; i++ )
    {
        INPUTTEMPF[i+1]  = new StringOutput( INPUTTEMPF__AnalogSerialOutput__ + i, this );
        m_StringOutputList.Add( INPUTTEMPF__AnalogSerialOutput__ + i, INPUTTEMPF[i+1] );
    }
    
    INPUTTEMPC  = new InOutArray<StringOutput>( 2, this );
    for( uint i = 0; i < 2; i++ )
    {
        INPUTTEMPC[i+1]  = new StringOutput( INPUTTEMPC__AnalogSerialOutput__ + i, this );
        m_StringOutputList.Add( INPUTTEMPC__AnalogSerialOutput__ + i, INPUTTEMPC[i+1] );
    }
    
    USERNAME = new StringParameter( USERNAME__Parameter__, this );
    m_ParameterList.Add( USERNAME__Parameter__, USERNAME );
    
    PASSWORD = new StringParameter( PASSWORD__Parameter__, this );
    m_ParameterList.Add( PASSWORD__Parameter__, PASSWORD );
    
    IP = new StringParameter( IP__Parameter__, this );
    m_ParameterList.Add( IP__Parameter__, IP );
    
    
    // Registers push handlers. GETINFOPDU gets its own handler, and each element of a power array
    // gets a separate wrapper around the one handler for its array. Only OnDigitalPush is
    // registered, so releases of these inputs run no code.
    GETINFOPDU.OnDigitalPush.Add( new InputChangeHandlerWrapper( GETINFOPDU_OnPush_0, false ) );
    for( uint i = 0; i < 8; i++ )
        POWERON[i+1].OnDigitalPush.Add( new InputChangeHandlerWrapper( POWERON_OnPush_1, false ) );
        
    for( uint i = 0; i < 8; i++ )
        POWEROFF[i+1].OnDigitalPush.Add( new InputChangeHandlerWrapper( POWEROFF_OnPush_2, false ) );
        
    for( uint i = 0; i < 8; i++ )
        POWERTOGGLE[i+1].OnDigitalPush.Add( new InputChangeHandlerWrapper( POWERTOGGLE_OnPush_3, false ) );
        
    for( uint i = 0; i < 8; i++ )
        POWERRESET[i+1].OnDigitalPush.Add( new InputChangeHandlerWrapper( POWERRESET_OnPush_4, false ) );
        
    // The nonvolatile structure declares no fields. It is populated and then assigned to the
    // module's NVRAM property.
    _SplusNVRAM.PopulateCustomAttributeList( true );
    
    NVRAM = _SplusNVRAM;
    
}
/// <summary>
/// Creates the driver object, the only assignment to PDU. Its Initialize call is left to
/// FunctionMain.
/// </summary>
public override void LogosSimplSharpInitialize()
{
    PDU  = new NetIO.NetIODriver();
    
}

/// <summary>
/// Passes the instance name, reference ID and string encoding straight to the SplusObject base; all
/// setup happens in the two initialize overrides.
/// </summary>
public UserModuleClass_NETIO_SPLUS_V1_0 ( string InstanceName, string ReferenceID, CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}


/// <summary>
/// An empty nonvolatile structure. It holds no values, so nothing in this module is kept across
/// restarts through it.
/// </summary>
[SplusStructAttribute(-1, true, false)]
public class SplusNVRAM : SplusStructureBase
{

    public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
    
}
}
} // END NAMESPACE
