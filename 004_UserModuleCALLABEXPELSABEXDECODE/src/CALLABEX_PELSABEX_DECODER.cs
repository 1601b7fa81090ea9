/*
 * Bridges a Crestron SIMPL+ program to one networked decoder, chosen by the IP_ADDRESS parameter.
 * Each digital push, analog change or serial change on the module's inputs becomes one call of
 * DEV.SendCommand with the stored address, a command word and, for some inputs, an argument string
 * built from the input value. Device state flows back through the static
 * PELSABEX_N_Command_Device.DecoderUpdate event, which FunctionMain subscribes to once
 * initialization completes. ONDECODERUPDATE drops updates whose Host differs from ADDR and copies
 * the rest onto the feedback outputs. ADDR is the state both directions share, so commands and
 * feedback both depend on FunctionMain having filled it first.
 */
using System;
using System.Text;
using Crestron.SimplSharp;
using DalraNo;

using Crestron.Logos.SplusObjects;
using Crestron.Logos.SplusLibrary;

namespace UserModule_CALLABEX_PELSABEX_DECODER
{
    /// <summary>
    /// One instance drives one device: its inputs turn into commands sent through DEV, and only
    /// updates whose Host equals ADDR drive its outputs.
    /// </summary>
    public class UserModuleClass_CALLABEX_PELSABEX_DECODER : SplusObject
    {
        /// <summary>
        /// Static, so one lock is shared by every instance of this module in the program.
        /// FunctionMain holds it only while adding its handler to the static DecoderUpdate event,
        /// so instances starting at the same time add their handlers one after another.
        /// </summary>
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        /// <summary>
        /// Each index constant gives a signal its position in the S+ signal lists registered in
        /// LogosSplusInitialize. Digital inputs, digital outputs, analog signals and string signals
        /// each use their own list, so equal numbers in different groups do not collide. The
        /// AnalogSerialInput numbers form one sequence: 0 to 8 for the analog inputs and 9 to 14
        /// for the string inputs.
        /// </summary>
        private const uint LIVE__DigitalInput__ = 0;
        private const uint LOCAL__DigitalInput__ = 1;
        private const uint AUDIO_FOLLOW__DigitalInput__ = 2;
        private const uint READ_RESPONSE__DigitalInput__ = 3;
        private const uint DVI_ON__DigitalInput__ = 4;
        private const uint DVI_OFF__DigitalInput__ = 5;
        private const uint AUDIO_ON__DigitalInput__ = 6;
        private const uint AUDIO_OFF__DigitalInput__ = 7;
        private const uint HDMI_AUDIO_ON__DigitalInput__ = 8;
        private const uint HDMI_AUDIO_OFF__DigitalInput__ = 9;
        private const uint HDMI_AUDIO_AUTO__DigitalInput__ = 10;
        private const uint CROP__DigitalInput__ = 11;
        private const uint PLAYLIST__AnalogSerialInput__ = 0;
        private const uint SEND_SERIAL__AnalogSerialInput__ = 1;
        private const uint VOLUME__AnalogSerialInput__ = 2;
        private const uint SWITCH_BY_ID__AnalogSerialInput__ = 3;
        private const uint SWITCH_AUDIO_BY_ID__AnalogSerialInput__ = 4;
        private const uint CROP_TOP__AnalogSerialInput__ = 5;
        private const uint CROP_LEFT__AnalogSerialInput__ = 6;
        private const uint CROP_BOTTON__AnalogSerialInput__ = 7;
        private const uint CROP_RIGHT__AnalogSerialInput__ = 8;
        private const uint SWITCH_BY_IP__AnalogSerialInput__ = 9;
        private const uint SWITCH_AUDIO_BY_IP__AnalogSerialInput__ = 10;
        private const uint SWITCH_KVM__AnalogSerialInput__ = 11;
        private const uint SWITCH_USB__AnalogSerialInput__ = 12;
        private const uint SEND_IR__AnalogSerialInput__ = 13;
        private const uint SEND_HEX__AnalogSerialInput__ = 14;
        private const uint CONNECTED__DigitalOutput__ = 0;
        private const uint ONLINE_FB__DigitalOutput__ = 1;
        private const uint LIVE_FB__DigitalOutput__ = 2;
        private const uint LOCAL_FB__DigitalOutput__ = 3;
        private const uint OFF_FB__DigitalOutput__ = 4;
        private const uint DVI_FB__DigitalOutput__ = 5;
        private const uint AUDIO_STATE__DigitalOutput__ = 6;
        private const uint SCALER_FB__DigitalOutput__ = 7;
        private const uint HDMI_AUDIO_ON_FB__DigitalOutput__ = 8;
        private const uint HMDI_AUDIO_OFF_FB__DigitalOutput__ = 9;
        private const uint HDMI_AUDIO_AUTO_FB__DigitalOutput__ = 10;
        private const uint PLAYLIST_FB__AnalogSerialOutput__ = 0;
        private const uint VIDEO_STREAM__AnalogSerialOutput__ = 1;
        private const uint AUDIO_STREAM__AnalogSerialOutput__ = 2;
        private const uint DEVICE_NAME__AnalogSerialOutput__ = 3;
        private const uint RESOLUTION__AnalogSerialOutput__ = 4;
        /// <summary>
        /// Parameter slot 10 is read once in FunctionMain to fill ADDR.
        /// </summary>
        private const uint IP_ADDRESS__Parameter__ = 10;
        
        private DigitalInput LIVE;
        private DigitalInput LOCAL;
        private DigitalInput AUDIO_FOLLOW;
        private DigitalInput READ_RESPONSE;
        private DigitalInput DVI_ON;
        private DigitalInput DVI_OFF;
        private DigitalInput AUDIO_ON;
        private DigitalInput AUDIO_OFF;
        private DigitalInput HDMI_AUDIO_ON;
        private DigitalInput HDMI_AUDIO_OFF;
        private DigitalInput HDMI_AUDIO_AUTO;
        private DigitalInput CROP;
        private AnalogInput PLAYLIST;
        private AnalogInput SEND_SERIAL;
        private AnalogInput VOLUME;
        private AnalogInput SWITCH_BY_ID;
        private AnalogInput SWITCH_AUDIO_BY_ID;
        private AnalogInput CROP_TOP;
        private AnalogInput CROP_LEFT;
        private AnalogInput CROP_BOTTON;
        private AnalogInput CROP_RIGHT;
        private StringInput SWITCH_BY_IP;
        private StringInput SWITCH_AUDIO_BY_IP;
        private StringInput SWITCH_KVM;
        private StringInput SWITCH_USB;
        private StringInput SEND_IR;
        private StringInput SEND_HEX;
        private DigitalOutput CONNECTED;
        private DigitalOutput ONLINE_FB;
        private DigitalOutput LIVE_FB;
        private DigitalOutput LOCAL_FB;
        private DigitalOutput OFF_FB;
        private DigitalOutput DVI_FB;
        private DigitalOutput AUDIO_STATE;
        private DigitalOutput SCALER_FB;
        private DigitalOutput HDMI_AUDIO_ON_FB;
        private DigitalOutput HMDI_AUDIO_OFF_FB;
        private DigitalOutput HDMI_AUDIO_AUTO_FB;
        private AnalogOutput PLAYLIST_FB;
        private AnalogOutput VIDEO_STREAM;
        private AnalogOutput AUDIO_STREAM;
        private StringOutput DEVICE_NAME;
        private StringOutput RESOLUTION;
        /// <summary>
        /// Command sender created for this instance in LogosSimplSharpInitialize. Every input
        /// handler passes ADDR as the first argument of SendCommand so the command is addressed to
        /// this instance's device.
        /// </summary>
        private PELSABEX_N_Command_Device DEV;
        private CrestronString ADDR;
        private CrestronString CURRENT_MODEL;
        /// <summary>
        /// Last name written to DEVICE_NAME. ONDECODERUPDATE compares each update's Name with it,
        /// so the string output is rewritten only when the name changes.
        /// </summary>
        private CrestronString CURRENT_DEVICE_NAME;
        private CrestronString CURRENT_MAC;
        private CrestronString CURRENT_WEBVERSION;
        private CrestronString CURRENT_FIRMWARE;
        private CrestronString CURRENT_INPUT_RESOLUTION;
        /// <summary>
        /// FunctionMain sets this to 0 and the startup wait callback sets it to 1 about 0.3 s
        /// later.
        /// </summary>
        private ushort READY;
        private StringParameter IP_ADDRESS;
        /// <summary>
        /// Delegate created in LogosSplusInitialize and handed to CreateWait in FunctionMain. It
        /// has to exist before FunctionMain runs, or the wait would have nothing to call.
        /// </summary>
        private WaitFunction __SPLS_TMPVAR__WAITLABEL_7___Callback;
        private SplusNVRAM _SplusNVRAM;
        
        /// <summary>
        /// Writes a trace line with the address held in ADDR at call time. Before FunctionMain
        /// copies the parameter, that address is blank.
        /// </summary>
        private void INIT (  SplusExecutionContext __context__ ) 
            { 
            __context__.SourceCodeLine = 112;
            Trace( "Attempting to connect to CALLABEX encoder at {0}" , ADDR) ; 
            
            }
            
        /// <summary>
        /// MSG is passed as the argument of a "{0}" format rather than as the format itself, so
        /// braces inside a message are printed as they are instead of being read as placeholders.
        /// The TestForTrue(1) condition is constant, so every call reaches Trace.
        /// </summary>
        private void LOG (  SplusExecutionContext __context__, CrestronString MSG ) 
            { 
            __context__.SourceCodeLine = 119;
            if ( Functions.TestForTrue  ( ( 1)  ) ) 
                {
                __context__.SourceCodeLine = 119;
                Trace( "{0}" , MSG) ; 
                }
            
            
            }
            
        /// <summary>
        /// Turns the device's mode string into the three feedbacks LIVE_FB, LOCAL_FB and OFF_FB, of
        /// which a match leaves exactly one high. The three tests are independent, so "live" gives
        /// LIVE_FB 1 with the other two at 0. A value such as "standby" matches none of the tests
        /// and leaves all three outputs as they were.
        /// </summary>
        private void UPDATEMODE (  SplusExecutionContext __context__, CrestronString MODE ) 
            { 
            __context__.SourceCodeLine = 124;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt (MODE == "live"))  ) ) 
                { 
                __context__.SourceCodeLine = 126;
                LOCAL_FB.Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 127;
                OFF_FB.Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 128;
                LIVE_FB.Value = (ushort) ( 1 ) ; 
                } 
            
            __context__.SourceCodeLine = 131;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt (MODE == "local"))  ) ) 
                { 
                __context__.SourceCodeLine = 133;
                LOCAL_FB.Value = (ushort) ( 1 ) ; 
                __context__.SourceCodeLine = 134;
                OFF_FB.Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 135;
                LIVE_FB.Value = (ushort) ( 0 ) ; 
                } 
            
            __context__.SourceCodeLine = 138;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt (MODE == "off"))  ) ) 
                { 
                __context__.SourceCodeLine = 140;
                LOCAL_FB.Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 141;
                OFF_FB.Value = (ushort) ( 1 ) ; 
                __context__.SourceCodeLine = 142;
                LIVE_FB.Value = (ushort) ( 0 ) ; 
                } 
            
            
            }
            
        /// <summary>
        /// Same scheme for HDMI audio: "auto" raises HDMI_AUDIO_AUTO_FB, "on" raises
        /// HDMI_AUDIO_ON_FB and "off" raises HMDI_AUDIO_OFF_FB, clearing the other two in each
        /// case. Any other value changes none of the three outputs.
        /// </summary>
        private void UPDATEHDMIAUDIO (  SplusExecutionContext __context__, CrestronString STATE ) 
            { 
            __context__.SourceCodeLine = 149;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt (STATE == "auto"))  ) ) 
                { 
                __context__.SourceCodeLine = 151;
                HDMI_AUDIO_ON_FB.Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 152;
                HMDI_AUDIO_OFF_FB.Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 153;
                HDMI_AUDIO_AUTO_FB.Value = (ushort) ( 1 ) ; 
                } 
            
            __context__.SourceCodeLine = 156;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt (STATE == "on"))  ) ) 
                { 
                __context__.SourceCodeLine = 158;
                HMDI_AUDIO_OFF_FB.Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 159;
                HDMI_AUDIO_AUTO_FB.Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 160;
                HDMI_AUDIO_ON_FB.Value = (ushort) ( 1 ) ; 
                } 
            
            __context__.SourceCodeLine = 163;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt (STATE == "off"))  ) ) 
                { 
                __context__.SourceCodeLine = 165;
                HDMI_AUDIO_ON_FB.Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 166;
                HDMI_AUDIO_AUTO_FB.Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 167;
                HMDI_AUDIO_OFF_FB.Value = (ushort) ( 1 ) ; 
                } 
            
            
            }
            
        /// <summary>
        /// Runs when LIVE goes high and asks DEV to send "live" with an empty argument. Like every
        /// signal handler below, it takes its execution context from SplusThreadStartCode and
        /// passes exceptions to ObjectCatchHandler. It always releases the event through
        /// ObjectFinallyHandler before returning this to the S+ runtime.
        /// </summary>
        object LIVE_OnPush_0 ( Object __EventInfo__ )
        
            { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                __context__.SourceCodeLine = 178;
                DEV . SendCommand ( ADDR . ToString() ,  "live" ,  "" ) ; 
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __SignalEventArg__ ); }
            return this;
            
        }
        
    /// <summary>
    /// Sends "audiofollow" with no argument. Only the push is handled, so holding the input high
    /// sends the command once, and releasing it sends nothing.
    /// </summary>
    object AUDIO_FOLLOW_OnPush_1 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
            __context__.SourceCodeLine = 183;
            DEV . SendCommand ( ADDR . ToString() ,  "audiofollow" ,  "" ) ; 
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( __SignalEventArg__ ); }
        return this;
        
    }
    
/// <summary>
/// Sends "readresponse" and ignores any result of SendCommand. The feedback outputs change only in
/// ONDECODERUPDATE and the two helpers it calls.
/// </summary>
object READ_RESPONSE_OnPush_2 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        __context__.SourceCodeLine = 188;
        DEV . SendCommand ( ADDR . ToString() ,  "readresponse" ,  "" ) ; 
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    
}

/// <summary>
/// Sends "dvion". DVI_FB is not set here: it follows the DviOff field of the next matching update.
/// </summary>
object DVI_ON_OnPush_3 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        __context__.SourceCodeLine = 193;
        DEV . SendCommand ( ADDR . ToString() ,  "dvion" ,  "" ) ; 
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    
}

/// <summary>
/// Sends "dvioff". As with DVI_ON, DVI_FB changes only when a matching update arrives.
/// </summary>
object DVI_OFF_OnPush_4 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        __context__.SourceCodeLine = 198;
        DEV . SendCommand ( ADDR . ToString() ,  "dvioff" ,  "" ) ; 
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    
}

/// <summary>
/// Sends "audioon". AUDIO_STATE is written only from the AudioState field of later updates.
/// </summary>
object AUDIO_ON_OnPush_5 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        __context__.SourceCodeLine = 203;
        DEV . SendCommand ( ADDR . ToString() ,  "audioon" ,  "" ) ; 
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    
}

/// <summary>
/// Sends "audiooff" with an empty argument, the counterpart of AUDIO_ON.
/// </summary>
object AUDIO_OFF_OnPush_6 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        __context__.SourceCodeLine = 208;
        DEV . SendCommand ( ADDR . ToString() ,  "audiooff" ,  "" ) ; 
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    
}

/// <summary>
/// Sends "enablehdmiaudio". The command word differs from the input name, and the resulting state
/// returns through UPDATEHDMIAUDIO rather than being set here.
/// </summary>
object HDMI_AUDIO_ON_OnPush_7 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        __context__.SourceCodeLine = 213;
        DEV . SendCommand ( ADDR . ToString() ,  "enablehdmiaudio" ,  "" ) ; 
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    
}

/// <summary>
/// Sends "disablehdmiaudio". HMDI_AUDIO_OFF_FB changes only when the device reports the new state.
/// </summary>
object HDMI_AUDIO_OFF_OnPush_8 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        __context__.SourceCodeLine = 218;
        DEV . SendCommand ( ADDR . ToString() ,  "disablehdmiaudio" ,  "" ) ; 
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    
}

/// <summary>
/// Sends "autohdmiaudio". HDMI_AUDIO_AUTO_FB follows later updates, not this push.
/// </summary>
object HDMI_AUDIO_AUTO_OnPush_9 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        __context__.SourceCodeLine = 223;
        DEV . SendCommand ( ADDR . ToString() ,  "autohdmiaudio" ,  "" ) ; 
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    
}

/// <summary>
/// Sends "cropref" with the four crop analogs as decimal numbers separated by single spaces, in the
/// order top, left, bottom, right. With CROP_TOP 10, CROP_LEFT 20, CROP_BOTTON 30 and CROP_RIGHT
/// 40, the argument is "10 20 30 40". The crop analogs have no handlers of their own, so new values
/// go out only when CROP is pushed.
/// </summary>
object CROP_OnPush_10 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        CrestronString __SPLS_TMPVAR__SENDSTR__1__;
        // 32 characters cover the largest case: four 5-digit values of 65535 plus three spaces
        // come to 23 characters.
        __SPLS_TMPVAR__SENDSTR__1__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 32, this );
        
        
        __context__.SourceCodeLine = 230;
        MakeString ( __SPLS_TMPVAR__SENDSTR__1__ , "{0:d} {1:d} {2:d} {3:d}", CROP_TOP  .UshortValue , (ushort)( CROP_LEFT  .UshortValue ), (ushort)( CROP_BOTTON  .UshortValue ), (ushort)( CROP_RIGHT  .UshortValue )) ; 
        __context__.SourceCodeLine = 231;
        DEV . SendCommand ( ADDR . ToString() ,  "cropref" , __SPLS_TMPVAR__SENDSTR__1__ . ToString() ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    
}

/// <summary>
/// Accepts only playlist numbers 1 to 8; other values are logged and dropped without anything being
/// sent. A valid number becomes part of the command word rather than the argument, so 3 yields the
/// command "local:3" with an empty argument. The 8-character buffer fits the longest result,
/// "local:8", at 7 characters.
/// </summary>
object PLAYLIST_OnChange_11 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        CrestronString __SPLS_TMPVAR__SENDSTR__2__;
        __SPLS_TMPVAR__SENDSTR__2__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 8, this );
        
        
        __context__.SourceCodeLine = 239;
        // Both bounds are tested on the ushort value: 0 fails the lower test, and 9 through 65535
        // fail the upper one.
        if ( Functions.TestForTrue  ( ( Functions.BoolToInt (Functions.TestForTrue(Functions.BoolToInt( (PLAYLIST  .UshortValue < 1) )) || Functions.TestForTrue(Functions.BoolToInt( (PLAYLIST  .UshortValue > 8) ))))  ) ) 
            { 
            __context__.SourceCodeLine = 241;
            LOG (  __context__ , "Playlist is ouit of range, must be between 1 and 8") ; 
            __context__.SourceCodeLine = 242;
            return this;
            } 
        
        __context__.SourceCodeLine = 245;
        MakeString ( __SPLS_TMPVAR__SENDSTR__2__ , "local:{0:d}", PLAYLIST  .UshortValue ) ; 
        __context__.SourceCodeLine = 246;
        DEV . SendCommand ( ADDR . ToString() , __SPLS_TMPVAR__SENDSTR__2__ . ToString() ,  "" ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    
}

/// <summary>
/// Sends "serial" with the analog value written as decimal text, so 12 becomes the argument "12".
/// The temporary string has room for 3 characters, enough for values up to 999.
/// </summary>
object SEND_SERIAL_OnChange_12 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        CrestronString __SPLS_TMPVAR__SENDSTR__3__;
        __SPLS_TMPVAR__SENDSTR__3__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 3, this );
        
        
        __context__.SourceCodeLine = 253;
        MakeString ( __SPLS_TMPVAR__SENDSTR__3__ , "{0:d}", SEND_SERIAL  .UshortValue ) ; 
        __context__.SourceCodeLine = 254;
        DEV . SendCommand ( ADDR . ToString() ,  "serial" , __SPLS_TMPVAR__SENDSTR__3__ . ToString() ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    
}

/// <summary>
/// Sends "volume" with the level as decimal text, so 75 goes out as "75". Like SEND_SERIAL, it
/// formats into a 3-character buffer.
/// </summary>
object VOLUME_OnChange_13 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        CrestronString __SPLS_TMPVAR__SENDSTR__4__;
        __SPLS_TMPVAR__SENDSTR__4__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 3, this );
        
        
        __context__.SourceCodeLine = 261;
        MakeString ( __SPLS_TMPVAR__SENDSTR__4__ , "{0:d}", VOLUME  .UshortValue ) ; 
        __context__.SourceCodeLine = 262;
        DEV . SendCommand ( ADDR . ToString() ,  "volume" , __SPLS_TMPVAR__SENDSTR__4__ . ToString() ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    
}

/// <summary>
/// Selects a source by number: the value becomes decimal text and is passed as the argument of
/// "switch". SWITCH_BY_IP uses the same command word, so SWITCH_BY_ID at 5 and SWITCH_BY_IP set to
/// "5" produce the same call.
/// </summary>
object SWITCH_BY_ID_OnChange_14 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        CrestronString __SPLS_TMPVAR__SENDSTR__5__;
        __SPLS_TMPVAR__SENDSTR__5__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 3, this );
        
        
        __context__.SourceCodeLine = 269;
        MakeString ( __SPLS_TMPVAR__SENDSTR__5__ , "{0:d}", SWITCH_BY_ID  .UshortValue ) ; 
        __context__.SourceCodeLine = 270;
        DEV . SendCommand ( ADDR . ToString() ,  "switch" , __SPLS_TMPVAR__SENDSTR__5__ . ToString() ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    
}

/// <summary>
/// Audio counterpart of SWITCH_BY_ID. It sends "switchaudio" with the number as decimal text and
/// shares that command word with SWITCH_AUDIO_BY_IP.
/// </summary>
object SWITCH_AUDIO_BY_ID_OnChange_15 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        CrestronString __SPLS_TMPVAR__SENDSTR__6__;
        __SPLS_TMPVAR__SENDSTR__6__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 3, this );
        
        
        __context__.SourceCodeLine = 277;
        MakeString ( __SPLS_TMPVAR__SENDSTR__6__ , "{0:d}", SWITCH_AUDIO_BY_ID  .UshortValue ) ; 
        __context__.SourceCodeLine = 278;
        DEV . SendCommand ( ADDR . ToString() ,  "switchaudio" , __SPLS_TMPVAR__SENDSTR__6__ . ToString() ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    
}

/// <summary>
/// Passes the input's current text as the "switch" argument without parsing or trimming it, so any
/// extra characters written to the input are forwarded too.
/// </summary>
object SWITCH_BY_IP_OnChange_16 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        __context__.SourceCodeLine = 285;
        DEV . SendCommand ( ADDR . ToString() ,  "switch" , SWITCH_BY_IP  .ToString() ) ; 
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    
}

/// <summary>
/// Forwards the input's text unchanged as the argument of "switchaudio".
/// </summary>
object SWITCH_AUDIO_BY_IP_OnChange_17 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        __context__.SourceCodeLine = 289;
        DEV . SendCommand ( ADDR . ToString() ,  "switchaudio" , SWITCH_AUDIO_BY_IP  .ToString() ) ; 
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    
}

/// <summary>
/// Forwards the input's text unchanged as the argument of "switchkvm".
/// </summary>
object SWITCH_KVM_OnChange_18 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        __context__.SourceCodeLine = 293;
        DEV . SendCommand ( ADDR . ToString() ,  "switchkvm" , SWITCH_KVM  .ToString() ) ; 
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    
}

/// <summary>
/// Forwards the input's text unchanged as the argument of "switchusb".
/// </summary>
object SWITCH_USB_OnChange_19 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        __context__.SourceCodeLine = 298;
        DEV . SendCommand ( ADDR . ToString() ,  "switchusb" , SWITCH_USB  .ToString() ) ; 
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    
}

/// <summary>
/// Forwards the input's text as the "sendir" argument in one call. Unlike SEND_HEX, no gathering or
/// checks are done, so the received text goes out as it is.
/// </summary>
object SEND_IR_OnChange_20 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        __context__.SourceCodeLine = 303;
        DEV . SendCommand ( ADDR . ToString() ,  "sendir" , SEND_IR  .ToString() ) ; 
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    
}

/// <summary>
/// Collects one raw code from SEND_HEX and sends it with "sendirraw". Gather waits for text ending
/// in "\r\n", with a timeout argument of 100. If no text is gathered, the handler ends without
/// sending. A code containing a space is refused with a trace, so a code like ABCD is sent while AB
/// CD is dropped.
/// </summary>
object SEND_HEX_OnChange_21 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        CrestronString HEXCODE;
        CrestronString HEXCODETEMP;
        // Both working strings have a capacity of 16834 characters, larger than the 255-character
        // limit of the SEND_HEX input they are filled from.
        HEXCODE  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 16834, this );
        HEXCODETEMP  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 16834, this );
        
        ushort NOSPACE = 0;
        
        
        __context__.SourceCodeLine = 312;
        HEXCODETEMP  .UpdateValue ( Functions.Gather ( "\r\n" , SEND_HEX , 100 )  ) ; 
        __context__.SourceCodeLine = 314;
        // This length test is what ends the handler when Gather yields nothing, before any search
        // or send is attempted.
        if ( Functions.TestForTrue  ( ( Functions.BoolToInt (Functions.Length( HEXCODETEMP ) == 0))  ) ) 
            {
            __context__.SourceCodeLine = 314;
            return this;
            }
        
        __context__.SourceCodeLine = 316;
        // Find returns the 1-based position of the first space, or 0 when there is none, so any
        // nonzero result means at least one space; for "AB CD" it returns 3.
        NOSPACE = (ushort) ( Functions.Find( " " , HEXCODETEMP ) ) ; 
        __context__.SourceCodeLine = 317;
        if ( Functions.TestForTrue  ( ( Functions.BoolToInt (!(NOSPACE == 0)))  ) ) 
            { 
            __context__.SourceCodeLine = 319;
            Trace( "Spaces are not allowed in the hex codes, skipping") ; 
            __context__.SourceCodeLine = 320;
            return this;
            } 
        
        __context__.SourceCodeLine = 324;
        // A plain "{0}" format copies the checked text into HEXCODE unchanged, and HEXCODE's text
        // is what DEV receives.
        MakeString ( HEXCODE , "{0}", HEXCODETEMP ) ; 
        __context__.SourceCodeLine = 325;
        DEV . SendCommand ( ADDR . ToString() ,  "sendirraw" , HEXCODE . ToString() ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    
}

/// <summary>
/// Handler for the static DecoderUpdate event. Every subscribed instance in the program receives
/// each update, so the Host test keeps this instance to its own device. It starts its context with
/// SplusSimplSharpDelegateThreadStartCode because it is called from a C# event rather than a
/// signal. A matching update sets CONNECTED to 1, which nothing in this class resets, then copies
/// name, stream ids, playlist, online, scaler and audio state to the outputs and passes the mode
/// and HDMI audio strings to their helpers.
/// </summary>
public void ONDECODERUPDATE ( object __sender__ )
    {
    DecoderEventArgs __EventInfo__ = (DecoderEventArgs)__sender__;
    try
    {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        __context__.SourceCodeLine = 334;
        // An update whose Host is any other address returns here before a single output is
        // touched. FunctionMain fills ADDR before adding this handler, so the comparison never
        // runs against the blank startup value.
        if ( Functions.TestForTrue  ( ( Functions.BoolToInt (__EventInfo__ . Host != ADDR))  ) ) 
            {
            __context__.SourceCodeLine = 334;
            return;
            }
        
        __context__.SourceCodeLine = 335;
        Trace( "Updating Decoder: {0}", __EventInfo__ . Host ) ; 
        __context__.SourceCodeLine = 337;
        CONNECTED.Value = (ushort) ( 1 ) ; 
        __context__.SourceCodeLine = 340;
        // Comparing with the cached name avoids rewriting DEVICE_NAME on updates where only other
        // fields changed.
        if ( Functions.TestForTrue  ( ( Functions.BoolToInt (CURRENT_DEVICE_NAME != __EventInfo__ . Name))  ) ) 
            { 
            __context__.SourceCodeLine = 341;
            CURRENT_DEVICE_NAME  .UpdateValue ( __EventInfo__ . Name  ) ; 
            __context__.SourceCodeLine = 342;
            DEVICE_NAME  .UpdateValue ( CURRENT_DEVICE_NAME  ) ; 
            } 
        
        __context__.SourceCodeLine = 346;
        // DVI_FB is the inverse of DviOff: a DviOff of 1 gives DVI_FB 0, and any other value, such
        // as 0, gives 1.
        if ( Functions.TestForTrue  ( ( Functions.BoolToInt (__EventInfo__ . DviOff == 1))  ) ) 
            { 
            __context__.SourceCodeLine = 347;
            DVI_FB.Value = (ushort) ( 0 ) ; 
            } 
        
        else 
            { 
            __context__.SourceCodeLine = 349;
            DVI_FB.Value = (ushort) ( 1 ) ; 
            } 
        
        __context__.SourceCodeLine = 351;
        // Stream ids and playlist go straight to analog outputs. PLAYLIST_FB therefore shows
        // whatever playlist the device reports, including values outside the 1 to 8 that the
        // PLAYLIST handler accepts.
        AUDIO_STREAM.Value = (ushort) ( __EventInfo__ . AudioStreamId ) ; 
        __context__.SourceCodeLine = 352;
        VIDEO_STREAM.Value = (ushort) ( __EventInfo__ . VideoStreamId ) ; 
        __context__.SourceCodeLine = 353;
        PLAYLIST_FB.Value = (ushort) ( __EventInfo__ . Playlist ) ; 
        __context__.SourceCodeLine = 355;
        // Online, Scaler and AudioState are cast to ushort and written to digital outputs with no
        // other mapping.
        ONLINE_FB.Value = (ushort) ( __EventInfo__ . Online ) ; 
        __context__.SourceCodeLine = 356;
        SCALER_FB.Value = (ushort) ( __EventInfo__ . Scaler ) ; 
        __context__.SourceCodeLine = 357;
        AUDIO_STATE.Value = (ushort) ( __EventInfo__ . AudioState ) ; 
        __context__.SourceCodeLine = 359;
        // UPDATEMODE changes the three mode feedbacks only for "live", "local" or "off"; any other
        // Mode keeps the previous feedback.
        UPDATEMODE (  __context__ , __EventInfo__ . Mode) ; 
        __context__.SourceCodeLine = 360;
        // The HDMI audio feedback comes from the event's HdmiAudio field. UPDATEHDMIAUDIO expects
        // it to be "auto", "on" or "off".
        UPDATEHDMIAUDIO (  __context__ , __EventInfo__ . HdmiAudio) ; 
        
        
    }
    finally { ObjectFinallyHandler(); }
    
    }
    
/// <summary>
/// Startup order matters here. READY is cleared, ADDR is filled from IP_ADDRESS and the wait that
/// raises READY is armed. Only after WaitForInitializationComplete returns is ONDECODERUPDATE added
/// to the static event. Adding the handler before ADDR is filled would let the Host filter compare
/// against a blank address. Each instance adds its own handler, so with two modules every update is
/// delivered to both, and each filters by its own ADDR.
/// </summary>
public override object FunctionMain (  object __obj__ ) 
    { 
    try
    {
        SplusExecutionContext __context__ = SplusFunctionMainStartCode();
        
        __context__.SourceCodeLine = 370;
        READY = (ushort) ( 0 ) ; 
        __context__.SourceCodeLine = 371;
        ADDR  .UpdateValue ( IP_ADDRESS  ) ; 
        __context__.SourceCodeLine = 372;
        // Labelled wait whose callback is __SPLS_TMPVAR__WAITLABEL_7___CallbackFn. S+ waits count
        // in hundredths of a second, so 30 fires about 0.3 s later.
        CreateWait ( "__SPLS_TMPVAR__WAITLABEL_7__" , 30 , __SPLS_TMPVAR__WAITLABEL_7___Callback ) ;
        __context__.SourceCodeLine = 374;
        WaitForInitializationComplete ( ) ; 
        __context__.SourceCodeLine = 375;
        
        try
            {
            // The lock is held only for the += on the static event, so several instances running
            // FunctionMain together add their handlers one at a time.
            g_criticalSection.Enter();
            PELSABEX_N_Command_Device.DecoderUpdate += ONDECODERUPDATE;
            }
        finally
            {
            g_criticalSection.Leave();
            }
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler(); }
    return __obj__;
    }
    
/// <summary>
/// Runs once when the startup wait expires. It removes the wait from the module's wait list, so the
/// wait is not kept after firing, then sets READY to 1.
/// </summary>
public void __SPLS_TMPVAR__WAITLABEL_7___CallbackFn( object stateInfo )
{
try { Wait __LocalWait__ = (Wait)stateInfo;
    SplusExecutionContext __context__ = SplusThreadStartCode(__LocalWait__);
    __LocalWait__.RemoveFromList();
    
    __context__.SourceCodeLine = 372;
    READY = (ushort) ( 1 ) ; 
    
    
}
catch(Exception e) { ObjectCatchHandler(e); }
finally { ObjectFinallyHandler(); }
}

/// <summary>
/// Builds every S+ signal object, registers each one under its index constant so the runtime can
/// bind it to the module's terminals, and attaches the push and change handlers. FunctionMain
/// relies on IP_ADDRESS and the wait delegate created here.
/// </summary>
public override void LogosSplusInitialize()
{
    _SplusNVRAM = new SplusNVRAM( this );
    
    // String capacities are fixed here: 16 characters for ADDR and 255 for each cached device
    // string.
    ADDR  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 16, this );
    CURRENT_MODEL  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 255, this );
    CURRENT_DEVICE_NAME  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 255, this );
    CURRENT_MAC  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 255, this );
    CURRENT_WEBVERSION  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 255, this );
    CURRENT_FIRMWARE  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 255, this );
    CURRENT_INPUT_RESOLUTION  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 255, this );
    LIVE = new DigitalInput( LIVE__DigitalInput__, this );
    m_DigitalInputList.Add( LIVE__DigitalInput__, LIVE );
    
    LOCAL = new DigitalInput( LOCAL__DigitalInput__, this );
    m_DigitalInputList.Add( LOCAL__DigitalInput__, LOCAL );
    
    AUDIO_FOLLOW = new DigitalInput( AUDIO_FOLLOW__DigitalInput__, this );
    m_DigitalInputList.Add( AUDIO_FOLLOW__DigitalInput__, AUDIO_FOLLOW );
    
    READ_RESPONSE = new DigitalInput( READ_RESPONSE__DigitalInput__, this );
    m_DigitalInputList.Add( READ_RESPONSE__DigitalInput__, READ_RESPONSE );
    
    DVI_ON = new DigitalInput( DVI_ON__DigitalInput__, this );
    m_DigitalInputList.Add( DVI_ON__DigitalInput__, DVI_ON );
    
    DVI_OFF = new DigitalInput( DVI_OFF__DigitalInput__, this );
    m_DigitalInputList.Add( DVI_OFF__DigitalInput__, DVI_OFF );
    
    AUDIO_ON = new DigitalInput( AUDIO_ON__DigitalInput__, this );
    m_DigitalInputList.Add( AUDIO_ON__DigitalInput__, AUDIO_ON );
    
    AUDIO_OFF = new DigitalInput( AUDIO_OFF__DigitalInput__, this );
    m_DigitalInputList.Add( AUDIO_OFF__DigitalInput__, AUDIO_OFF );
    
    HDMI_AUDIO_ON = new DigitalInput( HDMI_AUDIO_ON__DigitalInput__, this );
    m_DigitalInputList.Add( HDMI_AUDIO_ON__DigitalInput__, HDMI_AUDIO_ON );
    
    HDMI_AUDIO_OFF = new DigitalInput( HDMI_AUDIO_OFF__DigitalInput__, this );
    m_DigitalInputList.Add( HDMI_AUDIO_OFF__DigitalInput__, HDMI_AUDIO_OFF );
    
    HDMI_AUDIO_AUTO = new DigitalInput( HDMI_AUDIO_AUTO__DigitalInput__, this );
    m_DigitalInputList.Add( HDMI_AUDIO_AUTO__DigitalInput__, HDMI_AUDIO_AUTO );
    
    CROP = new DigitalInput( CROP__DigitalInput__, this );
    m_DigitalInputList.Add( CROP__DigitalInput__, CROP );
    
    CONNECTED = new DigitalOutput( CONNECTED__DigitalOutput__, this );
    m_DigitalOutputList.Add( CONNECTED__DigitalOutput__, CONNECTED );
    
    ONLINE_FB = new DigitalOutput( ONLINE_FB__DigitalOutput__, this );
    m_DigitalOutputList.Add( ONLINE_FB__DigitalOutput__, ONLINE_FB );
    
    LIVE_FB = new DigitalOutput( LIVE_FB__DigitalOutput__, this );
    m_DigitalOutputList.Add( LIVE_FB__DigitalOutput__, LIVE_FB );
    
    LOCAL_FB = new DigitalOutput( LOCAL_FB__DigitalOutput__, this );
    m_DigitalOutputList.Add( LOCAL_FB__DigitalOutput__, LOCAL_FB );
    
    OFF_FB = new DigitalOutput( OFF_FB__DigitalOutput__, this );
    m_DigitalOutputList.Add( OFF_FB__DigitalOutput__, OFF_FB );
    
    DVI_FB = new DigitalOutput( DVI_FB__DigitalOutput__, this );
    m_DigitalOutputList.Add( DVI_FB__DigitalOutput__, DVI_FB );
    
    AUDIO_STATE = new DigitalOutput( AUDIO_STATE__DigitalOutput__, this );
    m_DigitalOutputList.Add( AUDIO_STATE__DigitalOutput__, AUDIO_STATE );
    
    SCALER_FB = new DigitalOutput( SCALER_FB__DigitalOutput__, this );
    m_DigitalOutputList.Add( SCALER_FB__DigitalOutput__, SCALER_FB );
    
    HDMI_AUDIO_ON_FB = new DigitalOutput( HDMI_AUDIO_ON_FB__DigitalOutput__, this );
    m_DigitalOutputList.Add( HDMI_AUDIO_ON_FB__DigitalOutput__, HDMI_AUDIO_ON_FB );
    
    HMDI_AUDIO_OFF_FB = new DigitalOutput( HMDI_AUDIO_OFF_FB__DigitalOutput__, this );
    m_DigitalOutputList.Add( HMDI_AUDIO_OFF_FB__DigitalOutput__, HMDI_AUDIO_OFF_FB );
    
    HDMI_AUDIO_AUTO_FB = new DigitalOutput( HDMI_AUDIO_AUTO_FB__DigitalOutput__, this );
    m_DigitalOutputList.Add( HDMI_AUDIO_AUTO_FB__DigitalOutput__, HDMI_AUDIO_AUTO_FB );
    
    PLAYLIST = new AnalogInput( PLAYLIST__AnalogSerialInput__, this );
    m_AnalogInputList.Add( PLAYLIST__AnalogSerialInput__, PLAYLIST );
    
    SEND_SERIAL = new AnalogInput( SEND_SERIAL__AnalogSerialInput__, this );
    m_AnalogInputList.Add( SEND_SERIAL__AnalogSerialInput__, SEND_SERIAL );
    
    VOLUME = new AnalogInput( VOLUME__AnalogSerialInput__, this );
    m_AnalogInputList.Add( VOLUME__AnalogSerialInput__, VOLUME );
    
    SWITCH_BY_ID = new AnalogInput( SWITCH_BY_ID__AnalogSerialInput__, this );
    m_AnalogInputList.Add( SWITCH_BY_ID__AnalogSerialInput__, SWITCH_BY_ID );
    
    SWITCH_AUDIO_BY_ID = new AnalogInput( SWITCH_AUDIO_BY_ID__AnalogSerialInput__, this );
    m_AnalogInputList.Add( SWITCH_AUDIO_BY_ID__AnalogSerialInput__, SWITCH_AUDIO_BY_ID );
    
    CROP_TOP = new AnalogInput( CROP_TOP__AnalogSerialInput__, this );
    m_AnalogInputList.Add( CROP_TOP__AnalogSerialInput__, CROP_TOP );
    
    CROP_LEFT = new AnalogInput( CROP_LEFT__AnalogSerialInput__, this );
    m_AnalogInputList.Add( CROP_LEFT__AnalogSerialInput__, CROP_LEFT );
    
    CROP_BOTTON = new AnalogInput( CROP_BOTTON__AnalogSerialInput__, this );
    m_AnalogInputList.Add( CROP_BOTTON__AnalogSerialInput__, CROP_BOTTON );
    
    CROP_RIGHT = new AnalogInput( CROP_RIGHT__AnalogSerialInput__, this );
    m_AnalogInputList.Add( CROP_RIGHT__AnalogSerialInput__, CROP_RIGHT );
    
    PLAYLIST_FB = new AnalogOutput( PLAYLIST_FB__AnalogSerialOutput__, this );
    m_AnalogOutputList.Add( PLAYLIST_FB__AnalogSerialOutput__, PLAYLIST_FB );
    
    VIDEO_STREAM = new AnalogOutput( VIDEO_STREAM__AnalogSerialOutput__, this );
    m_AnalogOutputList.Add( VIDEO_STREAM__AnalogSerialOutput__, VIDEO_STREAM );
    
    AUDIO_STREAM = new AnalogOutput( AUDIO_STREAM__AnalogSerialOutput__, this );
    m_AnalogOutputList.Add( AUDIO_STREAM__AnalogSerialOutput__, AUDIO_STREAM );
    
    // Each string input holds up to 255 characters, which limits the text any serial handler can
    // forward.
    SWITCH_BY_IP = new StringInput( SWITCH_BY_IP__AnalogSerialInput__, 255, this );
    m_StringInputList.Add( SWITCH_BY_IP__AnalogSerialInput__, SWITCH_BY_IP );
    
    SWITCH_AUDIO_BY_IP = new StringInput( SWITCH_AUDIO_BY_IP__AnalogSerialInput__, 255, this );
    m_StringInputList.Add( SWITCH_AUDIO_BY_IP__AnalogSerialInput__, SWITCH_AUDIO_BY_IP );
    
    SWITCH_KVM = new StringInput( SWITCH_KVM__AnalogSerialInput__, 255, this );
    m_StringInputList.Add( SWITCH_KVM__AnalogSerialInput__, SWITCH_KVM );
    
    SWITCH_USB = new StringInput( SWITCH_USB__AnalogSerialInput__, 255, this );
    m_StringInputList.Add( SWITCH_USB__AnalogSerialInput__, SWITCH_USB );
    
    SEND_IR = new StringInput( SEND_IR__AnalogSerialInput__, 255, this );
    m_StringInputList.Add( SEND_IR__AnalogSerialInput__, SEND_IR );
    
    SEND_HEX = new StringInput( SEND_HEX__AnalogSerialInput__, 255, this );
    m_StringInputList.Add( SEND_HEX__AnalogSerialInput__, SEND_HEX );
    
    DEVICE_NAME = new StringOutput( DEVICE_NAME__AnalogSerialOutput__, this );
    m_StringOutputList.Add( DEVICE_NAME__AnalogSerialOutput__, DEVICE_NAME );
    
    RESOLUTION = new StringOutput( RESOLUTION__AnalogSerialOutput__, this );
    m_StringOutputList.Add( RESOLUTION__AnalogSerialOutput__, RESOLUTION );
    
    IP_ADDRESS = new StringParameter( IP_ADDRESS__Parameter__, this );
    m_ParameterList.Add( IP_ADDRESS__Parameter__, IP_ADDRESS );
    
    // The wait delegate is created here, before any handler can run, so FunctionMain can pass it
    // to CreateWait.
    __SPLS_TMPVAR__WAITLABEL_7___Callback = new WaitFunction( __SPLS_TMPVAR__WAITLABEL_7___CallbackFn );
    // Digital inputs react only to pushes, while the analog and serial inputs below react to every
    // change. The four crop analogs get no handler, because their values are read only when CROP
    // is pushed.
    LIVE.OnDigitalPush.Add( new InputChangeHandlerWrapper( LIVE_OnPush_0, false ) );
    AUDIO_FOLLOW.OnDigitalPush.Add( new InputChangeHandlerWrapper( AUDIO_FOLLOW_OnPush_1, false ) );
    READ_RESPONSE.OnDigitalPush.Add( new InputChangeHandlerWrapper( READ_RESPONSE_OnPush_2, false ) );
    DVI_ON.OnDigitalPush.Add( new InputChangeHandlerWrapper( DVI_ON_OnPush_3, false ) );
    DVI_OFF.OnDigitalPush.Add( new InputChangeHandlerWrapper( DVI_OFF_OnPush_4, false ) );
    AUDIO_ON.OnDigitalPush.Add( new InputChangeHandlerWrapper( AUDIO_ON_OnPush_5, false ) );
    AUDIO_OFF.OnDigitalPush.Add( new InputChangeHandlerWrapper( AUDIO_OFF_OnPush_6, false ) );
    HDMI_AUDIO_ON.OnDigitalPush.Add( new InputChangeHandlerWrapper( HDMI_AUDIO_ON_OnPush_7, false ) );
    HDMI_AUDIO_OFF.OnDigitalPush.Add( new InputChangeHandlerWrapper( HDMI_AUDIO_OFF_OnPush_8, false ) );
    HDMI_AUDIO_AUTO.OnDigitalPush.Add( new InputChangeHandlerWrapper( HDMI_AUDIO_AUTO_OnPush_9, false ) );
    CROP.OnDigitalPush.Add( new InputChangeHandlerWrapper( CROP_OnPush_10, false ) );
    PLAYLIST.OnAnalogChange.Add( new InputChangeHandlerWrapper( PLAYLIST_OnChange_11, false ) );
    SEND_SERIAL.OnAnalogChange.Add( new InputChangeHandlerWrapper( SEND_SERIAL_OnChange_12, false ) );
    VOLUME.OnAnalogChange.Add( new InputChangeHandlerWrapper( VOLUME_OnChange_13, false ) );
    SWITCH_BY_ID.OnAnalogChange.Add( new InputChangeHandlerWrapper( SWITCH_BY_ID_OnChange_14, false ) );
    SWITCH_AUDIO_BY_ID.OnAnalogChange.Add( new InputChangeHandlerWrapper( SWITCH_AUDIO_BY_ID_OnChange_15, false ) );
    SWITCH_BY_IP.OnSerialChange.Add( new InputChangeHandlerWrapper( SWITCH_BY_IP_OnChange_16, false ) );
    SWITCH_AUDIO_BY_IP.OnSerialChange.Add( new InputChangeHandlerWrapper( SWITCH_AUDIO_BY_IP_OnChange_17, false ) );
    SWITCH_KVM.OnSerialChange.Add( new InputChangeHandlerWrapper( SWITCH_KVM_OnChange_18, false ) );
    SWITCH_USB.OnSerialChange.Add( new InputChangeHandlerWrapper( SWITCH_USB_OnChange_19, false ) );
    SEND_IR.OnSerialChange.Add( new InputChangeHandlerWrapper( SEND_IR_OnChange_20, false ) );
    SEND_HEX.OnSerialChange.Add( new InputChangeHandlerWrapper( SEND_HEX_OnChange_21, false ) );
    // SplusNVRAM declares no fields of its own before being passed to PopulateCustomAttributeList
    // and assigned to NVRAM.
    _SplusNVRAM.PopulateCustomAttributeList( true );
    
    NVRAM = _SplusNVRAM;
    
}

/// <summary>
/// Creates the command sender for this instance. The DecoderUpdate event is reached through the
/// type, not through DEV, so the subscription in FunctionMain does not depend on this object.
/// </summary>
public override void LogosSimplSharpInitialize()
{
    DEV = new PELSABEX_N_Command_Device();
    
    
}

/// <summary>
/// Passes instance name, reference id and string encoding straight to SplusObject; all signal setup
/// happens in LogosSplusInitialize.
/// </summary>
public UserModuleClass_CALLABEX_PELSABEX_DECODER ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
/// <summary>
/// Returns 1 for a null reference and 0 otherwise, giving S+ code an integer test instead of a
/// bool.
/// </summary>
public int IsNull( object obj ){ if ( obj == null ) return 1; else return 0; }


/// <summary>
/// Empty NVRAM structure; the attribute arguments are passed as given, and it only forwards its
/// caller to SplusStructureBase.
/// </summary>
[SplusStructAttribute(-1, true, false)]
public class SplusNVRAM : SplusStructureBase
{

    public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
    
    
};

/// <summary>
/// Wraps CEvent so its bool results become 1 or 0, the integer truth values S+ code uses. Wait
/// returns 1 when the event is signalled within timeOutInMs milliseconds and 0 otherwise.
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
/// Same bool-to-int wrapping for CMutex: WaitForMutex gives 1 when the base call returns true and 0
/// otherwise.
/// </summary>
public class __CMutex__ : CMutex
{
    public __CMutex__() {}
    public void Close() { base.Close(); }
    public void ReleaseMutex() { base.ReleaseMutex(); }
    public int WaitForMutex() { return  base.WaitForMutex() ? 1 : 0; }
}
}

}
