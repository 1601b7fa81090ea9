/*
 * Connects this module's signals to one NetIODriver instance for a device with eight outputs and
 * two inputs. At startup, and again on each INITIALIZE push, it puts the IP input into an http URL
 * ending in /netio.json. It passes that URL, the username and the password to the driver, calls
 * GetInfo, and then copies device, global, per-output and per-input readings onto string outputs
 * and the POWERFB digital outputs. GETINFOPDU repeats that read-out without the device block. The
 * power and rename handlers send one command for the pressed element and then re-read only the
 * output readings. Every driver call goes through the PDU field created in
 * LogosSimplSharpInitialize.
 */
using System;
using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronIO;
using Crestron.Logos.SplusObjects;
using Crestron.Logos.SplusLibrary;
using NetIO;


namespace UserModule_NETIO_SPLUS_V1_1
{
    /// <summary>
    /// Signal objects are created and wired in LogosSplusInitialize, and the driver is created in
    /// LogosSimplSharpInitialize. The event handlers and FunctionMain then read and write those
    /// fields.
    /// </summary>
    public class UserModuleClass_NETIO_SPLUS_V1_1 : SplusObject
    {
        /// <summary>
        /// Static, so this one lock object is shared by every instance of the class in the program.
        /// </summary>
        static CCriticalSection g_criticalSection = new CCriticalSection();
        /// <summary>
        /// Returns the null test as an integer, 1 for null and 0 otherwise, instead of a bool.
        /// </summary>
        public int IsNull(object obj){
            return (obj == null) ? 1 : 0;
        }
        
        
        
        
        
        /*SPLUS CONSTANTS*/
        /*DIGITAL INPUTS*/
        const uint INITIALIZE__DigitalInput__ =  0 ;
        /// <summary>
        /// Each digital input array takes a block of eight numbers starting at its base.
        /// POWERTOGGLE uses 2-9, POWERON 10-17, POWEROFF 18-25, POWERRESET 26-33 and SETNEWNAME
        /// 34-41, after the single inputs INITIALIZE (0) and GETINFOPDU (1). Changing an array
        /// length means shifting every later base.
        /// </summary>
        const uint GETINFOPDU__DigitalInput__ =  1 ;
        const uint POWERTOGGLE__DigitalInput__ =  2 ;
        const uint POWERON__DigitalInput__ =  10 ;
        const uint POWEROFF__DigitalInput__ =  18 ;
        const uint POWERRESET__DigitalInput__ =  26 ;
        const uint SETNEWNAME__DigitalInput__ =  34 ;
        
        /*ANALOG INPUTS*/
        const uint USERNAME__AnalogSerialInput__ =  0 ;
        /// <summary>
        /// String inputs are numbered USERNAME 0, PASSWORD 1 and IP 2, and the eight NEWNAME
        /// elements take 3-10 from the NEWNAME base.
        /// </summary>
        const uint PASSWORD__AnalogSerialInput__ =  1 ;
        const uint IP__AnalogSerialInput__ =  2 ;
        const uint NEWNAME__AnalogSerialInput__ =  3 ;
        
        /*ANALOG OUTPUTS*/
        const uint DEVICEMODEL__AnalogSerialOutput__ =  0 ;
        const uint DEVICENAME__AnalogSerialOutput__ =  1 ;
        const uint DEVICEMAC__AnalogSerialOutput__ =  2 ;
        const uint DEVICESERIAL__AnalogSerialOutput__ =  3 ;
        const uint DEVICEJSONVER__AnalogSerialOutput__ =  4 ;
        const uint DEVICEUPTIME__AnalogSerialOutput__ =  5 ;
        const uint DEVICEVER__AnalogSerialOutput__ =  6 ;
        const uint DEVICEOEMID__AnalogSerialOutput__ =  7 ;
        const uint DEVICEVENDORID__AnalogSerialOutput__ =  8 ;
        const uint DEVICENUMOUTPUTS__AnalogSerialOutput__ =  9 ;
        const uint DEVICENUMINPUTS__AnalogSerialOutput__ =  10 ;
        const uint GLOBALVOLTAGE__AnalogSerialOutput__ =  11 ;
        const uint GLOBALCURRENT__AnalogSerialOutput__ =  12 ;
        const uint GLOBALFREQUENCY__AnalogSerialOutput__ =  13 ;
        const uint GLOBALTOTALENERGY__AnalogSerialOutput__ =  14 ;
        /// <summary>
        /// The single string outputs use 0-14. The arrays follow in blocks: OUTPUTNAME 15-22,
        /// CURRENT 23-30 and LOAD 31-38 with eight each, then INPUTNAME 39-40, INPUTCOUNT 41-42,
        /// INPUTTEMPF 43-44 and INPUTTEMPC 45-46 with two each. A base must equal the previous base
        /// plus that array's length, for example 15 + 8 = 23.
        /// </summary>
        const uint OUTPUTNAME__AnalogSerialOutput__ =  15 ;
        const uint CURRENT__AnalogSerialOutput__ =  23 ;
        const uint LOAD__AnalogSerialOutput__ =  31 ;
        const uint INPUTNAME__AnalogSerialOutput__ =  39 ;
        const uint INPUTCOUNT__AnalogSerialOutput__ =  41 ;
        const uint INPUTTEMPF__AnalogSerialOutput__ =  43 ;
        const uint INPUTTEMPC__AnalogSerialOutput__ =  45 ;
        /// <summary>
        /// Digital outputs are registered in their own list, so POWERFB's numbers 0-7 can share
        /// values with the digital input numbers above.
        /// </summary>
        const uint POWERFB__DigitalOutput__ =  0 ;
        
        /*GLOBAL SYMBOLS INSTANTIATIONS*/
        InOutArray<DigitalOutput> POWERFB;
        StringInput USERNAME;
        StringInput PASSWORD;
        StringInput IP;
        /// <summary>
        /// One rename string per output. SETNEWNAME reads the element at the same index as the
        /// SETNEWNAME element that was pushed.
        /// </summary>
        InOutArray<StringInput> NEWNAME;
        DigitalInput INITIALIZE;
        DigitalInput GETINFOPDU;
        InOutArray<DigitalInput> POWERTOGGLE;
        InOutArray<DigitalInput> POWERON;
        InOutArray<DigitalInput> POWEROFF;
        InOutArray<DigitalInput> POWERRESET;
        InOutArray<DigitalInput> SETNEWNAME;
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
        /// <summary>
        /// The single driver shared by all handlers. It stays at its default until
        /// LogosSimplSharpInitialize assigns it, and every handler dereferences it without a check.
        /// </summary>
        NetIODriver PDU;
        /// <summary>
        /// Holder for the module's NVRAM structure; it is handed to the base NVRAM property at the
        /// end of LogosSplusInitialize.
        /// </summary>
        SplusNVRAM _SplusNVRAM;
        
        CrestronString MAKEURL( SplusExecutionContext __context__ )
            { 
            CrestronString PDUURL;
            PDUURL  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 255, this );
            
            
            __context__.SourceCodeLine = 93;
            MakeString ( PDUURL , "http://{0}/netio.json", IP ) ; 
            __context__.SourceCodeLine = 95;
            return ( PDUURL ) ; 
            
            
            }
            
        /// <summary>
        /// Copies eleven device identity and configuration values from the driver to their string
        /// outputs. Only FunctionMain and the INITIALIZE handler call this, so values such as
        /// uptime are not refreshed by GETINFOPDU.
        /// </summary>
        void GETDEVICEDATA (  SplusExecutionContext __context__ ) 
            { 
            __context__.SourceCodeLine = 100;
            DEVICEMODEL  .UpdateValue ( PDU . GetDeviceModel (  )  ) ; 
            __context__.SourceCodeLine = 101;
            DEVICENAME  .UpdateValue ( PDU . GetDeviceName (  )  ) ; 
            __context__.SourceCodeLine = 102;
            DEVICEMAC  .UpdateValue ( PDU . GetDeviceMAC (  )  ) ; 
            __context__.SourceCodeLine = 103;
            DEVICESERIAL  .UpdateValue ( PDU . GetDeviceSN (  )  ) ; 
            __context__.SourceCodeLine = 104;
            DEVICEJSONVER  .UpdateValue ( PDU . GetDeviceJSONVer (  )  ) ; 
            __context__.SourceCodeLine = 105;
            DEVICEUPTIME  .UpdateValue ( PDU . GetDeviceUptime (  )  ) ; 
            __context__.SourceCodeLine = 106;
            DEVICEVER  .UpdateValue ( PDU . GetDeviceVersion (  )  ) ; 
            __context__.SourceCodeLine = 107;
            DEVICEOEMID  .UpdateValue ( PDU . GetDeviceOemID (  )  ) ; 
            __context__.SourceCodeLine = 108;
            DEVICEVENDORID  .UpdateValue ( PDU . GetDeviceVendorID (  )  ) ; 
            __context__.SourceCodeLine = 109;
            DEVICENUMOUTPUTS  .UpdateValue ( PDU . GetDeviceNumOutputs (  )  ) ; 
            __context__.SourceCodeLine = 110;
            DEVICENUMINPUTS  .UpdateValue ( PDU . GetDeviceNumInputs (  )  ) ; 
            
            }
            
        /// <summary>
        /// Copies the four device-wide readings (voltage, current, frequency, total energy) to
        /// their string outputs. Startup, INITIALIZE and GETINFOPDU all call this after GetInfo.
        /// </summary>
        void GETGLOBALDATA (  SplusExecutionContext __context__ ) 
            { 
            __context__.SourceCodeLine = 116;
            GLOBALVOLTAGE  .UpdateValue ( PDU . GetGlobalVoltage (  )  ) ; 
            __context__.SourceCodeLine = 117;
            GLOBALCURRENT  .UpdateValue ( PDU . GetGlobalCurrent (  )  ) ; 
            __context__.SourceCodeLine = 118;
            GLOBALFREQUENCY  .UpdateValue ( PDU . GetGlobalFrequency (  )  ) ; 
            __context__.SourceCodeLine = 119;
            GLOBALTOTALENERGY  .UpdateValue ( PDU . GetGlobalEnergy (  )  ) ; 
            
            }
            
        void GETOUTPUTSDATA (  SplusExecutionContext __context__ ) 
            { 
            ushort I = 0;
            
            
            __context__.SourceCodeLine = 126;
            ushort __FN_FROM_114 = (ushort) ( 1 ) ;
            ushort __FN_FOREND_VAL__1 = (ushort)( 8 ) ; 
            int __FN_FORSTEP_VAL__1 = (int)( 1 ) ; 
            for ( I  = __FN_FROM_114; (__FN_FORSTEP_VAL__1 > 0)  ? ((I  >= __FN_FROM_114) && (I  <= __FN_FOREND_VAL__1))  : ((I  <= __FN_FROM_114) && (I  >= __FN_FOREND_VAL__1)) ; I  += (ushort)__FN_FORSTEP_VAL__1) 
                { 
                __context__.SourceCodeLine = 127;
                // Example: when I = 3, GetOutputName(2) is written to OUTPUTNAME[3], the string
                // output with number 17.
                OUTPUTNAME [ I] . UpdateValue ( PDU . GetOutputName (  (int) ( I - 1 ) )  ) ; 
                __context__.SourceCodeLine = 126;
                } 
            
            __context__.SourceCodeLine = 129;
            ushort __FN_FROM_115 = (ushort) ( 1 ) ;
            ushort __FN_FOREND_VAL__2 = (ushort)( 8 ) ; 
            int __FN_FORSTEP_VAL__2 = (int)( 1 ) ; 
            for ( I  = __FN_FROM_115; (__FN_FORSTEP_VAL__2 > 0)  ? ((I  >= __FN_FROM_115) && (I  <= __FN_FOREND_VAL__2))  : ((I  <= __FN_FROM_115) && (I  >= __FN_FOREND_VAL__2)) ; I  += (ushort)__FN_FORSTEP_VAL__2) 
                { 
                __context__.SourceCodeLine = 130;
                // The state from the driver is cast to ushort and assigned directly as the digital
                // feedback value for POWERFB[I].
                POWERFB [ I]  .Value = (ushort) ( PDU.GetOutputState( (int)I-1) ) ; 
                __context__.SourceCodeLine = 129;
                } 
            
            __context__.SourceCodeLine = 132;
            ushort __FN_FROM_116 = (ushort) ( 1 ) ;
            ushort __FN_FOREND_VAL__3 = (ushort)( 8 ) ; 
            int __FN_FORSTEP_VAL__3 = (int)( 1 ) ; 
            for ( I  = __FN_FROM_116; (__FN_FORSTEP_VAL__3 > 0)  ? ((I  >= __FN_FROM_116) && (I  <= __FN_FOREND_VAL__3))  : ((I  <= __FN_FROM_116) && (I  >= __FN_FOREND_VAL__3)) ; I  += (ushort)__FN_FORSTEP_VAL__3) 
                { 
                __context__.SourceCodeLine = 133;
                // Current and load are passed straight through as the driver returns them, with no
                // conversion here.
                CURRENT [ I] . UpdateValue ( PDU . GetOutputCurrent (  (int) ( I - 1 ) )  ) ; 
                __context__.SourceCodeLine = 132;
                } 
            
            __context__.SourceCodeLine = 135;
            ushort __FN_FROM_117 = (ushort) ( 1 ) ;
            ushort __FN_FOREND_VAL__4 = (ushort)( 8 ) ; 
            int __FN_FORSTEP_VAL__4 = (int)( 1 ) ; 
            for ( I  = __FN_FROM_117; (__FN_FORSTEP_VAL__4 > 0)  ? ((I  >= __FN_FROM_117) && (I  <= __FN_FOREND_VAL__4))  : ((I  <= __FN_FROM_117) && (I  >= __FN_FOREND_VAL__4)) ; I  += (ushort)__FN_FORSTEP_VAL__4) 
                { 
                __context__.SourceCodeLine = 136;
                LOAD [ I] . UpdateValue ( PDU . GetOutputLoad (  (int) ( I - 1 ) )  ) ; 
                __context__.SourceCodeLine = 135;
                } 
            
            
            }
            
        void GETINPUTSDATA (  SplusExecutionContext __context__ ) 
            { 
            ushort I = 0;
            
            
            __context__.SourceCodeLine = 143;
            ushort __FN_FROM_118 = (ushort) ( 1 ) ;
            ushort __FN_FOREND_VAL__1 = (ushort)( 2 ) ; 
            int __FN_FORSTEP_VAL__1 = (int)( 1 ) ; 
            for ( I  = __FN_FROM_118; (__FN_FORSTEP_VAL__1 > 0)  ? ((I  >= __FN_FROM_118) && (I  <= __FN_FOREND_VAL__1))  : ((I  <= __FN_FROM_118) && (I  >= __FN_FOREND_VAL__1)) ; I  += (ushort)__FN_FORSTEP_VAL__1) 
                { 
                __context__.SourceCodeLine = 144;
                INPUTNAME [ I] . UpdateValue ( PDU . GetInputName (  (int) ( I - 1 ) )  ) ; 
                __context__.SourceCodeLine = 143;
                } 
            
            __context__.SourceCodeLine = 146;
            ushort __FN_FROM_119 = (ushort) ( 1 ) ;
            ushort __FN_FOREND_VAL__2 = (ushort)( 2 ) ; 
            int __FN_FORSTEP_VAL__2 = (int)( 1 ) ; 
            for ( I  = __FN_FROM_119; (__FN_FORSTEP_VAL__2 > 0)  ? ((I  >= __FN_FROM_119) && (I  <= __FN_FOREND_VAL__2))  : ((I  <= __FN_FROM_119) && (I  >= __FN_FOREND_VAL__2)) ; I  += (ushort)__FN_FORSTEP_VAL__2) 
                { 
                __context__.SourceCodeLine = 147;
                // Example: when I = 2, GetInputCount(1) is converted to text and written to
                // INPUTCOUNT[2], output number 42.
                INPUTCOUNT [ I] . UpdateValue ( Functions.ItoA (  (int) ( PDU.GetInputCount( (int)I-1) ) )  ) ; 
                __context__.SourceCodeLine = 146;
                } 
            
            __context__.SourceCodeLine = 149;
            ushort __FN_FROM_120 = (ushort) ( 1 ) ;
            ushort __FN_FOREND_VAL__3 = (ushort)( 2 ) ; 
            int __FN_FORSTEP_VAL__3 = (int)( 1 ) ; 
            for ( I  = __FN_FROM_120; (__FN_FORSTEP_VAL__3 > 0)  ? ((I  >= __FN_FROM_120) && (I  <= __FN_FOREND_VAL__3))  : ((I  <= __FN_FROM_120) && (I  >= __FN_FOREND_VAL__3)) ; I  += (ushort)__FN_FORSTEP_VAL__3) 
                { 
                __context__.SourceCodeLine = 150;
                INPUTTEMPC [ I] . UpdateValue ( Functions.ItoA (  (int) ( PDU.GetInputTempC( (int)I-1) ) )  ) ; 
                __context__.SourceCodeLine = 149;
                } 
            
            __context__.SourceCodeLine = 152;
            ushort __FN_FROM_121 = (ushort) ( 1 ) ;
            ushort __FN_FOREND_VAL__4 = (ushort)( 2 ) ; 
            int __FN_FORSTEP_VAL__4 = (int)( 1 ) ; 
            for ( I  = __FN_FROM_121; (__FN_FORSTEP_VAL__4 > 0)  ? ((I  >= __FN_FROM_121) && (I  <= __FN_FOREND_VAL__4))  : ((I  <= __FN_FROM_121) && (I  >= __FN_FOREND_VAL__4)) ; I  += (ushort)__FN_FORSTEP_VAL__4) 
                { 
                __context__.SourceCodeLine = 153;
                INPUTTEMPF [ I] . UpdateValue ( Functions.ItoA (  (int) ( PDU.GetInputTempF( (int)I-1) ) )  ) ; 
                __context__.SourceCodeLine = 152;
                } 
            
            
            }
            
        /// <summary>
        /// Push handler for GETINFOPDU. It calls GetInfo, then refreshes the global, output and
        /// input readings but not the device block. If any driver call throws, the exception goes
        /// to ObjectCatchHandler and the remaining refresh steps are skipped. The finally handler
        /// still runs.
        /// </summary>
        object GETINFOPDU_OnPush_0 ( Object __EventInfo__ )
        
            { 
            SignalEventArgs __infoObj__ = (SignalEventArgs)__EventInfo__;
            try
            {
                // Sets up the execution context used by the helper calls below; it is started from
                // this push's event information.
                SplusExecutionContext __context__ = SplusThreadStartCode(__infoObj__);
                
                
                __context__.SourceCodeLine = 163;
                PDU . GetInfo (  ) ; 
                __context__.SourceCodeLine = 165;
                GETGLOBALDATA (  __context__  ) ; 
                __context__.SourceCodeLine = 167;
                GETOUTPUTSDATA (  __context__  ) ; 
                __context__.SourceCodeLine = 169;
                GETINPUTSDATA (  __context__  ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __infoObj__ ); }
            return this;
        }

        
    /// <summary>
    /// Handler shared by all eight POWERON elements. It works out which element was pushed, sends
    /// one command for it and re-reads the output data.
    /// </summary>
    object POWERON_OnPush_1 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs __infoObj__ = (SignalEventArgs)__EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode(__infoObj__);
            
            ushort I = 0;
            
            
            __context__.SourceCodeLine = 176;
            // Gets the position of the pushed element within POWERON. This is the same 1-based
            // position used to index InOutArray elements, so pushing POWERON[5] gives 5.
            I = (ushort) ( Functions.GetLastModifiedArrayIndex( __infoObj__ ) ) ; 
            __context__.SourceCodeLine = 178;
            PDU . OutputAction (  (int) ( I ) ,  (int) ( 1 ) ) ; 
            __context__.SourceCodeLine = 180;
            // Re-reads all four output passes from the driver after the command, without calling
            // GetInfo first.
            GETOUTPUTSDATA (  __context__  ) ; 
            
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( __infoObj__ ); }
        return this;
    }

    
/// <summary>
/// Handler shared by the eight POWEROFF elements. It takes the pushed element's index, sends action
/// code 0 for it and then re-reads the output data.
/// </summary>
object POWEROFF_OnPush_2 ( Object __EventInfo__ )

    { 
    SignalEventArgs __infoObj__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__infoObj__);
        
        ushort I = 0;
        
        
        __context__.SourceCodeLine = 187;
        // The index comes from the array element that was pushed, so POWEROFF[1] through
        // POWEROFF[8] give 1 through 8.
        I = (ushort) ( Functions.GetLastModifiedArrayIndex( __infoObj__ ) ) ; 
        __context__.SourceCodeLine = 189;
        PDU . OutputAction (  (int) ( I ) ,  (int) ( 0 ) ) ; 
        __context__.SourceCodeLine = 191;
        GETOUTPUTSDATA (  __context__  ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __infoObj__ ); }
    return this;
}

    
/// <summary>
/// Handler shared by the eight POWERTOGGLE elements. It sends action code 4 for the pushed
/// element's index and then re-reads the output data.
/// </summary>
object POWERTOGGLE_OnPush_3 ( Object __EventInfo__ )

    { 
    SignalEventArgs __infoObj__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__infoObj__);
        
        ushort I = 0;
        
        
        __context__.SourceCodeLine = 198;
        I = (ushort) ( Functions.GetLastModifiedArrayIndex( __infoObj__ ) ) ; 
        __context__.SourceCodeLine = 200;
        PDU . OutputAction (  (int) ( I ) ,  (int) ( 4 ) ) ; 
        __context__.SourceCodeLine = 202;
        GETOUTPUTSDATA (  __context__  ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __infoObj__ ); }
    return this;
}

    
/// <summary>
/// Handler shared by the eight POWERRESET elements. It sends action code 2 for the pushed element's
/// index and then re-reads the output data.
/// </summary>
object POWERRESET_OnPush_4 ( Object __EventInfo__ )

    { 
    SignalEventArgs __infoObj__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__infoObj__);
        
        ushort I = 0;
        
        
        __context__.SourceCodeLine = 209;
        I = (ushort) ( Functions.GetLastModifiedArrayIndex( __infoObj__ ) ) ; 
        __context__.SourceCodeLine = 211;
        // As in the other power handlers, a throw here is caught by ObjectCatchHandler and skips
        // the refresh that follows.
        PDU . OutputAction (  (int) ( I ) ,  (int) ( 2 ) ) ; 
        __context__.SourceCodeLine = 213;
        GETOUTPUTSDATA (  __context__  ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __infoObj__ ); }
    return this;
}

    
/// <summary>
/// Handler shared by the eight SETNEWNAME elements. It sends the text in the NEWNAME element at the
/// same index as the new name, then re-reads the output data so OUTPUTNAME is read from the driver
/// again.
/// </summary>
object SETNEWNAME_OnPush_5 ( Object __EventInfo__ )

    { 
    SignalEventArgs __infoObj__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__infoObj__);
        
        ushort I = 0;
        
        
        __context__.SourceCodeLine = 220;
        I = (ushort) ( Functions.GetLastModifiedArrayIndex( __infoObj__ ) ) ; 
        __context__.SourceCodeLine = 222;
        // Pushing SETNEWNAME[4] sends index 4 together with the text of NEWNAME[4]. That text can
        // be up to 64 characters, as set when NEWNAME is created.
        PDU . SetNewName (  (int) ( I ) , NEWNAME [ I ]  .ToString()) ; 
        __context__.SourceCodeLine = 224;
        GETOUTPUTSDATA (  __context__  ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __infoObj__ ); }
    return this;
}

    
/// <summary>
/// Push handler for INITIALIZE. It runs the same sequence as FunctionMain, so new USERNAME,
/// PASSWORD or IP values take effect without restarting the module.
/// </summary>
object INITIALIZE_OnPush_6 ( Object __EventInfo__ )

    { 
    SignalEventArgs __infoObj__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__infoObj__);
        
        CrestronString url;
        url  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 255, this );
        
        
        __context__.SourceCodeLine = 231;
        // The URL is rebuilt from the current IP input each time, so changing IP before the push
        // is enough to change the target.
        url . UpdateValue ( MAKEURL (  __context__ )  ) ; 
        __context__.SourceCodeLine = 233;
        // Initialize is called before GetInfo, and GetInfo before the four read-out helpers. The
        // same order is used in FunctionMain.
        PDU . Initialize ( USERNAME .ToString(), PASSWORD .ToString(), url .ToString()) ; 
        __context__.SourceCodeLine = 235;
        PDU . GetInfo (  ) ; 
        __context__.SourceCodeLine = 237;
        GETDEVICEDATA (  __context__  ) ; 
        __context__.SourceCodeLine = 239;
        GETGLOBALDATA (  __context__  ) ; 
        __context__.SourceCodeLine = 241;
        GETOUTPUTSDATA (  __context__  ) ; 
        __context__.SourceCodeLine = 243;
        GETINPUTSDATA (  __context__  ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __infoObj__ ); }
    return this;
}

    
/// <summary>
/// Startup entry point. It waits for initialization to complete, then sets up the driver from the
/// string inputs and fills every output once. If a step throws, ObjectCatchHandler receives the
/// exception and the outputs stay as they are until INITIALIZE or GETINFOPDU is pushed.
/// </summary>
public override object FunctionMain (  object __obj__ ) 
    { 
    CrestronString url;
    url  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 255, this );
    
    try
    {
        SplusExecutionContext __context__ = SplusFunctionMainStartCode();
        
        __context__.SourceCodeLine = 256;
        // This wait comes before any input is read, so the URL and credentials are taken only
        // after WaitForInitializationComplete returns.
        WaitForInitializationComplete ( ) ; 
        __context__.SourceCodeLine = 258;
        url . UpdateValue ( MAKEURL (  __context__ )  ) ; 
        __context__.SourceCodeLine = 260;
        PDU . Initialize ( USERNAME .ToString(), PASSWORD .ToString(), url .ToString()) ; 
        __context__.SourceCodeLine = 262;
        PDU . GetInfo (  ) ; 
        __context__.SourceCodeLine = 264;
        GETDEVICEDATA (  __context__  ) ; 
        __context__.SourceCodeLine = 266;
        GETGLOBALDATA (  __context__  ) ; 
        __context__.SourceCodeLine = 268;
        GETOUTPUTSDATA (  __context__  ) ; 
        __context__.SourceCodeLine = 270;
        GETINPUTSDATA (  __context__  ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( ); }
    return __obj__;
    }
    


    /// <summary>
    /// Creates every signal object, registers each in the base class list for its kind under its
    /// signal number, and attaches the push handlers. InOutArray elements are 1-based, so element i
    /// + 1 gets number base + i. For example, POWERON[1] is input 10 and POWERON[8] is input 17.
    /// </summary>
    public override void LogosSplusInitialize()
    {
        _SplusNVRAM = new SplusNVRAM( this );
        
        POWERFB = new InOutArray<DigitalOutput>( 8, this );
        for( uint i = 0; i < 8; i++ )
        {
            POWERFB[i+1] = new DigitalOutput( POWERFB__DigitalOutput__ + i, this );
            m_DigitalOutputList.Add( POWERFB__DigitalOutput__ + i, POWERFB[i+1] );
        }
        
        
        
        NEWNAME = new InOutArray<StringInput>( 8, this );
        for( uint i = 0; i < 8; i++ )
        {
            // Each NEWNAME element holds up to 64 characters. The second argument passes the
            // array's base number along with the element's own number.
            NEWNAME[i+1] = new StringInput( NEWNAME__AnalogSerialInput__ + i, NEWNAME__AnalogSerialInput__, 64, this );
            m_StringInputList.Add( NEWNAME__AnalogSerialInput__ + i, NEWNAME[i+1] );
        }
        
        INITIALIZE = new DigitalInput( INITIALIZE__DigitalInput__, this );
        m_DigitalInputList.Add( INITIALIZE__DigitalInput__, INITIALIZE );
        
        GETINFOPDU = new DigitalInput( GETINFOPDU__DigitalInput__, this );
        m_DigitalInputList.Add( GETINFOPDU__DigitalInput__, GETINFOPDU );
        
        POWERTOGGLE = new InOutArray<DigitalInput>( 8, this );
        for( uint i = 0; i < 8; i++ )
        {
            // Array elements take both their own number and the array base. The power and rename
            // arrays below use the same pattern.
            POWERTOGGLE[i+1] = new DigitalInput( POWERTOGGLE__DigitalInput__ + i, POWERTOGGLE__DigitalInput__, this );
            m_DigitalInputList.Add( POWERTOGGLE__DigitalInput__ + i, POWERTOGGLE[i+1] );
        }
        
        POWERON = new InOutArray<DigitalInput>( 8, this );
        for( uint i = 0; i < 8; i++ )
        {
            POWERON[i+1] = new DigitalInput( POWERON__DigitalInput__ + i, POWERON__DigitalInput__, this );
            m_DigitalInputList.Add( POWERON__DigitalInput__ + i, POWERON[i+1] );
        }
        
        POWEROFF = new InOutArray<DigitalInput>( 8, this );
        for( uint i = 0; i < 8; i++ )
        {
            POWEROFF[i+1] = new DigitalInput( POWEROFF__DigitalInput__ + i, POWEROFF__DigitalInput__, this );
            m_DigitalInputList.Add( POWEROFF__DigitalInput__ + i, POWEROFF[i+1] );
        }
        
        POWERRESET = new InOutArray<DigitalInput>( 8, this );
        for( uint i = 0; i < 8; i++ )
        {
            POWERRESET[i+1] = new DigitalInput( POWERRESET__DigitalInput__ + i, POWERRESET__DigitalInput__, this );
            m_DigitalInputList.Add( POWERRESET__DigitalInput__ + i, POWERRESET[i+1] );
        }
        
        SETNEWNAME = new InOutArray<DigitalInput>( 8, this );
        for( uint i = 0; i < 8; i++ )
        {
            SETNEWNAME[i+1] = new DigitalInput( SETNEWNAME__DigitalInput__ + i, SETNEWNAME__DigitalInput__, this );
            m_DigitalInputList.Add( SETNEWNAME__DigitalInput__ + i, SETNEWNAME[i+1] );
        }
        
        DEVICEMODEL = new StringOutput( DEVICEMODEL__AnalogSerialOutput__, this );
        m_StringOutputList.Add( DEVICEMODEL__AnalogSerialOutput__, DEVICEMODEL );
        
        DEVICENAME = new StringOutput( DEVICENAME__AnalogSerialOutput__, this );
        m_StringOutputList.Add( DEVICENAME__AnalogSerialOutput__, DEVICENAME );
        
        DEVICEMAC = new StringOutput( DEVICEMAC__AnalogSerialOutput__, this );
        m_StringOutputList.Add( DEVICEMAC__AnalogSerialOutput__, DEVICEMAC );
        
        DEVICESERIAL = new StringOutput( DEVICESERIAL__AnalogSerialOutput__, this );
        m_StringOutputList.Add( DEVICESERIAL__AnalogSerialOutput__, DEVICESERIAL );
        
        DEVICEJSONVER = new StringOutput( DEVICEJSONVER__AnalogSerialOutput__, this );
        m_StringOutputList.Add( DEVICEJSONVER__AnalogSerialOutput__, DEVICEJSONVER );
        
        DEVICEUPTIME = new StringOutput( DEVICEUPTIME__AnalogSerialOutput__, this );
        m_StringOutputList.Add( DEVICEUPTIME__AnalogSerialOutput__, DEVICEUPTIME );
        
        DEVICEVER = new StringOutput( DEVICEVER__AnalogSerialOutput__, this );
        m_StringOutputList.Add( DEVICEVER__AnalogSerialOutput__, DEVICEVER );
        
        DEVICEOEMID = new StringOutput( DEVICEOEMID__AnalogSerialOutput__, this );
        m_StringOutputList.Add( DEVICEOEMID__AnalogSerialOutput__, DEVICEOEMID );
        
        DEVICEVENDORID = new StringOutput( DEVICEVENDORID__AnalogSerialOutput__, this );
        m_StringOutputList.Add( DEVICEVENDORID__AnalogSerialOutput__, DEVICEVENDORID );
        
        DEVICENUMOUTPUTS = new StringOutput( DEVICENUMOUTPUTS__AnalogSerialOutput__, this );
        m_StringOutputList.Add( DEVICENUMOUTPUTS__AnalogSerialOutput__, DEVICENUMOUTPUTS );
        
        DEVICENUMINPUTS = new StringOutput( DEVICENUMINPUTS__AnalogSerialOutput__, this );
        m_StringOutputList.Add( DEVICENUMINPUTS__AnalogSerialOutput__, DEVICENUMINPUTS );
        
        GLOBALVOLTAGE = new StringOutput( GLOBALVOLTAGE__AnalogSerialOutput__, this );
        m_StringOutputList.Add( GLOBALVOLTAGE__AnalogSerialOutput__, GLOBALVOLTAGE );
        
        GLOBALCURRENT = new StringOutput( GLOBALCURRENT__AnalogSerialOutput__, this );
        m_StringOutputList.Add( GLOBALCURRENT__AnalogSerialOutput__, GLOBALCURRENT );
        
        GLOBALFREQUENCY = new StringOutput( GLOBALFREQUENCY__AnalogSerialOutput__, this );
        m_StringOutputList.Add( GLOBALFREQUENCY__AnalogSerialOutput__, GLOBALFREQUENCY );
        
        GLOBALTOTALENERGY = new StringOutput( GLOBALTOTALENERGY__AnalogSerialOutput__, this );
        m_StringOutputList.Add( GLOBALTOTALENERGY__AnalogSerialOutput__, GLOBALTOTALENERGY );
        
        OUTPUTNAME = new InOutArray<StringOutput>( 8, this );
        for( uint i = 0; i < 8; i++ )
        {
            OUTPUTNAME[i+1] = new StringOutput( OUTPUTNAME__AnalogSerialOutput__ + i, this );
            m_StringOutputList.Add( OUTPUTNAME__AnalogSerialOutput__ + i, OUTPUTNAME[i+1] );
        }
        
        CURRENT = new InOutArray<StringOutput>( 8, this );
        for( uint i = 0; i < 8; i++ )
        {
            CURRENT[i+1] = new StringOutput( CURRENT__AnalogSerialOutput__ + i, this );
            m_StringOutputList.Add( CURRENT__AnalogSerialOutput__ + i, CURRENT[i+1] );
        }
        
        LOAD = new InOutArray<StringOutput>( 8, this );
        for( uint i = 0; i < 8; i++ )
        {
            LOAD[i+1] = new StringOutput( LOAD__AnalogSerialOutput__ + i, this );
            m_StringOutputList.Add( LOAD__AnalogSerialOutput__ + i, LOAD[i+1] );
        }
        
        INPUTNAME = new InOutArray<StringOutput>( 2, this );
        for( uint i = 0; i < 2; i++ )
        {
            INPUTNAME[i+1] = new StringOutput( INPUTNAME__AnalogSerialOutput__ + i, this );
            m_StringOutputList.Add( INPUTNAME__AnalogSerialOutput__ + i, INPUTNAME[i+1] );
        }
        
        INPUTCOUNT = new InOutArray<StringOutput>( 2, this );
        for( uint i = 0; i < 2; i++ )
        {
            INPUTCOUNT[i+1] = new StringOutput( INPUTCOUNT__AnalogSerialOutput__ + i, this );
            m_StringOutputList.Add( INPUTCOUNT__AnalogSerialOutput__ + i, INPUTCOUNT[i+1] );
        }
        
        INPUTTEMPF = new InOutArray<StringOutput>( 2, this );
        for( uint i = 0; i < 2; i++ )
        {
            INPUTTEMPF[i+1] = new StringOutput( INPUTTEMPF__AnalogSerialOutput__ + i, this );
            m_StringOutputList.Add( INPUTTEMPF__AnalogSerialOutput__ + i, INPUTTEMPF[i+1] );
        }
        
        INPUTTEMPC = new InOutArray<StringOutput>( 2, this );
        for( uint i = 0; i < 2; i++ )
        {
            INPUTTEMPC[i+1] = new StringOutput( INPUTTEMPC__AnalogSerialOutput__ + i, this );
            m_StringOutputList.Add( INPUTTEMPC__AnalogSerialOutput__ + i, INPUTTEMPC[i+1] );
        }
        
        // USERNAME and PASSWORD hold up to 64 characters each, and IP up to 256. MAKEURL formats
        // IP into a 255-character string.
        USERNAME = new StringInput( USERNAME__AnalogSerialInput__, 64, this );
        m_StringInputList.Add( USERNAME__AnalogSerialInput__, USERNAME );
        
        PASSWORD = new StringInput( PASSWORD__AnalogSerialInput__, 64, this );
        m_StringInputList.Add( PASSWORD__AnalogSerialInput__, PASSWORD );
        
        IP = new StringInput( IP__AnalogSerialInput__, 256, this );
        m_StringInputList.Add( IP__AnalogSerialInput__, IP );
        
        
        // Only GETINFOPDU, INITIALIZE and the five digital input arrays get push handlers. The
        // string inputs have none, so changing them takes effect only at the next INITIALIZE push.
        GETINFOPDU.OnDigitalPush.Add( new InputChangeHandlerWrapper( GETINFOPDU_OnPush_0, false ) );
        // All eight elements of an array share one handler method, which identifies the pushed
        // element with GetLastModifiedArrayIndex.
        for( uint i = 0; i < 8; i++ )
            POWERON[i+1].OnDigitalPush.Add( new InputChangeHandlerWrapper( POWERON_OnPush_1, false ) );
            
        for( uint i = 0; i < 8; i++ )
            POWEROFF[i+1].OnDigitalPush.Add( new InputChangeHandlerWrapper( POWEROFF_OnPush_2, false ) );
            
        for( uint i = 0; i < 8; i++ )
            POWERTOGGLE[i+1].OnDigitalPush.Add( new InputChangeHandlerWrapper( POWERTOGGLE_OnPush_3, false ) );
            
        for( uint i = 0; i < 8; i++ )
            POWERRESET[i+1].OnDigitalPush.Add( new InputChangeHandlerWrapper( POWERRESET_OnPush_4, false ) );
            
        for( uint i = 0; i < 8; i++ )
            SETNEWNAME[i+1].OnDigitalPush.Add( new InputChangeHandlerWrapper( SETNEWNAME_OnPush_5, false ) );
            
        INITIALIZE.OnDigitalPush.Add( new InputChangeHandlerWrapper( INITIALIZE_OnPush_6, false ) );
        
        // Registers the NVRAM structure's attributes. The structure has no fields, so it holds
        // nothing.
        _SplusNVRAM.PopulateCustomAttributeList( true );
        
        NVRAM = _SplusNVRAM;
        
    }
    
    /// <summary>
    /// Creates the driver that every handler and FunctionMain call through PDU.
    /// </summary>
    public override void LogosSimplSharpInitialize()
    {
        PDU  = new NetIO.NetIODriver();
        
        
    }
    
    /// <summary>
    /// Passes the instance name, reference ID and string encoding straight to the SplusObject base
    /// constructor.
    /// </summary>
    public UserModuleClass_NETIO_SPLUS_V1_1 ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
    
    
    /// <summary>
    /// An NVRAM structure with no members. It exists so LogosSplusInitialize has an object to
    /// register and assign to NVRAM.
    /// </summary>
    [SplusStructAttribute(-1, true, false)]
    public class SplusNVRAM : SplusStructureBase
    {
    
        public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
        
        
    }
    
    /// <summary>
    /// Wraps CEvent so that Reset, Set and Wait return 1 or 0 instead of a bool. Wait passes its
    /// timeout in milliseconds through unchanged.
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
    /// Wraps CMutex so that WaitForMutex returns 1 or 0 instead of a bool. Close and ReleaseMutex
    /// pass straight through to the base class.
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
