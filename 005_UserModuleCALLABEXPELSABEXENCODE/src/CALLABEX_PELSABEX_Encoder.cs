/*
 * Bridges a Crestron control program to an encoder reached through
 * DalraNo.PELSABEX_N_Command_Device, with one module instance per encoder address. Input pushes,
 * analog changes and serial changes each become a DEV.SendCommand call. Each call carries the
 * address taken from the IP_ADDRESS parameter, a command word, and for the IR inputs a payload. In
 * the other direction, FunctionMain subscribes the instance to two static events that every
 * instance shares. Each event handler drops events whose Host differs from ADDR and copies the
 * rest onto digital, analog and string outputs. LogosSplusInitialize builds the signals,
 * LogosSimplSharpInitialize builds DEV, and FunctionMain sets ADDR before subscribing so the
 * address filter is in place from the first event.
 */
using System;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;
using Crestron.SimplSharp;
using DalraNo;

namespace UserModule_CALLABEX_PELSABEX_ENCODER
{
    /// <summary>
    /// The module class. Methods such as SplusThreadStartCode, ObjectCatchHandler,
    /// ObjectFinallyHandler, CreateWait and Trace come from SplusObject, which this class inherits.
    /// </summary>
    public class UserModuleClass_CALLABEX_PELSABEX_ENCODER : SplusObject
    {
        /// <summary>
        /// Static, so every instance uses the same lock. It guards adding handlers to the static
        /// events on PELSABEX_N_Command_Device, which all instances share.
        /// </summary>
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        /// <summary>
        /// Compile-time switch for LOG. At 0, LOG never raises a user notice.
        /// </summary>
        const ushort DEBUG = 0;
        /// <summary>
        /// Compile-time switch for LOG. At 1, LOG always sends its message to Trace.
        /// </summary>
        const ushort COREDEBUG = 1;
        
        /// <summary>
        /// Only traces the address held in ADDR. It sends nothing to the device and changes no
        /// output.
        /// </summary>
        private void INIT (  SplusExecutionContext __context__ ) 
            { 
            __context__.SourceCodeLine = 112;
            Trace( "Attempting to connect to CALLABEX encoder at {0}", ADDR ) ; 
            
            }
            
        /// <summary>
        /// Debug output helper. DEBUG and COREDEBUG fix at compile time which sinks receive MSG, so
        /// with the current values only Trace sees it. PLAYLIST_OnChange uses it for its range
        /// message.
        /// </summary>
        private void LOG (  SplusExecutionContext __context__, CrestronString MSG ) 
            { 
            __context__.SourceCodeLine = 118;
            if ( Functions.TestForTrue  ( ( DEBUG)  ) ) 
                {
                __context__.SourceCodeLine = 118;
                GenerateUserNotice ( "{0}" , MSG ) ; 
                }
            
            __context__.SourceCodeLine = 119;
            if ( Functions.TestForTrue  ( ( COREDEBUG)  ) ) 
                {
                __context__.SourceCodeLine = 119;
                Trace( "{0}", MSG ) ; 
                }
            
            
            }
            
        /// <summary>
        /// Turns a mode string from an encoder update into three feedback outputs, with exactly one
        /// raised after a recognised value. Each branch writes all three outputs, so the result
        /// never depends on the previous state. For example, "local" gives LOCAL_FB 1, OFF_FB 0 and
        /// LIVE_FB 0. Text other than "live", "local" or "off" matches no branch and leaves the
        /// previous feedback in place.
        /// </summary>
        private void UPDATEMODE (  SplusExecutionContext __context__, CrestronString MODE ) 
            { 
            __context__.SourceCodeLine = 124;
            Trace( "updating mode: {0}", MODE ) ; 
            __context__.SourceCodeLine = 125;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( MODE == "live" ))  ) ) 
                { 
                __context__.SourceCodeLine = 127;
                LOCAL_FB  .Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 128;
                OFF_FB  .Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 129;
                LIVE_FB  .Value = (ushort) ( 1 ) ; 
                } 
            
            
            
            __context__.SourceCodeLine = 132;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( MODE == "local" ))  ) ) 
                { 
                __context__.SourceCodeLine = 134;
                LOCAL_FB  .Value = (ushort) ( 1 ) ; 
                __context__.SourceCodeLine = 135;
                OFF_FB  .Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 136;
                LIVE_FB  .Value = (ushort) ( 0 ) ; 
                } 
            
            
            
            __context__.SourceCodeLine = 139;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( MODE == "off" ))  ) ) 
                { 
                __context__.SourceCodeLine = 141;
                LOCAL_FB  .Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 142;
                OFF_FB  .Value = (ushort) ( 1 ) ; 
                __context__.SourceCodeLine = 143;
                LIVE_FB  .Value = (ushort) ( 0 ) ; 
                } 
            
            
            }
            
        /// <summary>
        /// Works the same way as UPDATEMODE for colour space. "auto", "on" or "off" selects which
        /// of COLOR_SPACE_AUTO, COLOR_SPACE_ON and COLOR_SPACE_OFF is 1. In every branch the other
        /// two outputs are set to 0 before the chosen one is raised. Any other text leaves all
        /// three unchanged.
        /// </summary>
        private void UPDATECOLORSPACE (  SplusExecutionContext __context__, CrestronString COLORSPACE ) 
            { 
            __context__.SourceCodeLine = 149;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( COLORSPACE == "auto" ))  ) ) 
                { 
                __context__.SourceCodeLine = 151;
                COLOR_SPACE_ON  .Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 152;
                COLOR_SPACE_OFF  .Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 153;
                COLOR_SPACE_AUTO  .Value = (ushort) ( 1 ) ; 
                } 
            
            
            
            __context__.SourceCodeLine = 156;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( COLORSPACE == "on" ))  ) ) 
                { 
                __context__.SourceCodeLine = 158;
                COLOR_SPACE_OFF  .Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 159;
                COLOR_SPACE_AUTO  .Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 160;
                COLOR_SPACE_ON  .Value = (ushort) ( 1 ) ; 
                } 
            
            
            
            __context__.SourceCodeLine = 163;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( COLORSPACE == "off" ))  ) ) 
                { 
                __context__.SourceCodeLine = 165;
                COLOR_SPACE_ON  .Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 166;
                COLOR_SPACE_AUTO  .Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 167;
                COLOR_SPACE_OFF  .Value = (ushort) ( 1 ) ; 
                } 
            
            
            }
            
        /// <summary>
        /// Works the same way for HDMI audio feedback. "auto", "on" or "off" raises
        /// HDMI_AUDIO_AUTO_FB, HDMI_AUDIO_ON_FB or HMDI_AUDIO_OFF_FB, after first clearing the
        /// other two in that branch. Unrecognised text changes nothing.
        /// </summary>
        private void UPDATEHDMIAUDIO (  SplusExecutionContext __context__, CrestronString AUDIO ) 
            { 
            __context__.SourceCodeLine = 173;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( AUDIO == "auto" ))  ) ) 
                { 
                __context__.SourceCodeLine = 175;
                HDMI_AUDIO_ON_FB  .Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 176;
                HMDI_AUDIO_OFF_FB  .Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 177;
                HDMI_AUDIO_AUTO_FB  .Value = (ushort) ( 1 ) ; 
                } 
            
            
            
            __context__.SourceCodeLine = 180;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( AUDIO == "on" ))  ) ) 
                { 
                __context__.SourceCodeLine = 182;
                HMDI_AUDIO_OFF_FB  .Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 183;
                HDMI_AUDIO_AUTO_FB  .Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 184;
                HDMI_AUDIO_ON_FB  .Value = (ushort) ( 1 ) ; 
                } 
            
            
            
            __context__.SourceCodeLine = 187;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( AUDIO == "off" ))  ) ) 
                { 
                __context__.SourceCodeLine = 189;
                HDMI_AUDIO_ON_FB  .Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 190;
                HDMI_AUDIO_AUTO_FB  .Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 191;
                HMDI_AUDIO_OFF_FB  .Value = (ushort) ( 1 ) ; 
                } 
            
            
            }
            
        /// <summary>
        /// Push handler for LIVE. Like every push handler below, it casts the event info and starts
        /// the S+ thread context. It then sends one fixed command word for ADDR and routes any
        /// exception to ObjectCatchHandler. ObjectFinallyHandler runs on every path, and the method
        /// returns this as its result.
        /// </summary>
        object LIVE_OnPush_0 ( object __EventInfo__ )
        
            { 
            SignalEventArgs __StackEventInfo__ = (SignalEventArgs)__EventInfo__;
                
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__StackEventInfo__);
                __context__.SourceCodeLine = 202;
                // ADDR is converted to a plain string on every call, so the next push sees the
                // current contents. The third argument is passed empty.
                DEV . SendCommand ( ((System.Object)(ADDR) ).ToString(), "live", "") ; 
                
            }
                
            catch (Exception __splus_exception__) {ObjectCatchHandler(__splus_exception__);}
            finally { ObjectFinallyHandler( __StackEventInfo__ ); }
            return this;
            
        }
        
    /// <summary>
    /// Push handler for LOCAL. It sends "local" with no playlist number, unlike PLAYLIST_OnChange,
    /// which sends "local:N".
    /// </summary>
    object LOCAL_OnPush_1 ( object __EventInfo__ )
    
        { 
        SignalEventArgs __StackEventInfo__ = (SignalEventArgs)__EventInfo__;
            
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode(__StackEventInfo__);
            __context__.SourceCodeLine = 207;
            DEV . SendCommand ( ((System.Object)(ADDR) ).ToString(), "local", "") ; 
            
        }
            
        catch (Exception __splus_exception__) {ObjectCatchHandler(__splus_exception__);}
        finally { ObjectFinallyHandler( __StackEventInfo__ ); }
        return this;
        
    }
    
/// <summary>
/// Push handler for ENCODER_OFF. The command word is "modeoff", while the mode text UPDATEMODE
/// compares against in updates is "off", so keep the two apart when editing either.
/// </summary>
object ENCODER_OFF_OnPush_2 ( object __EventInfo__ )

    { 
    SignalEventArgs __StackEventInfo__ = (SignalEventArgs)__EventInfo__;
        
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__StackEventInfo__);
        __context__.SourceCodeLine = 213;
        DEV . SendCommand ( ((System.Object)(ADDR) ).ToString(), "modeoff", "") ; 
        
    }
        
    catch (Exception __splus_exception__) {ObjectCatchHandler(__splus_exception__);}
    finally { ObjectFinallyHandler( __StackEventInfo__ ); }
    return this;
    
}

/// <summary>
/// Push handler for READ_RESPONSE, which sends "readresponse". The result of SendCommand is not
/// used, and SERIAL_RESPONSE changes only in ONSERIALRESPONSE.
/// </summary>
object READ_RESPONSE_OnPush_3 ( object __EventInfo__ )

    { 
    SignalEventArgs __StackEventInfo__ = (SignalEventArgs)__EventInfo__;
        
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__StackEventInfo__);
        __context__.SourceCodeLine = 218;
        DEV . SendCommand ( ((System.Object)(ADDR) ).ToString(), "readresponse", "") ; 
        
    }
        
    catch (Exception __splus_exception__) {ObjectCatchHandler(__splus_exception__);}
    finally { ObjectFinallyHandler( __StackEventInfo__ ); }
    return this;
    
}

/// <summary>
/// Push handler for AUDIO_ON, which sends "audioon". AUDIO_STATE is written only from encoder
/// updates, not here.
/// </summary>
object AUDIO_ON_OnPush_4 ( object __EventInfo__ )

    { 
    SignalEventArgs __StackEventInfo__ = (SignalEventArgs)__EventInfo__;
        
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__StackEventInfo__);
        __context__.SourceCodeLine = 223;
        DEV . SendCommand ( ((System.Object)(ADDR) ).ToString(), "audioon", "") ; 
        
    }
        
    catch (Exception __splus_exception__) {ObjectCatchHandler(__splus_exception__);}
    finally { ObjectFinallyHandler( __StackEventInfo__ ); }
    return this;
    
}

/// <summary>
/// Push handler for AUDIO_OFF, which sends "audiooff". No feedback is changed locally, so outputs
/// move only when a matching encoder update arrives.
/// </summary>
object AUDIO_OFF_OnPush_5 ( object __EventInfo__ )

    { 
    SignalEventArgs __StackEventInfo__ = (SignalEventArgs)__EventInfo__;
        
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__StackEventInfo__);
        __context__.SourceCodeLine = 228;
        DEV . SendCommand ( ((System.Object)(ADDR) ).ToString(), "audiooff", "") ; 
        
    }
        
    catch (Exception __splus_exception__) {ObjectCatchHandler(__splus_exception__);}
    finally { ObjectFinallyHandler( __StackEventInfo__ ); }
    return this;
    
}

/// <summary>
/// Push handler for COLOR_CORRECTION_ON, which sends "enablecc" with an empty payload.
/// </summary>
object COLOR_CORRECTION_ON_OnPush_6 ( object __EventInfo__ )

    { 
    SignalEventArgs __StackEventInfo__ = (SignalEventArgs)__EventInfo__;
        
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__StackEventInfo__);
        __context__.SourceCodeLine = 233;
        DEV . SendCommand ( ((System.Object)(ADDR) ).ToString(), "enablecc", "") ; 
        
    }
        
    catch (Exception __splus_exception__) {ObjectCatchHandler(__splus_exception__);}
    finally { ObjectFinallyHandler( __StackEventInfo__ ); }
    return this;
    
}

/// <summary>
/// Push handler for COLOR_CORRECTION_OFF, which sends "disablecc" with an empty payload.
/// </summary>
object COLOR_CORRECTION_OFF_OnPush_7 ( object __EventInfo__ )

    { 
    SignalEventArgs __StackEventInfo__ = (SignalEventArgs)__EventInfo__;
        
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__StackEventInfo__);
        __context__.SourceCodeLine = 238;
        DEV . SendCommand ( ((System.Object)(ADDR) ).ToString(), "disablecc", "") ; 
        
    }
        
    catch (Exception __splus_exception__) {ObjectCatchHandler(__splus_exception__);}
    finally { ObjectFinallyHandler( __StackEventInfo__ ); }
    return this;
    
}

/// <summary>
/// Push handler for COLOR_CORRECTION_AUTO, which sends "autocc" with an empty payload.
/// </summary>
object COLOR_CORRECTION_AUTO_OnPush_8 ( object __EventInfo__ )

    { 
    SignalEventArgs __StackEventInfo__ = (SignalEventArgs)__EventInfo__;
        
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__StackEventInfo__);
        __context__.SourceCodeLine = 243;
        DEV . SendCommand ( ((System.Object)(ADDR) ).ToString(), "autocc", "") ; 
        
    }
        
    catch (Exception __splus_exception__) {ObjectCatchHandler(__splus_exception__);}
    finally { ObjectFinallyHandler( __StackEventInfo__ ); }
    return this;
    
}

/// <summary>
/// Push handler for HDMI_AUDIO_ON, which sends "enablehdmiaudio". The HDMI audio feedback outputs
/// are not touched here.
/// </summary>
object HDMI_AUDIO_ON_OnPush_9 ( object __EventInfo__ )

    { 
    SignalEventArgs __StackEventInfo__ = (SignalEventArgs)__EventInfo__;
        
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__StackEventInfo__);
        __context__.SourceCodeLine = 248;
        DEV . SendCommand ( ((System.Object)(ADDR) ).ToString(), "enablehdmiaudio", "") ; 
        
    }
        
    catch (Exception __splus_exception__) {ObjectCatchHandler(__splus_exception__);}
    finally { ObjectFinallyHandler( __StackEventInfo__ ); }
    return this;
    
}

/// <summary>
/// Push handler for HDMI_AUDIO_OFF, which sends "disablehdmiaudio" with an empty payload.
/// </summary>
object HDMI_AUDIO_OFF_OnPush_10 ( object __EventInfo__ )

    { 
    SignalEventArgs __StackEventInfo__ = (SignalEventArgs)__EventInfo__;
        
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__StackEventInfo__);
        __context__.SourceCodeLine = 253;
        DEV . SendCommand ( ((System.Object)(ADDR) ).ToString(), "disablehdmiaudio", "") ; 
        
    }
        
    catch (Exception __splus_exception__) {ObjectCatchHandler(__splus_exception__);}
    finally { ObjectFinallyHandler( __StackEventInfo__ ); }
    return this;
    
}

/// <summary>
/// Push handler for HDMI_AUDIO_AUTO, which sends "autohdmiaudio" with an empty payload.
/// </summary>
object HDMI_AUDIO_AUTO_OnPush_11 ( object __EventInfo__ )

    { 
    SignalEventArgs __StackEventInfo__ = (SignalEventArgs)__EventInfo__;
        
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__StackEventInfo__);
        __context__.SourceCodeLine = 258;
        DEV . SendCommand ( ((System.Object)(ADDR) ).ToString(), "autohdmiaudio", "") ; 
        
    }
        
    catch (Exception __splus_exception__) {ObjectCatchHandler(__splus_exception__);}
    finally { ObjectFinallyHandler( __StackEventInfo__ ); }
    return this;
    
}

/// <summary>
/// Analog change handler that selects a local playlist. Values outside 1 to 8 are logged and
/// dropped. An accepted value is formatted as "local:N" into MODE and sent as the command word with
/// an empty payload. For example, PLAYLIST 3 yields "local:3", while 0 or 9 sends nothing.
/// </summary>
object PLAYLIST_OnChange_12 ( object __EventInfo__ )

    { 
    SignalEventArgs __StackEventInfo__ = (SignalEventArgs)__EventInfo__;
        
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__StackEventInfo__);
        CrestronString MODE;
        // MODE holds 8 ASCII characters. The longest accepted text, "local:8", is 7 characters, so
        // the range check also keeps the formatted string within capacity.
        MODE  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 8, this );
        
        
        __context__.SourceCodeLine = 266;
        // Both bounds are needed because the analog value is unsigned. 0 fails the lower test, and
        // anything from 9 up to 65535 fails the upper test.
        if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( (PLAYLIST  .UshortValue < 1) || (PLAYLIST  .UshortValue > 8) ))  ) ) 
            { 
            __context__.SourceCodeLine = 268;
            LOG (  __context__ , "Playlist is ouit of range, must be between 1 and 8") ; 
            __context__.SourceCodeLine = 269;
            // Returning here still runs the finally block, so ObjectFinallyHandler also runs on
            // the rejected path.
            return this;
            } 
        
        __context__.SourceCodeLine = 272;
        // {0:d} writes the playlist number in decimal, with no padding.
        MakeString (  MODE , "local:{0:d}", (PLAYLIST  .UshortValue) ) ; 
        __context__.SourceCodeLine = 273;
        DEV . SendCommand ( ((System.Object)(ADDR) ).ToString(), ((System.Object)( MODE ) ).ToString(), "") ; 
        
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( __StackEventInfo__ ); }
        return this;
        
    }
    
/// <summary>
/// Analog change handler for SEND_SERIAL. The analog value itself is not passed on. Any change
/// sends the fixed command "serial" with an empty payload.
/// </summary>
object SEND_SERIAL_OnChange_13 ( object __EventInfo__ )

    { 
    SignalEventArgs __StackEventInfo__ = (SignalEventArgs)__EventInfo__;
        
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__StackEventInfo__);
        __context__.SourceCodeLine = 278;
        DEV . SendCommand ( ((System.Object)(ADDR) ).ToString(), "serial", "") ; 
        
    }
        
    catch (Exception __splus_exception__) {ObjectCatchHandler(__splus_exception__);}
    finally { ObjectFinallyHandler( __StackEventInfo__ ); }
    return this;
    
}

/// <summary>
/// String change handler. It forwards the whole SEND_IR text, unvalidated, as the payload of
/// "sendir". SEND_IR is a StringInput of up to 255 characters.
/// </summary>
object SEND_IR_OnChange_14 ( object __EventInfo__ )

 { 
 SignalEventArgs __StackEventInfo__ = (SignalEventArgs)__EventInfo__;
    
try
{
    SplusExecutionContext __context__ = SplusThreadStartCode(__StackEventInfo__);
    __context__.SourceCodeLine = 283;
    // The payload is whatever SEND_IR contains when the handler runs, converted to a plain string.
    DEV . SendCommand ( ((System.Object)(ADDR) ).ToString(), "sendir", ((System.Object)(SEND_IR) ).ToString() ) ; 
    
}
    
catch (Exception __splus_exception__) {ObjectCatchHandler(__splus_exception__);}
finally { ObjectFinallyHandler( __StackEventInfo__ ); }
return this;

}

/// <summary>
/// Buffer-driven handler for raw codes. It gathers one piece of SEND_HEX up to a "\r\n" delimiter
/// and discards empty results and any text containing a space. Whatever remains is sent as the
/// payload of "sendirraw". TMP and HEXSTRING are locals, so no state carries between calls.
/// </summary>
object SEND_HEX_OnChange_15 ( object __EventInfo__ )

{ 
SignalEventArgs __StackEventInfo__ = (SignalEventArgs)__EventInfo__;
    
try
{
    SplusExecutionContext __context__ = SplusThreadStartCode(__StackEventInfo__);
    CrestronString TMP;
    CrestronString HEXSTRING;
    ushort SPACE = 0;
    TMP  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 16834, this );
    HEXSTRING  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 16834, this );
    
    
    __context__.SourceCodeLine = 292;
    // Gather takes the gathered text out of SEND_HEX, so each delimited piece is handled once. The
    // 100 argument bounds how long it waits for the delimiter.
    HEXSTRING  .UpdateValue ( Functions.Gather ( "\r\n" , SEND_HEX , 100 )  ) ; 
    
    __context__.SourceCodeLine = 294;
    // If nothing was gathered there is nothing to send, so the handler returns before touching
    // DEV.
    if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( Functions.Length( HEXSTRING ) == 0 ))  ) ) 
        {
        __context__.SourceCodeLine = 294;
        return this;
        }
    
    __context__.SourceCodeLine = 296;
    // Find gives the 1-based position of the first space, or 0 when there is none. For example,
    // "A1 B2" gives 3, so the whole code is rejected with a trace rather than partly sent.
    SPACE = (ushort) ( Functions.Find( " " , HEXSTRING ) ) ; 
    __context__.SourceCodeLine = 297;
    if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( SPACE != 0 ))  ) ) 
        { 
        __context__.SourceCodeLine = 299;
        Trace( "Spaces are not allowed in the hex codes, skipping") ; 
        __context__.SourceCodeLine = 300;
        return this;
        } 
    
    
    __context__.SourceCodeLine = 304;
    // Copies the gathered text into TMP, which is then sent as the payload.
    MakeString ( TMP , "{0}", HEXSTRING ) ; 
    __context__.SourceCodeLine = 305;
    DEV . SendCommand ( ((System.Object)(ADDR) ).ToString(), "sendirraw", ((System.Object)( TMP ) ).ToString() ) ; 
    
    }
        
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __StackEventInfo__ ); }
    return this;
    
}

/// <summary>
/// Handler for the static EncoderUpdate event. Every module instance receives every encoder's
/// update and keeps only those whose Host equals its own ADDR. It raises CONNECTED and refreshes
/// the device name only when it changed. It then copies the numeric fields to outputs and maps the
/// mode and colour-space strings through UPDATEMODE and UPDATECOLORSPACE. There is no catch block,
/// so an exception leaves the method after ObjectFinallyHandler runs.
/// </summary>
public void ONENCODERUPDATE ( object __sender__ )

{ 
object __temp_sender__ = __sender__;
EncoderEventArgs EVT = (EncoderEventArgs) __temp_sender__;
try {
// Unlike the input handlers, which pass their event info to SplusThreadStartCode, this uses
// SplusSimplSharpDelegateThreadStartCode with no argument.
SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
__context__.SourceCodeLine = 315;
// Host filter. An update for another address returns at once and leaves every output of this
// instance untouched.
if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( EVT.Host != ADDR ))  ) ) 
    {
    __context__.SourceCodeLine = 315;
    return; 
    }
    
__context__.SourceCodeLine = 316;
Trace( "Updating Encoder: {0}", EVT .Host ) ; 
__context__.SourceCodeLine = 318;
// CONNECTED is written only here, and only with 1. Any matching update raises it.
CONNECTED  .Value = (ushort) ( 1 ) ; 
__context__.SourceCodeLine = 320;
// Comparing against the cached CURRENT_DEVICE_NAME first skips rewriting DEVICE_NAME when the name
// is unchanged.
if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( CURRENT_DEVICE_NAME != EVT.Name ))  ) ) 
    {
    __context__.SourceCodeLine = 321;
    CURRENT_DEVICE_NAME  .UpdateValue ( EVT . Name  ) ; 
    __context__.SourceCodeLine = 322;
    DEVICE_NAME  .UpdateValue ( CURRENT_DEVICE_NAME  ) ; 
    }
    
__context__.SourceCodeLine = 325;
// The flag is inverted onto DVI_FB: DviOff 1 gives 0, and any other value gives 1.
if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( EVT.DviOff == 1 ))  ) ) 
    {
    __context__.SourceCodeLine = 326;
    DVI_FB  .Value = (ushort) ( 0 ) ; 
    }
    
else 
    {
    __context__.SourceCodeLine = 328;
    DVI_FB  .Value = (ushort) ( 1 ) ; 
    }
    
__context__.SourceCodeLine = 330;
// Each numeric field is cast to ushort and written straight through, with no range checks. The
// digital outputs below receive the same kind of cast.
AUDIO_STREAM  .Value = (ushort) ( EVT.AudioStreamId ) ; 
__context__.SourceCodeLine = 331;
OUTPUT_STREAM_FB  .Value = (ushort) ( EVT.VideoStreamId ) ; 
__context__.SourceCodeLine = 333;
PLAYLIST_FB  .Value = (ushort) ( EVT.Playlist ) ; 
__context__.SourceCodeLine = 335;
ONLINE_FB  .Value = (ushort) ( EVT.Online ) ; 
__context__.SourceCodeLine = 336;
SCALER_FB  .Value = (ushort) ( EVT.Scaler ) ; 
__context__.SourceCodeLine = 337;
SOURCE_DETECTED_FB  .Value = (ushort) ( EVT.SourceState ) ; 
__context__.SourceCodeLine = 338;
AUDIO_STATE  .Value = (ushort) ( EVT.AudioState ) ; 
__context__.SourceCodeLine = 340;
// Mode and colour-space text go through helpers, which leave their outputs unchanged for
// unrecognised values.
UPDATEMODE (  __context__ , EVT.Mode) ; 
__context__.SourceCodeLine = 341;
UPDATECOLORSPACE (  __context__ , EVT.Colorspace) ; 

}
finally { ObjectFinallyHandler(); }
return ; 

}

/// <summary>
/// Handler for the static SerialResponse event. It applies the same Host filter as ONENCODERUPDATE
/// and copies the Response text to SERIAL_RESPONSE for this instance only. Like that handler, it
/// has a finally but no catch.
/// </summary>
public void ONSERIALRESPONSE ( object __sender__ )

{ 
object __temp_sender__ = __sender__;
SerialResponseEventArgs EVT = (SerialResponseEventArgs) __temp_sender__;
try {
SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
__context__.SourceCodeLine = 347;
if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( EVT.Host != ADDR ))  ) ) 
    {
    __context__.SourceCodeLine = 347;
    return; 
    }
    
__context__.SourceCodeLine = 349;
SERIAL_RESPONSE  .UpdateValue ( EVT . Response  ) ; 

}
finally { ObjectFinallyHandler(); }
return ; 

}

/// <summary>
/// Startup sequence. READY is cleared and ADDR is filled from the IP_ADDRESS parameter. A wait is
/// scheduled that later sets READY. The two static event subscriptions are added only after
/// WaitForInitializationComplete returns. Because ADDR is set before subscribing, the Host filters
/// compare against the configured address from the very first event.
/// </summary>
public override object FunctionMain (  object __obj__ ) 
    {
    try
    {
        SplusExecutionContext __context__ = SplusFunctionMainStartCode();
        __context__.SourceCodeLine = 359;
        READY = (ushort) ( 0 ) ; 
        __context__.SourceCodeLine = 360;
        ADDR  .UpdateValue ( IP_ADDRESS  ) ; 
        __context__.SourceCodeLine = 361;
        // Schedules the wait callback after 30 S+ wait units (hundredths of a second). The
        // callback below sets READY to 1.
        CreateWait ( "__SPLS_TMPVAR__WAITLABEL_6__" , 30 , __SPLS_TMPVAR__WAITLABEL_6___Callback ) ;
        
        __context__.SourceCodeLine = 363;
        // Blocks until the runtime reports that initialization is complete, so the subscriptions
        // below happen only after that point.
        WaitForInitializationComplete ( ) ; 
        __context__.SourceCodeLine = 364;
        
            // The lock is static, so concurrent FunctionMain runs in several instances add their
            // handlers one at a time. Each instance adds its own delegate, so N instances put N
            // handlers on the shared event.
            try { g_criticalSection.Enter(); DalraNo.PELSABEX_N_Command_Device.EncoderUpdate  +=  ONENCODERUPDATE ; }
            finally { g_criticalSection.Leave(); }
        ; 
        __context__.SourceCodeLine = 365;
        
            // Same locked pattern for the shared SerialResponse event, using the same lock.
            try { g_criticalSection.Enter(); DalraNo.PELSABEX_N_Command_Device.SerialResponse  +=  ONSERIALRESPONSE ; }
            finally { g_criticalSection.Leave(); }
        ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler(); }
    return __obj__;
}
/// <summary>
/// Wait callback. It removes the wait from the pending list, then sets READY to 1.
/// </summary>
public void __SPLS_TMPVAR__WAITLABEL_6___CallbackFn( object stateInfo )
{
    try {
    Wait __LocalWait__ = (Wait)stateInfo;
    SplusExecutionContext __context__ = SplusThreadStartCode(__LocalWait__);
    __LocalWait__.RemoveFromList();
    
        __context__.SourceCodeLine = 361;
        READY = (ushort) ( 1 ) ; 
        
    
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler(); }
    
    
}

    
    /// <summary>
    /// Wrapper over CEvent. Reset, Set and Wait report 1 or 0 instead of a bool, matching the
    /// integer truth values S+ code uses.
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
    /// Same bool-to-int wrapping for CMutex. WaitForMutex returns 1 when the base call returns true
    /// and 0 otherwise.
    /// </summary>
    public class __CMutex__ : CMutex
    {
        public __CMutex__() {}
        public void Close() { base.Close(); }
    
        public void ReleaseMutex() { base.ReleaseMutex(); }
        public int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
    }
        /// <summary>
        /// Builds every signal object and working string for this instance. Each input and output
        /// is constructed with its index constant and registered in the matching list under that
        /// same index. After that, the handlers are attached and NVRAM is assigned.
        /// </summary>
        public override void LogosSplusInitialize()
        {
            _SplusNVRAM = new SplusNVRAM( this );
            
            // ADDR holds at most 16 ASCII characters, and a dotted IPv4 address needs at most 15.
            ADDR  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 16, this );
            // The CURRENT_ strings each hold up to 255 ASCII characters.
            CURRENT_MODEL  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 255, this );
            CURRENT_DEVICE_NAME  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 255, this );
            CURRENT_MAC  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 255, this );
            CURRENT_WEBVERSION  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 255, this );
            CURRENT_FIRMWARE  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 255, this );
            CURRENT_INPUT_RESOLUTION  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 255, this );
            // Each digital input is created with its index and added to m_DigitalInputList under
            // the same index, so the constant and the registration must stay in step.
            LIVE = new Crestron.Logos.SplusObjects.DigitalInput( LIVE__DigitalInput__, this );
            m_DigitalInputList.Add( LIVE__DigitalInput__, LIVE );
            
            LOCAL = new Crestron.Logos.SplusObjects.DigitalInput( LOCAL__DigitalInput__, this );
            m_DigitalInputList.Add( LOCAL__DigitalInput__, LOCAL );
            
            ENCODER_OFF = new Crestron.Logos.SplusObjects.DigitalInput( ENCODER_OFF__DigitalInput__, this );
            m_DigitalInputList.Add( ENCODER_OFF__DigitalInput__, ENCODER_OFF );
            
            READ_RESPONSE = new Crestron.Logos.SplusObjects.DigitalInput( READ_RESPONSE__DigitalInput__, this );
            m_DigitalInputList.Add( READ_RESPONSE__DigitalInput__, READ_RESPONSE );
            
            AUDIO_ON = new Crestron.Logos.SplusObjects.DigitalInput( AUDIO_ON__DigitalInput__, this );
            m_DigitalInputList.Add( AUDIO_ON__DigitalInput__, AUDIO_ON );
            
            AUDIO_OFF = new Crestron.Logos.SplusObjects.DigitalInput( AUDIO_OFF__DigitalInput__, this );
            m_DigitalInputList.Add( AUDIO_OFF__DigitalInput__, AUDIO_OFF );
            
            COLOR_CORRECTION_ON = new Crestron.Logos.SplusObjects.DigitalInput( COLOR_CORRECTION_ON__DigitalInput__, this );
            m_DigitalInputList.Add( COLOR_CORRECTION_ON__DigitalInput__, COLOR_CORRECTION_ON );
            
            COLOR_CORRECTION_OFF = new Crestron.Logos.SplusObjects.DigitalInput( COLOR_CORRECTION_OFF__DigitalInput__, this );
            m_DigitalInputList.Add( COLOR_CORRECTION_OFF__DigitalInput__, COLOR_CORRECTION_OFF );
            
            COLOR_CORRECTION_AUTO = new Crestron.Logos.SplusObjects.DigitalInput( COLOR_CORRECTION_AUTO__DigitalInput__, this );
            m_DigitalInputList.Add( COLOR_CORRECTION_AUTO__DigitalInput__, COLOR_CORRECTION_AUTO );
            
            HDMI_AUDIO_ON = new Crestron.Logos.SplusObjects.DigitalInput( HDMI_AUDIO_ON__DigitalInput__, this );
            m_DigitalInputList.Add( HDMI_AUDIO_ON__DigitalInput__, HDMI_AUDIO_ON );
            
            HDMI_AUDIO_OFF = new Crestron.Logos.SplusObjects.DigitalInput( HDMI_AUDIO_OFF__DigitalInput__, this );
            m_DigitalInputList.Add( HDMI_AUDIO_OFF__DigitalInput__, HDMI_AUDIO_OFF );
            
            HDMI_AUDIO_AUTO = new Crestron.Logos.SplusObjects.DigitalInput( HDMI_AUDIO_AUTO__DigitalInput__, this );
            m_DigitalInputList.Add( HDMI_AUDIO_AUTO__DigitalInput__, HDMI_AUDIO_AUTO );
            
            CONNECTED = new Crestron.Logos.SplusObjects.DigitalOutput( CONNECTED__DigitalOutput__, this );
            m_DigitalOutputList.Add( CONNECTED__DigitalOutput__, CONNECTED );
            
            ONLINE_FB = new Crestron.Logos.SplusObjects.DigitalOutput( ONLINE_FB__DigitalOutput__, this );
            m_DigitalOutputList.Add( ONLINE_FB__DigitalOutput__, ONLINE_FB );
            
            LIVE_FB = new Crestron.Logos.SplusObjects.DigitalOutput( LIVE_FB__DigitalOutput__, this );
            m_DigitalOutputList.Add( LIVE_FB__DigitalOutput__, LIVE_FB );
            
            LOCAL_FB = new Crestron.Logos.SplusObjects.DigitalOutput( LOCAL_FB__DigitalOutput__, this );
            m_DigitalOutputList.Add( LOCAL_FB__DigitalOutput__, LOCAL_FB );
            
            OFF_FB = new Crestron.Logos.SplusObjects.DigitalOutput( OFF_FB__DigitalOutput__, this );
            m_DigitalOutputList.Add( OFF_FB__DigitalOutput__, OFF_FB );
            
            DVI_FB = new Crestron.Logos.SplusObjects.DigitalOutput( DVI_FB__DigitalOutput__, this );
            m_DigitalOutputList.Add( DVI_FB__DigitalOutput__, DVI_FB );
            
            SCALER_FB = new Crestron.Logos.SplusObjects.DigitalOutput( SCALER_FB__DigitalOutput__, this );
            m_DigitalOutputList.Add( SCALER_FB__DigitalOutput__, SCALER_FB );
            
            SOURCE_DETECTED_FB = new Crestron.Logos.SplusObjects.DigitalOutput( SOURCE_DETECTED_FB__DigitalOutput__, this );
            m_DigitalOutputList.Add( SOURCE_DETECTED_FB__DigitalOutput__, SOURCE_DETECTED_FB );
            
            AUDIO_STATE = new Crestron.Logos.SplusObjects.DigitalOutput( AUDIO_STATE__DigitalOutput__, this );
            m_DigitalOutputList.Add( AUDIO_STATE__DigitalOutput__, AUDIO_STATE );
            
            COLOR_SPACE_ON = new Crestron.Logos.SplusObjects.DigitalOutput( COLOR_SPACE_ON__DigitalOutput__, this );
            m_DigitalOutputList.Add( COLOR_SPACE_ON__DigitalOutput__, COLOR_SPACE_ON );
            
            COLOR_SPACE_OFF = new Crestron.Logos.SplusObjects.DigitalOutput( COLOR_SPACE_OFF__DigitalOutput__, this );
            m_DigitalOutputList.Add( COLOR_SPACE_OFF__DigitalOutput__, COLOR_SPACE_OFF );
            
            COLOR_SPACE_AUTO = new Crestron.Logos.SplusObjects.DigitalOutput( COLOR_SPACE_AUTO__DigitalOutput__, this );
            m_DigitalOutputList.Add( COLOR_SPACE_AUTO__DigitalOutput__, COLOR_SPACE_AUTO );
            
            HDMI_AUDIO_ON_FB = new Crestron.Logos.SplusObjects.DigitalOutput( HDMI_AUDIO_ON_FB__DigitalOutput__, this );
            m_DigitalOutputList.Add( HDMI_AUDIO_ON_FB__DigitalOutput__, HDMI_AUDIO_ON_FB );
            
            HMDI_AUDIO_OFF_FB = new Crestron.Logos.SplusObjects.DigitalOutput( HMDI_AUDIO_OFF_FB__DigitalOutput__, this );
            m_DigitalOutputList.Add( HMDI_AUDIO_OFF_FB__DigitalOutput__, HMDI_AUDIO_OFF_FB );
            
            HDMI_AUDIO_AUTO_FB = new Crestron.Logos.SplusObjects.DigitalOutput( HDMI_AUDIO_AUTO_FB__DigitalOutput__, this );
            m_DigitalOutputList.Add( HDMI_AUDIO_AUTO_FB__DigitalOutput__, HDMI_AUDIO_AUTO_FB );
            
            // Analog inputs share one index space with the string and buffer inputs: PLAYLIST 0,
            // SEND_SERIAL 1, SEND_IR 2 and SEND_HEX 3.
            PLAYLIST = new Crestron.Logos.SplusObjects.AnalogInput( PLAYLIST__AnalogSerialInput__, this );
            m_AnalogInputList.Add( PLAYLIST__AnalogSerialInput__, PLAYLIST );
            
            SEND_SERIAL = new Crestron.Logos.SplusObjects.AnalogInput( SEND_SERIAL__AnalogSerialInput__, this );
            m_AnalogInputList.Add( SEND_SERIAL__AnalogSerialInput__, SEND_SERIAL );
            
            AUDIO_STREAM = new Crestron.Logos.SplusObjects.AnalogOutput( AUDIO_STREAM__AnalogSerialOutput__, this );
            m_AnalogOutputList.Add( AUDIO_STREAM__AnalogSerialOutput__, AUDIO_STREAM );
            
            OUTPUT_STREAM_FB = new Crestron.Logos.SplusObjects.AnalogOutput( OUTPUT_STREAM_FB__AnalogSerialOutput__, this );
            m_AnalogOutputList.Add( OUTPUT_STREAM_FB__AnalogSerialOutput__, OUTPUT_STREAM_FB );
            
            PLAYLIST_FB = new Crestron.Logos.SplusObjects.AnalogOutput( PLAYLIST_FB__AnalogSerialOutput__, this );
            m_AnalogOutputList.Add( PLAYLIST_FB__AnalogSerialOutput__, PLAYLIST_FB );
            
            // SEND_IR accepts up to 255 characters and is registered in m_StringInputList.
            SEND_IR = new Crestron.Logos.SplusObjects.StringInput( SEND_IR__AnalogSerialInput__, 255, this );
            m_StringInputList.Add( SEND_IR__AnalogSerialInput__, SEND_IR );
            
            SERIAL_RESPONSE = new Crestron.Logos.SplusObjects.StringOutput( SERIAL_RESPONSE__AnalogSerialOutput__, this );
            m_StringOutputList.Add( SERIAL_RESPONSE__AnalogSerialOutput__, SERIAL_RESPONSE );
            
            DEVICE_NAME = new Crestron.Logos.SplusObjects.StringOutput( DEVICE_NAME__AnalogSerialOutput__, this );
            m_StringOutputList.Add( DEVICE_NAME__AnalogSerialOutput__, DEVICE_NAME );
            
            RESOLUTION = new Crestron.Logos.SplusObjects.StringOutput( RESOLUTION__AnalogSerialOutput__, this );
            m_StringOutputList.Add( RESOLUTION__AnalogSerialOutput__, RESOLUTION );
            
            // SEND_HEX is a 255-character buffer input, also registered in m_StringInputList. Its
            // handler drains it with Gather.
            SEND_HEX = new Crestron.Logos.SplusObjects.BufferInput( SEND_HEX__AnalogSerialInput__, 255, this );
            m_StringInputList.Add( SEND_HEX__AnalogSerialInput__, SEND_HEX );
            
            // IP_ADDRESS is the parameter that FunctionMain copies into ADDR.
            IP_ADDRESS = new Crestron.Logos.SplusObjects.StringParameter( IP_ADDRESS__Parameter__, this );
            m_ParameterList.Add( IP_ADDRESS__Parameter__, IP_ADDRESS );
            
            
            // This delegate must exist before FunctionMain passes it to CreateWait.
            __SPLS_TMPVAR__WAITLABEL_6___Callback = new WaitFunction( __SPLS_TMPVAR__WAITLABEL_6___CallbackFn );
            
            // Each handler is attached once here. The twelve digital inputs use OnDigitalPush, the
            // two analog inputs use OnAnalogChange, and the string and buffer inputs use
            // OnSerialChange.
            LIVE.OnDigitalPush.Add( new InputChangeHandlerWrapper( LIVE_OnPush_0, false ) );
            LOCAL.OnDigitalPush.Add( new InputChangeHandlerWrapper( LOCAL_OnPush_1, false ) );
            ENCODER_OFF.OnDigitalPush.Add( new InputChangeHandlerWrapper( ENCODER_OFF_OnPush_2, false ) );
            READ_RESPONSE.OnDigitalPush.Add( new InputChangeHandlerWrapper( READ_RESPONSE_OnPush_3, false ) );
            AUDIO_ON.OnDigitalPush.Add( new InputChangeHandlerWrapper( AUDIO_ON_OnPush_4, false ) );
            AUDIO_OFF.OnDigitalPush.Add( new InputChangeHandlerWrapper( AUDIO_OFF_OnPush_5, false ) );
            COLOR_CORRECTION_ON.OnDigitalPush.Add( new InputChangeHandlerWrapper( COLOR_CORRECTION_ON_OnPush_6, false ) );
            COLOR_CORRECTION_OFF.OnDigitalPush.Add( new InputChangeHandlerWrapper( COLOR_CORRECTION_OFF_OnPush_7, false ) );
            COLOR_CORRECTION_AUTO.OnDigitalPush.Add( new InputChangeHandlerWrapper( COLOR_CORRECTION_AUTO_OnPush_8, false ) );
            HDMI_AUDIO_ON.OnDigitalPush.Add( new InputChangeHandlerWrapper( HDMI_AUDIO_ON_OnPush_9, false ) );
            HDMI_AUDIO_OFF.OnDigitalPush.Add( new InputChangeHandlerWrapper( HDMI_AUDIO_OFF_OnPush_10, false ) );
            HDMI_AUDIO_AUTO.OnDigitalPush.Add( new InputChangeHandlerWrapper( HDMI_AUDIO_AUTO_OnPush_11, false ) );
            PLAYLIST.OnAnalogChange.Add( new InputChangeHandlerWrapper( PLAYLIST_OnChange_12, false ) );
            SEND_SERIAL.OnAnalogChange.Add( new InputChangeHandlerWrapper( SEND_SERIAL_OnChange_13, false ) );
            SEND_IR.OnSerialChange.Add( new InputChangeHandlerWrapper( SEND_IR_OnChange_14, false ) );
            SEND_HEX.OnSerialChange.Add( new InputChangeHandlerWrapper( SEND_HEX_OnChange_15, false ) );
            
            
            // The NVRAM structure is populated and exposed through NVRAM. It declares no fields.
            _SplusNVRAM.PopulateCustomAttributeList( true );
            NVRAM = _SplusNVRAM;
            
        }
        
        /// <summary>
        /// Creates this instance's own DEV. The events subscribed in FunctionMain are static, but
        /// commands go out through this per-instance object.
        /// </summary>
        public override void LogosSimplSharpInitialize()
        {
            DEV = new DalraNo.PELSABEX_N_Command_Device();
            
        }
        
        /// <summary>
        /// Passes the instance name, reference ID and encoding straight to SplusObject.
        /// </summary>
        public UserModuleClass_CALLABEX_PELSABEX_ENCODER ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
        /// <summary>
        /// Returns 1 for null and 0 otherwise, matching S+ integer truth values.
        /// </summary>
        public int IsNull ( object obj ){ if (obj == null) return 1; return 0;}
        

#pragma warning restore 649
        /// <summary>
        /// NVRAM structure with no members, so no value of this module is stored in it.
        /// </summary>
        [SplusStructAttribute(-1, true, false)]
        public class SplusNVRAM : SplusStructureBase
        {
        
            public SplusNVRAM( SplusObject __caller__ ) : base ( __caller__ ) {}
            
            
        };
        
        
        
        /// <summary>
        /// Digital input indexes, 0 to 11 in declaration order. They are the keys in
        /// m_DigitalInputList.
        /// </summary>
        const uint LIVE__DigitalInput__ = 0;
        const uint LOCAL__DigitalInput__ = 1;
        const uint ENCODER_OFF__DigitalInput__ = 2;
        const uint READ_RESPONSE__DigitalInput__ = 3;
        const uint AUDIO_ON__DigitalInput__ = 4;
        const uint AUDIO_OFF__DigitalInput__ = 5;
        const uint COLOR_CORRECTION_ON__DigitalInput__ = 6;
        const uint COLOR_CORRECTION_OFF__DigitalInput__ = 7;
        const uint COLOR_CORRECTION_AUTO__DigitalInput__ = 8;
        const uint HDMI_AUDIO_ON__DigitalInput__ = 9;
        const uint HDMI_AUDIO_OFF__DigitalInput__ = 10;
        const uint HDMI_AUDIO_AUTO__DigitalInput__ = 11;
        /// <summary>
        /// Digital output indexes, 0 to 14. They are numbered separately from the inputs.
        /// </summary>
        const uint CONNECTED__DigitalOutput__ = 0;
        const uint ONLINE_FB__DigitalOutput__ = 1;
        const uint LIVE_FB__DigitalOutput__ = 2;
        const uint LOCAL_FB__DigitalOutput__ = 3;
        const uint OFF_FB__DigitalOutput__ = 4;
        const uint DVI_FB__DigitalOutput__ = 5;
        const uint SCALER_FB__DigitalOutput__ = 6;
        const uint SOURCE_DETECTED_FB__DigitalOutput__ = 7;
        const uint AUDIO_STATE__DigitalOutput__ = 8;
        const uint COLOR_SPACE_ON__DigitalOutput__ = 9;
        const uint COLOR_SPACE_OFF__DigitalOutput__ = 10;
        const uint COLOR_SPACE_AUTO__DigitalOutput__ = 11;
        const uint HDMI_AUDIO_ON_FB__DigitalOutput__ = 12;
        const uint HMDI_AUDIO_OFF_FB__DigitalOutput__ = 13;
        const uint HDMI_AUDIO_AUTO_FB__DigitalOutput__ = 14;
        /// <summary>
        /// Input indexes shared by the analog, string and buffer inputs.
        /// </summary>
        const uint PLAYLIST__AnalogSerialInput__ = 0;
        const uint SEND_SERIAL__AnalogSerialInput__ = 1;
        const uint SEND_IR__AnalogSerialInput__ = 2;
        const uint SEND_HEX__AnalogSerialInput__ = 3;
        /// <summary>
        /// Output indexes shared by the analog and string outputs.
        /// </summary>
        const uint AUDIO_STREAM__AnalogSerialOutput__ = 0;
        const uint OUTPUT_STREAM_FB__AnalogSerialOutput__ = 1;
        const uint PLAYLIST_FB__AnalogSerialOutput__ = 2;
        const uint SERIAL_RESPONSE__AnalogSerialOutput__ = 3;
        const uint DEVICE_NAME__AnalogSerialOutput__ = 4;
        const uint RESOLUTION__AnalogSerialOutput__ = 5;
        /// <summary>
        /// Index under which IP_ADDRESS is registered in m_ParameterList.
        /// </summary>
        const uint IP_ADDRESS__Parameter__ = 10;
        
        /// <summary>
        /// Signal fields, all assigned in LogosSplusInitialize.
        /// </summary>
        Crestron.Logos.SplusObjects.DigitalInput LIVE;
        Crestron.Logos.SplusObjects.DigitalInput LOCAL;
        Crestron.Logos.SplusObjects.DigitalInput ENCODER_OFF;
        Crestron.Logos.SplusObjects.DigitalInput READ_RESPONSE;
        Crestron.Logos.SplusObjects.DigitalInput AUDIO_ON;
        Crestron.Logos.SplusObjects.DigitalInput AUDIO_OFF;
        Crestron.Logos.SplusObjects.DigitalInput COLOR_CORRECTION_ON;
        Crestron.Logos.SplusObjects.DigitalInput COLOR_CORRECTION_OFF;
        Crestron.Logos.SplusObjects.DigitalInput COLOR_CORRECTION_AUTO;
        Crestron.Logos.SplusObjects.DigitalInput HDMI_AUDIO_ON;
        Crestron.Logos.SplusObjects.DigitalInput HDMI_AUDIO_OFF;
        Crestron.Logos.SplusObjects.DigitalInput HDMI_AUDIO_AUTO;
        Crestron.Logos.SplusObjects.AnalogInput PLAYLIST;
        Crestron.Logos.SplusObjects.AnalogInput SEND_SERIAL;
        Crestron.Logos.SplusObjects.StringInput SEND_IR;
        Crestron.Logos.SplusObjects.BufferInput SEND_HEX;
        Crestron.Logos.SplusObjects.DigitalOutput CONNECTED;
        Crestron.Logos.SplusObjects.DigitalOutput ONLINE_FB;
        Crestron.Logos.SplusObjects.DigitalOutput LIVE_FB;
        Crestron.Logos.SplusObjects.DigitalOutput LOCAL_FB;
        Crestron.Logos.SplusObjects.DigitalOutput OFF_FB;
        Crestron.Logos.SplusObjects.DigitalOutput DVI_FB;
        Crestron.Logos.SplusObjects.DigitalOutput SCALER_FB;
        Crestron.Logos.SplusObjects.DigitalOutput SOURCE_DETECTED_FB;
        Crestron.Logos.SplusObjects.DigitalOutput AUDIO_STATE;
        Crestron.Logos.SplusObjects.DigitalOutput COLOR_SPACE_ON;
        Crestron.Logos.SplusObjects.DigitalOutput COLOR_SPACE_OFF;
        Crestron.Logos.SplusObjects.DigitalOutput COLOR_SPACE_AUTO;
        Crestron.Logos.SplusObjects.DigitalOutput HDMI_AUDIO_ON_FB;
        Crestron.Logos.SplusObjects.DigitalOutput HMDI_AUDIO_OFF_FB;
        Crestron.Logos.SplusObjects.DigitalOutput HDMI_AUDIO_AUTO_FB;
        Crestron.Logos.SplusObjects.AnalogOutput AUDIO_STREAM;
        Crestron.Logos.SplusObjects.AnalogOutput OUTPUT_STREAM_FB;
        Crestron.Logos.SplusObjects.AnalogOutput PLAYLIST_FB;
        Crestron.Logos.SplusObjects.StringOutput SERIAL_RESPONSE;
        Crestron.Logos.SplusObjects.StringOutput DEVICE_NAME;
        Crestron.Logos.SplusObjects.StringOutput RESOLUTION;
        Crestron.Logos.SplusObjects.StringParameter IP_ADDRESS;
        /// <summary>
        /// Command object created in LogosSimplSharpInitialize. Every input handler sends through
        /// it.
        /// </summary>
        DalraNo.PELSABEX_N_Command_Device DEV;
        /// <summary>
        /// Address of this instance's encoder. It is the first argument to every SendCommand and
        /// the Host filter for incoming events.
        /// </summary>
        CrestronString ADDR;
        /// <summary>
        /// Stays 0 until the wait scheduled in FunctionMain fires, then becomes 1.
        /// </summary>
        ushort READY = 0;
        CrestronString CURRENT_MODEL;
        /// <summary>
        /// Last name written to DEVICE_NAME, kept so that updates with the same name can be
        /// skipped.
        /// </summary>
        CrestronString CURRENT_DEVICE_NAME;
        CrestronString CURRENT_MAC;
        CrestronString CURRENT_WEBVERSION;
        CrestronString CURRENT_FIRMWARE;
        CrestronString CURRENT_INPUT_RESOLUTION;
        /// <summary>
        /// Delegate for the startup wait, created in LogosSplusInitialize and passed to CreateWait
        /// in FunctionMain.
        /// </summary>
        WaitFunction __SPLS_TMPVAR__WAITLABEL_6___Callback;
        SplusNVRAM _SplusNVRAM;
        
    }
}
