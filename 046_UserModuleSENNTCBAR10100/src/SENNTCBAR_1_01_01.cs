/*
 * Connects a Crestron S+ logic module to one VeldeTia.TCBar device object held in SENNTCBAR. Input
 * signals become calls on that object, and its update events are copied onto output signals.
 * Startup runs in a fixed order: LogosSimplSharpInitialize creates the TCBar object,
 * LogosSplusInitialize builds, numbers and registers every signal and attaches the input handlers,
 * and FunctionMain then waits for initialization and runs INIT. INIT attaches the update handlers
 * and calls Initialize with the host and password parameters. Each toggle input picks on or off
 * from its matching feedback output, so toggles depend on device updates having already reached
 * those outputs. Camera pan, tilt and zoom are kept locally, stepped by button presses within
 * fixed limits, and overwritten whenever the camera reports its position.
 */
using System;
using Crestron;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;
using Crestron.SimplSharp;

namespace UserModule_SENNTCBAR_1_01_00
{
    /// <summary>
    /// The module class. Every handler below runs against the one SENNTCBAR instance, and the
    /// signal fields declared near the end are only valid after LogosSplusInitialize has filled
    /// them.
    /// </summary>
    public class UserModuleClass_SENNTCBAR_1_01_00 : SplusObject
    {
        /// <summary>
        /// Because this critical section is static, one lock is shared by all instances of this
        /// class in the program, not one per module. It is entered only around the event-handler
        /// attachments in INIT, so two modules running INIT at the same moment attach their
        /// handlers one at a time.
        /// </summary>
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        
        
        
        
        /// <summary>
        /// Slot numbers for digital inputs. LogosSplusInitialize passes each constant to the
        /// DigitalInput constructor and uses it as the key in m_DigitalInputList, so a constant
        /// must match the input's position in the module's signal list. Changing or reordering
        /// these values moves the signal to a different slot.
        /// </summary>
        const uint DEBUG__DigitalInput__ = 0;
        const uint START__DigitalInput__ = 1;
        const uint STOP__DigitalInput__ = 2;
        const uint IDENTIFY__DigitalInput__ = 3;
        const uint POSITION_TRACKING__DigitalInput__ = 4;
        const uint PRIORITY_ZONE_ACTIVE__DigitalInput__ = 5;
        const uint PRIORITY_ZONE_INACTIVE__DigitalInput__ = 6;
        const uint PRIORITY_ZONE_TOGGLE__DigitalInput__ = 7;
        const uint AUDIO_MIC_ENABLE_ON__DigitalInput__ = 8;
        const uint AUDIO_MIC_ENABLE_OFF__DigitalInput__ = 9;
        const uint AUDIO_MIC_ENABLE_TOGGLE__DigitalInput__ = 10;
        const uint AUDIO_MIC_LEVEL_TRACKING__DigitalInput__ = 11;
        const uint AUDIO_MIC_MUTE_ON__DigitalInput__ = 12;
        const uint AUDIO_MIC_MUTE_OFF__DigitalInput__ = 13;
        const uint AUDIO_MIC_MUTE_TOGGLE__DigitalInput__ = 14;
        const uint AUDIO_INPUT_NOISEGATE_ON__DigitalInput__ = 15;
        const uint AUDIO_INPUT_NOISEGATE_OFF__DigitalInput__ = 16;
        const uint AUDIO_INPUT_NOISEGATE_TOGGLE__DigitalInput__ = 17;
        const uint AUDIO_INPUT_BLUETOOTH_ON__DigitalInput__ = 18;
        const uint AUDIO_INPUT_BLUETOOTH_OFF__DigitalInput__ = 19;
        const uint AUDIO_INPUT_BLUETOOTH_TOGGLE__DigitalInput__ = 20;
        const uint SOUND_PROMPT_ON__DigitalInput__ = 21;
        const uint SOUND_PROMPT_OFF__DigitalInput__ = 22;
        const uint SOUND_PROMPT_TOGGLE__DigitalInput__ = 23;
        const uint VIDEO_CAMERA_AI_AUTOFRAMING_ON__DigitalInput__ = 24;
        const uint VIDEO_CAMERA_AI_AUTOFRAMING_OFF__DigitalInput__ = 25;
        const uint VIDEO_CAMERA_AI_AUTOFRAMING_TOGGLE__DigitalInput__ = 26;
        const uint VIDEO_CAMERA_AI_PERSONTILING_ON__DigitalInput__ = 27;
        const uint VIDEO_CAMERA_AI_PERSONTILING_OFF__DigitalInput__ = 28;
        const uint VIDEO_CAMERA_AI_PERSONTILING_TOGGLE__DigitalInput__ = 29;
        const uint VIDEO_CAMERA_UP__DigitalInput__ = 30;
        const uint VIDEO_CAMERA_DOWN__DigitalInput__ = 31;
        const uint VIDEO_CAMERA_LEFT__DigitalInput__ = 32;
        const uint VIDEO_CAMERA_RIGHT__DigitalInput__ = 33;
        const uint VIDEO_CAMERA_ZOOMIN__DigitalInput__ = 34;
        const uint VIDEO_CAMERA_ZOOMOUT__DigitalInput__ = 35;
        /// <summary>
        /// Each exclusion-zone group is a three-element array that takes three consecutive slots
        /// starting at its base. The active group uses 36 to 38, the inactive group 39 to 41, and
        /// the toggle group 42 to 44. That is why each base is three higher than the one before it.
        /// </summary>
        const uint EXCLUSION_ZONE_ACTIVE__DigitalInput__ = 36;
        const uint EXCLUSION_ZONE_INACTIVE__DigitalInput__ = 39;
        const uint EXCLUSION_ZONE_TOGGLE__DigitalInput__ = 42;
        /// <summary>
        /// Analog and string inputs share one numbering. Slots 0 and 1 are analog inputs, slots 2
        /// and 3 are string inputs (sound profile and pass-through), and the two seven-element EQ
        /// arrays follow.
        /// </summary>
        const uint LED_BRIGHTNESS__AnalogSerialInput__ = 0;
        const uint AUDIO_OUTPUT__AnalogSerialInput__ = 1;
        const uint AUDIO_SOUND_PROFILE__AnalogSerialInput__ = 2;
        const uint PASS_THRU_IN__AnalogSerialInput__ = 3;
        /// <summary>
        /// The mic EQ input array takes slots 4 to 10, seven consecutive slots. That explains the
        /// jump to 11 for the output EQ array, which takes 11 to 17.
        /// </summary>
        const uint AUDIO_INPUT_MIC_EQ_LEVEL__AnalogSerialInput__ = 4;
        const uint AUDIO_OUTPUT_EQ_LEVEL__AnalogSerialInput__ = 11;
        /// <summary>
        /// Slot numbers for digital outputs, registered in m_DigitalOutputList in
        /// LogosSplusInitialize. The toggle handlers read several of these outputs back to decide
        /// what to send.
        /// </summary>
        const uint DEBUG_FB__DigitalOutput__ = 0;
        const uint ISCOMMUNICATING__DigitalOutput__ = 1;
        const uint IDENTIFY_FB__DigitalOutput__ = 2;
        const uint VIDEO_CAMERA_ENABLED_FB__DigitalOutput__ = 3;
        const uint POSITION_TRACKING_FB__DigitalOutput__ = 4;
        const uint PRIORITY_ZONE_ACTIVE_FB__DigitalOutput__ = 5;
        const uint AUDIO_SOUND_PROFILE_CUSTOM__DigitalOutput__ = 6;
        const uint AUDIO_MIC_ENABLE_FB__DigitalOutput__ = 7;
        const uint AUDIO_MIC_LEVEL_TRACKING_FB__DigitalOutput__ = 8;
        const uint AUDIO_MIC_MUTE_FB__DigitalOutput__ = 9;
        const uint AUDIO_INPUT_NOISEGATE_ENABLED_FB__DigitalOutput__ = 10;
        const uint AUDIO_INPUT_BLUETOOTH_ENABLED_FB__DigitalOutput__ = 11;
        const uint SOUND_PROMPT_FB__DigitalOutput__ = 12;
        const uint VIDEO_CAMERA_AI_AUTOFRAMING_FB__DigitalOutput__ = 13;
        const uint VIDEO_CAMERA_AI_PERSONTILING_FB__DigitalOutput__ = 14;
        /// <summary>
        /// The exclusion-zone feedback array has three elements, so it takes slots 15, 16 and 17.
        /// </summary>
        const uint EXCLUSION_ZONE_ACTIVE_FB__DigitalOutput__ = 15;
        /// <summary>
        /// Analog and string outputs share one numbering. Slots 0 to 5 are analog outputs and slots
        /// 6 to 15 are string outputs. The two EQ feedback arrays come after them.
        /// </summary>
        const uint AUDIO_MIC_LEVELDB__AnalogSerialOutput__ = 0;
        const uint BEAM_POSITION__AnalogSerialOutput__ = 1;
        const uint LED_BRIGHTNESS_FB__AnalogSerialOutput__ = 2;
        const uint AUDIO_OUTPUT_FB__AnalogSerialOutput__ = 3;
        const uint AUDIO_INPUT_USB_LEVEL__AnalogSerialOutput__ = 4;
        const uint AUDIO_INPUT_BLUETOOTH_LEVEL__AnalogSerialOutput__ = 5;
        const uint DEVICE_NAME__AnalogSerialOutput__ = 6;
        const uint DEVICE_LOCATION__AnalogSerialOutput__ = 7;
        const uint DEVICE_POSITION__AnalogSerialOutput__ = 8;
        const uint DEVICE_IDENTITY_PRODUCT__AnalogSerialOutput__ = 9;
        const uint DEVICE_SERIAL_NUMBER__AnalogSerialOutput__ = 10;
        const uint DEVICE_FIRMWARE__AnalogSerialOutput__ = 11;
        const uint AUDIO_SOUND_PROFILE_FB__AnalogSerialOutput__ = 12;
        const uint WARNINGS__AnalogSerialOutput__ = 13;
        const uint STATUS__AnalogSerialOutput__ = 14;
        const uint PASS_THRU_OUT__AnalogSerialOutput__ = 15;
        /// <summary>
        /// The mic EQ feedback array takes slots 16 to 22, so the output EQ feedback array starts
        /// at 23 and runs to 29.
        /// </summary>
        const uint AUDIO_INPUT_MIC_EQ_LEVEL_FB__AnalogSerialOutput__ = 16;
        const uint AUDIO_OUTPUT_EQ_LEVEL_FB__AnalogSerialOutput__ = 23;
        /// <summary>
        /// Parameter slots for the two string parameters. INIT reads both once and hands them to
        /// SENNTCBAR.Initialize.
        /// </summary>
        const uint IP_HOSTNAME__Parameter__ = 10;
        const uint PASSWORD__Parameter__ = 11;
        /// <summary>
        /// The device object behind every command and every feedback value here. It is created in
        /// LogosSimplSharpInitialize and must exist before INIT runs, because INIT dereferences it
        /// to attach handlers and to call Initialize.
        /// </summary>
        private VeldeTia.TCBar SENNTCBAR; 
        /// <summary>
        /// Local camera positions. The direction and zoom buttons step these values and send them
        /// to the device. The camera-control update handler replaces them with the device's
        /// reported positions, so the next step starts from where the camera really is.
        /// </summary>
        short PANPOSITION = 0;
        short TILTPOSITION = 0;
        short ZOOMPOSITION = 0;
        short MOVEMENT = 0;
        /// <summary>
        /// Startup work, run once from FunctionMain. It attaches one handler to each TCBar update
        /// event, then calls Initialize with the host and password parameters, then sets the
        /// starting camera positions. The handlers are attached before Initialize, so any update
        /// the object raises from that call onward already has a handler to receive it.
        /// </summary>
        private void INIT (  SplusExecutionContext __context__ ) 
            { 
            __context__.SourceCodeLine = 171;
            // Each attachment enters and leaves the shared critical section on its own. The
            // try/finally pair makes Leave run even if an attachment throws, which keeps the
            // static lock from staying held and blocking other instances.
            try { g_criticalSection.Enter(); SENNTCBAR.UpdateConnection += new EventHandler(SENNHEISER_CONNECTION); } 
            finally { g_criticalSection.Leave(); }
            __context__.SourceCodeLine = 172;
            // Device name, location and position all arrive through this one site event, and the
            // handler copies all three string outputs at once.
            try { g_criticalSection.Enter(); SENNTCBAR.UpdateDeviceSite += new EventHandler(SENNHEISER_SITE_INFO); } 
            finally { g_criticalSection.Leave(); }
            __context__.SourceCodeLine = 173;
            try { g_criticalSection.Enter(); SENNTCBAR.UpdateDeviceIdentification += new EventHandler(SENNHEISER_IDENTIFICATION_INFO); } 
            finally { g_criticalSection.Leave(); }
            __context__.SourceCodeLine = 174;
            // A single state event feeds both the warnings and the status string outputs.
            try { g_criticalSection.Enter(); SENNTCBAR.UpdateDeviceState += new EventHandler(SENNHEISER_STATE_INFO); } 
            finally { g_criticalSection.Leave(); }
            __context__.SourceCodeLine = 175;
            try { g_criticalSection.Enter(); SENNTCBAR.UpdateDeviceIdentity += new EventHandler(SENNHEISER_IDENTITY_INFO); } 
            finally { g_criticalSection.Leave(); }
            __context__.SourceCodeLine = 176;
            try { g_criticalSection.Enter(); SENNTCBAR.UpdateDeviceFirmware += new EventHandler(SENNHEISER_FIRMWARE_INFO); } 
            finally { g_criticalSection.Leave(); }
            __context__.SourceCodeLine = 177;
            try { g_criticalSection.Enter(); SENNTCBAR.UpdateDeviceLed += new EventHandler(SENNHEISER_LED_INFO); } 
            finally { g_criticalSection.Leave(); }
            __context__.SourceCodeLine = 178;
            try { g_criticalSection.Enter(); SENNTCBAR.UpdateDeviceSoundPrompt += new EventHandler(SENNHEISER_SOUND_PROMPT_INFO); } 
            finally { g_criticalSection.Leave(); }
            __context__.SourceCodeLine = 179;
            // The sound-profile handler updates both the profile name output and the
            // custom-profile flag, so both change together.
            try { g_criticalSection.Enter(); SENNTCBAR.UpdateAudioSoundProfile += new EventHandler(SENNHEISER_SOUND_PROFILE_INFO); } 
            finally { g_criticalSection.Leave(); }
            __context__.SourceCodeLine = 181;
            // Speaker output level and output EQ levels have separate events. A level change does
            // not rewrite the seven EQ feedback outputs, and an EQ change does not rewrite the
            // level.
            try { g_criticalSection.Enter(); SENNTCBAR.UpdateAudioOutputLevel += new EventHandler(SENNHEISER_AUDIO_OUTPUT_INFO); } 
            finally { g_criticalSection.Leave(); }
            __context__.SourceCodeLine = 182;
            try { g_criticalSection.Enter(); SENNTCBAR.UpdateAudioOutputEqLevels += new EventHandler(SENNHEISER_AUDIO_OUTPUT_EQ_INFO); } 
            finally { g_criticalSection.Leave(); }
            __context__.SourceCodeLine = 184;
            // The mic-level handler also writes the mic tracking flag. The mute handler further
            // down writes the same level output, so the two handlers share AUDIO_MIC_LEVELDB.
            try { g_criticalSection.Enter(); SENNTCBAR.UpdateAudioInputsMicLevel += new EventHandler(SENNHEISER_AUDIO_INPUT_MIC_LEVEL_INFO); } 
            finally { g_criticalSection.Leave(); }
            __context__.SourceCodeLine = 185;
            try { g_criticalSection.Enter(); SENNTCBAR.UpdateAudioInputMicEnable += new EventHandler(SENNHEISER_AUDIO_INPUT_MIC_ENABLE_INFO); } 
            finally { g_criticalSection.Leave(); }
            __context__.SourceCodeLine = 186;
            try { g_criticalSection.Enter(); SENNTCBAR.UpdateAudioInputMicMute += new EventHandler(SENNHEISER_AUDIO_INPUT_MIC_MUTE_INFO); } 
            finally { g_criticalSection.Leave(); }
            __context__.SourceCodeLine = 187;
            try { g_criticalSection.Enter(); SENNTCBAR.UpdateAudioInputMicEqLevels += new EventHandler(SENNHEISER_AUDIO_INPUT_MIC_EQ_INFO); } 
            finally { g_criticalSection.Leave(); }
            __context__.SourceCodeLine = 188;
            // The beam event updates both the beam position output and the position-tracking flag.
            try { g_criticalSection.Enter(); SENNTCBAR.UpdateAudioInputMicBeamPosition += new EventHandler(SENNHEISER_AUDIO_INPUT_MIC_BEAM_INFO); } 
            finally { g_criticalSection.Leave(); }
            __context__.SourceCodeLine = 189;
            try { g_criticalSection.Enter(); SENNTCBAR.UpdateAudioInputMicExclusionZones += new EventHandler(SENNHEISER_AUDIO_INPUT_MIC_EXCLUSION_ZONES_INFO); } 
            finally { g_criticalSection.Leave(); }
            __context__.SourceCodeLine = 190;
            try { g_criticalSection.Enter(); SENNTCBAR.UpdateAudioInputMicPriorityZones += new EventHandler(SENNHEISER_AUDIO_INPUT_MIC_PRIORITY_ZONE_INFO); } 
            finally { g_criticalSection.Leave(); }
            __context__.SourceCodeLine = 191;
            try { g_criticalSection.Enter(); SENNTCBAR.UpdateAudioInputMicNoiseGate += new EventHandler(SENNHEISER_AUDIO_INPUT_MIC_NOISEGATE_INFO); } 
            finally { g_criticalSection.Leave(); }
            __context__.SourceCodeLine = 193;
            try { g_criticalSection.Enter(); SENNTCBAR.UpdateAudioInputsUsbLevel += new EventHandler(SENNHEISER_AUDIO_INPUT_USB_LEVEL_INFO); } 
            finally { g_criticalSection.Leave(); }
            __context__.SourceCodeLine = 194;
            try { g_criticalSection.Enter(); SENNTCBAR.UpdateAudioInputsBluetoothLevel += new EventHandler(SENNHEISER_AUDIO_INPUT_BLUETOOTH_LEVEL_INFO); } 
            finally { g_criticalSection.Leave(); }
            __context__.SourceCodeLine = 195;
            // Bluetooth on/off status comes from an interface event that is separate from the
            // Bluetooth level event just above it. The Bluetooth toggle reads the output this
            // handler sets.
            try { g_criticalSection.Enter(); SENNTCBAR.UpdateInterfaceBluetooth += new EventHandler(SENNHEISER_AUDIO_INPUT_BLUETOOTH_STATUS_INFO); } 
            finally { g_criticalSection.Leave(); }
            __context__.SourceCodeLine = 197;
            try { g_criticalSection.Enter(); SENNTCBAR.UpdateVideoInputCameraStatus += new EventHandler(SENNHEISER_VIDEO_CAMERA_STATUS_INFO); } 
            finally { g_criticalSection.Leave(); }
            __context__.SourceCodeLine = 198;
            try { g_criticalSection.Enter(); SENNTCBAR.UpdateVideoInputCameraAiAccess += new EventHandler(SENNHEISER_VIDEO_CAMERA_AI_INFO); } 
            finally { g_criticalSection.Leave(); }
            __context__.SourceCodeLine = 199;
            // Camera-control updates overwrite the local pan, tilt and zoom fields instead of
            // driving outputs. They change where the next button step starts.
            try { g_criticalSection.Enter(); SENNTCBAR.UpdateVideoInputCameraControl += new EventHandler(SENNHEISER_VIDEO_CAMERA_CONTROL_INFO); } 
            finally { g_criticalSection.Leave(); }
            __context__.SourceCodeLine = 200;
            try { g_criticalSection.Enter(); SENNTCBAR.UpdatePassthrough += new EventHandler(SENNHEISER_PASSTHROUGH_INFO); } 
            finally { g_criticalSection.Leave(); }
            __context__.SourceCodeLine = 202;
            // Both parameters are turned into plain strings with ToString before the call. This
            // runs after every handler is attached, so updates raised from here on reach the
            // outputs.
            SENNTCBAR . Initialize ( ((object)(IP_HOSTNAME)).ToString() , ((object)(PASSWORD)).ToString() ) ; 
            __context__.SourceCodeLine = 204;
            // Pan and tilt start at 0, the middle of their -25 to 25 step range. A camera-control
            // update arriving later replaces these values.
            PANPOSITION = (short) ( 0 ) ; 
            __context__.SourceCodeLine = 205;
            TILTPOSITION = (short) ( 0 ) ; 
            __context__.SourceCodeLine = 206;
            // Zoom starts at 100, the lowest value the zoom-out guard allows. Pressing zoom-in
            // right after startup therefore sends 110.
            ZOOMPOSITION = (short) ( 100 ) ; 
            
            
		}
    /// <summary>
    /// Flips the object's debug mode on each press of DEBUG. An nDebug value of 1 sends 0, and any
    /// other value sends 1. The feedback output is not written here but by a wait callback, so
    /// DEBUG_FB shows nDebug as it stands when the wait fires, not at the moment of the press.
    /// </summary>
    object DEBUG_OnPush_0 ( Object __EventInfo__ )
    
        { 
        // Every input handler in this class follows the same frame. It casts the event info to
        // SignalEventArgs, starts an S+ execution context from it, sends any exception to
        // ObjectCatchHandler, and always calls ObjectFinallyHandler with the same args.
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 215;
            // The test is exactly equal to 1. Because of that, a value of 0 or anything other than
            // 1 turns debug on.
            if ( Functions.TestForTrue  ( Functions.BoolToInt( SENNTCBAR.nDebug == 1)  ) ) 
                { 
                __context__.SourceCodeLine = 215;
                SENNTCBAR . SetDebug ( (short) ( 0 )) ; 
                } 
            
            else 
                { 
                __context__.SourceCodeLine = 216;
                SENNTCBAR . SetDebug ( (short) ( 1 )) ; 
                } 
            
            __context__.SourceCodeLine = 218;
            // Queues the wait callback with a time of 10 under a fixed label. The callback object
            // was built in LogosSplusInitialize, so this handler cannot run before that method has
            // finished.
            CreateWait ( "__SPLS_TMPVAR__WAITLABEL_0__" , 10 , __SPLS_TMPVAR__WAITLABEL_0___Callback ) ;
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
    /// <summary>
    /// The wait callback. It starts a context from the Wait object, takes the wait off the pending
    /// list, and copies nDebug onto DEBUG_FB as an unsigned value.
    /// </summary>
    public void __SPLS_TMPVAR__WAITLABEL_0___CallbackFn( object stateInfo )
    {
        try {
            
            Wait __LocalWait__ = (Wait)stateInfo;
            SplusExecutionContext __context__ = SplusThreadStartCode(__LocalWait__);
            // Taking the wait off the list first means the label is free again, so the next DEBUG
            // press can queue a new wait with the same name.
            __LocalWait__.RemoveFromList();
            
            __context__.SourceCodeLine = 218;
            DEBUG_FB  .Value = (ushort) ( SENNTCBAR.nDebug ) ; 
            
        
        }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( ); }
    }
    
/// <summary>
/// START asks SENNTCBAR to begin its subscriptions. Nothing else in this module calls
/// StartSubscriptions, so feedback that depends on subscriptions waits until this input is pressed.
/// </summary>
object START_OnPush_1 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 221;
            SENNTCBAR . StartSubscriptions ( ) ; 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// STOP asks SENNTCBAR to end its subscriptions. Outputs keep their last values afterwards, because
/// nothing here clears them.
/// </summary>
object STOP_OnPush_2 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 223;
            SENNTCBAR . StopSubscriptions ( ) ; 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// Reads text of the form "ADD:..." or "REMOVE:..." from PASS_THRU_IN and calls AddSubscriptions or
/// RemoveSubscriptions with PASS_THRU_IN's text. Text without a colon does nothing, and so does
/// text whose prefix is anything else.
/// </summary>
object PASS_THRU_IN_OnChange_3 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            // Holds the prefix for comparison, with room for 8 ASCII characters. "REMOVE:" is 7
            // characters and fits.
            CrestronString REASON; REASON  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 8, this );
            
            ushort DELIMIT = 0;
            
            
            __context__.SourceCodeLine = 230;
            // Find returns the 1-based position of the first colon, or 0 if there is none. For
            // "ADD:x" the result is 4, and for "REMOVE:x" it is 7.
            DELIMIT = (ushort) ( Functions.Find( ":" , PASS_THRU_IN ) ) ; 
            __context__.SourceCodeLine = 232;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt (DELIMIT > 0))  ) ) 
                {
                __context__.SourceCodeLine = 234;
                // Remove takes the first DELIMIT characters, colon included, as the prefix. With
                // DELIMIT 4 on "ADD:x", REASON becomes "ADD:".
                REASON  .UpdateValue ( Functions.Remove ( (int)( DELIMIT ) , PASS_THRU_IN )  ) ; 
                __context__.SourceCodeLine = 236;
                // The comparison is exact, so the prefix must be upper case with the colon
                // directly after the word. For example, "add:x" matches neither branch.
                if ( Functions.TestForTrue  ( ( Functions.BoolToInt (REASON == "ADD:"))  ) ) 
                    { 
                    __context__.SourceCodeLine = 236;
                    // The argument is PASS_THRU_IN converted with ToString after the Remove step.
                    // The subscription text the object receives is whatever that input holds at
                    // this point.
                    SENNTCBAR . AddSubscriptions ( ((object)(PASS_THRU_IN)).ToString() ) ; 
                    }
                
                __context__.SourceCodeLine = 237;
                // This check is separate from the ADD check, not an else branch. REASON cannot
                // equal both strings, so at most one call is made.
                if ( Functions.TestForTrue  ( ( Functions.BoolToInt (REASON == "REMOVE:"))  ) ) 
                    { 
                    __context__.SourceCodeLine = 237;
                    SENNTCBAR . RemoveSubscriptions ( ((object)(PASS_THRU_IN)).ToString() ) ; 
                    }
                
                }
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// SOUND_PROMPT_ON always sends 1, whatever the current feedback says.
/// </summary>
object SOUND_PROMPT_ON_OnPush_4 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 241;
            SENNTCBAR . SetSoundPrompt ( (short) ( 1 )) ; 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// SOUND_PROMPT_OFF always sends 0.
/// </summary>
object SOUND_PROMPT_OFF_OnPush_5 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 242;
            SENNTCBAR . SetSoundPrompt ( (short) ( 0 )) ; 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// Sends the opposite of SOUND_PROMPT_FB. Before the first sound-prompt update arrives the output
/// is 0, so the first press sends 1. Because the choice comes from feedback and not from a local
/// flag, two quick presses before feedback returns both send the same value.
/// </summary>
object SOUND_PROMPT_TOGGLE_OnPush_6 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 245;
            if ( Functions.TestForTrue  ( ( SOUND_PROMPT_FB  .Value)  ) ) 
                { 
                __context__.SourceCodeLine = 245;
                SENNTCBAR . SetSoundPrompt ( (short) ( 0 )) ; 
                } 
            
            else 
                { 
                __context__.SourceCodeLine = 246;
                SENNTCBAR . SetSoundPrompt ( (short) ( 1 )) ; 
                } 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// Sends the whole profile string from AUDIO_SOUND_PROFILE each time that input changes. The input
/// holds at most 24 characters. The reported profile comes back separately through
/// AUDIO_SOUND_PROFILE_FB.
/// </summary>
object AUDIO_SOUND_PROFILE_OnChange_7 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 250;
            SENNTCBAR . SetAudioSoundProfile ( ((object)(AUDIO_SOUND_PROFILE)).ToString() ) ; 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// Position tracking is held, not toggled. Press calls StartBeamTracking, and the matching release
/// handler below calls StopBeamTracking.
/// </summary>
object POSITION_TRACKING_OnPush_8 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 252;
            SENNTCBAR . StartBeamTracking ( ) ; 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// The release half of position tracking. Letting go of POSITION_TRACKING always calls
/// StopBeamTracking.
/// </summary>
object POSITION_TRACKING_OnRelease_9 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 253;
            SENNTCBAR . StopBeamTracking ( ) ; 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// Mic level tracking works like position tracking: press starts it, release stops it. The device's
/// tracking flag returns on AUDIO_MIC_LEVEL_TRACKING_FB.
/// </summary>
object AUDIO_MIC_LEVEL_TRACKING_OnPush_10 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 256;
            SENNTCBAR . StartAudioInputMicTracking ( ) ; 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// The release half of mic level tracking. It always calls StopAudioInputMicTracking.
/// </summary>
object AUDIO_MIC_LEVEL_TRACKING_OnRelease_11 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 257;
            SENNTCBAR . StopAudioInputMicTracking ( ) ; 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// IDENTIFY only ever sends 1. No input here sends 0, and IDENTIFY_FB reflects whatever
/// DeviceVisual the object reports.
/// </summary>
object IDENTIFY_OnPush_12 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 259;
            SENNTCBAR . SetIdentify ( (short) ( 1 )) ; 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// Mic enable uses the usual three inputs. ON sends 1, OFF sends 0, and TOGGLE inverts
/// AUDIO_MIC_ENABLE_FB.
/// </summary>
object AUDIO_MIC_ENABLE_ON_OnPush_13 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 261;
            SENNTCBAR . SetAudioInputMicEnable ( (short) ( 1 )) ; 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// Always sends 0 to SetAudioInputMicEnable.
/// </summary>
object AUDIO_MIC_ENABLE_OFF_OnPush_14 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 262;
            SENNTCBAR . SetAudioInputMicEnable ( (short) ( 0 )) ; 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// Decides from AUDIO_MIC_ENABLE_FB. Any nonzero feedback counts as enabled and sends 0, and zero
/// sends 1.
/// </summary>
object AUDIO_MIC_ENABLE_TOGGLE_OnPush_15 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 265;
            if ( Functions.TestForTrue  ( ( AUDIO_MIC_ENABLE_FB  .Value)  ) ) 
                { 
                __context__.SourceCodeLine = 265;
                SENNTCBAR . SetAudioInputMicEnable ( (short) ( 0 )) ; 
                } 
            
            else 
                { 
                __context__.SourceCodeLine = 266;
                SENNTCBAR . SetAudioInputMicEnable ( (short) ( 1 )) ; 
                } 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// Mic mute ON sends 1. When the device confirms, the mute update handler also replaces the level
/// output.
/// </summary>
object AUDIO_MIC_MUTE_ON_OnPush_16 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 269;
            SENNTCBAR . SetAudioInputMicMute ( (short) ( 1 )) ; 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// Mic mute OFF sends 0.
/// </summary>
object AUDIO_MIC_MUTE_OFF_OnPush_17 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 270;
            SENNTCBAR . SetAudioInputMicMute ( (short) ( 0 )) ; 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// Inverts AUDIO_MIC_MUTE_FB. That output is written only by the mute update handler, so the toggle
/// follows the device's reported state.
/// </summary>
object AUDIO_MIC_MUTE_TOGGLE_OnPush_18 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 273;
            if ( Functions.TestForTrue  ( ( AUDIO_MIC_MUTE_FB  .Value)  ) ) 
                { 
                __context__.SourceCodeLine = 273;
                SENNTCBAR . SetAudioInputMicMute ( (short) ( 0 )) ; 
                } 
            
            else 
                { 
                __context__.SourceCodeLine = 274;
                SENNTCBAR . SetAudioInputMicMute ( (short) ( 1 )) ; 
                } 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// Priority zone ACTIVE sends 1. The reported state returns on PRIORITY_ZONE_ACTIVE_FB.
/// </summary>
object PRIORITY_ZONE_ACTIVE_OnPush_19 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 277;
            SENNTCBAR . SetPriorityZone ( (short) ( 1 )) ; 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// Priority zone INACTIVE sends 0.
/// </summary>
object PRIORITY_ZONE_INACTIVE_OnPush_20 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 278;
            SENNTCBAR . SetPriorityZone ( (short) ( 0 )) ; 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// Inverts PRIORITY_ZONE_ACTIVE_FB. Nonzero feedback sends 0, and zero sends 1.
/// </summary>
object PRIORITY_ZONE_TOGGLE_OnPush_21 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 281;
            if ( Functions.TestForTrue  ( ( PRIORITY_ZONE_ACTIVE_FB  .Value)  ) ) 
                { 
                __context__.SourceCodeLine = 281;
                SENNTCBAR . SetPriorityZone ( (short) ( 0 )) ; 
                } 
            
            else 
                { 
                __context__.SourceCodeLine = 282;
                SENNTCBAR . SetPriorityZone ( (short) ( 1 )) ; 
                } 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// One handler serves all three ACTIVE inputs. It finds which one fired and turns that zone on.
/// </summary>
object EXCLUSION_ZONE_ACTIVE_OnPush_22 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            
            ushort I = 0;
            
            
            __context__.SourceCodeLine = 289;
            // GetLastModifiedArrayIndex gives the 1-based position of the array element that
            // triggered this call, from 1 to 3.
            I = (ushort) ( Functions.GetLastModifiedArrayIndex( args ) ) ; 
            __context__.SourceCodeLine = 290;
            // Subtracts one because the object's zones are numbered from 0. Pressing the second
            // ACTIVE input gives I = 2 and calls SetExclusionZone(1, 1).
            SENNTCBAR . SetExclusionZone ( (short) ( (I - 1) ), (short) ( 1 )) ; 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// Shared by the three INACTIVE inputs. It turns the pressed zone off.
/// </summary>
object EXCLUSION_ZONE_INACTIVE_OnPush_23 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            
            ushort I = 0;
            
            
            __context__.SourceCodeLine = 296;
            I = (ushort) ( Functions.GetLastModifiedArrayIndex( args ) ) ; 
            __context__.SourceCodeLine = 297;
            // Same shift as the ACTIVE handler: the third input gives I = 3 and calls
            // SetExclusionZone(2, 0).
            SENNTCBAR . SetExclusionZone ( (short) ( (I - 1) ), (short) ( 0 )) ; 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// Shared by the three TOGGLE inputs. It inverts one zone based on its feedback output.
/// </summary>
object EXCLUSION_ZONE_TOGGLE_OnPush_24 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            
            ushort I = 0;
            
            
            __context__.SourceCodeLine = 303;
            I = (ushort) ( Functions.GetLastModifiedArrayIndex( args ) ) ; 
            __context__.SourceCodeLine = 304;
            if ( Functions.TestForTrue  ( ( EXCLUSION_ZONE_ACTIVE_FB[ I ]  .Value)  ) ) 
                { 
                __context__.SourceCodeLine = 304;
                SENNTCBAR . SetExclusionZone ( (short) ( (I - 1) ), (short) ( 0 )) ; 
                } 
            
            else 
                { 
                __context__.SourceCodeLine = 305;
                SENNTCBAR . SetExclusionZone ( (short) ( (I - 1) ), (short) ( 1 )) ; 
                } 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// Shared by all seven mic EQ inputs. It sends the band that changed together with its new value.
/// </summary>
object AUDIO_INPUT_MIC_EQ_LEVEL_OnChange_25 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            
            ushort I = 0;
            
            
            __context__.SourceCodeLine = 313;
            I = (ushort) ( Functions.GetLastModifiedArrayIndex( args ) ) ; 
            __context__.SourceCodeLine = 314;
            SENNTCBAR . SetAudioInputMicEqLevels ( (short) ( I ), (short) ( AUDIO_INPUT_MIC_EQ_LEVEL[ I ] .ShortValue )) ; 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// Shared by all seven output EQ inputs. It works the same way as the mic EQ handler.
/// </summary>
object AUDIO_OUTPUT_EQ_LEVEL_OnChange_26 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            
            ushort I = 0;
            
            
            __context__.SourceCodeLine = 321;
            I = (ushort) ( Functions.GetLastModifiedArrayIndex( args ) ) ; 
            __context__.SourceCodeLine = 322;
            SENNTCBAR . SetAudioOutputEqLevels ( (short) ( I ), (short) ( AUDIO_OUTPUT_EQ_LEVEL[ I ] .ShortValue )) ; 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// Sends LED_BRIGHTNESS as a signed short each time it changes. No limits are applied here.
/// </summary>
object LED_BRIGHTNESS_OnChange_27 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 325;
            SENNTCBAR . SetLedBrightness ( (short) ( LED_BRIGHTNESS  .ShortValue )) ; 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// Sends the speaker output level each time AUDIO_OUTPUT changes. The reported level returns on
/// AUDIO_OUTPUT_FB.
/// </summary>
object AUDIO_OUTPUT_OnChange_28 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 326;
            SENNTCBAR . SetAudioOutputLevel ( (short) ( AUDIO_OUTPUT  .ShortValue )) ; 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// Noise gate ON always sends 1.
/// </summary>
object AUDIO_INPUT_NOISEGATE_ON_OnPush_29 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 329;
            SENNTCBAR . SetNoiseGate ( (short) ( 1 )) ; 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// Noise gate OFF always sends 0.
/// </summary>
object AUDIO_INPUT_NOISEGATE_OFF_OnPush_30 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 330;
            SENNTCBAR . SetNoiseGate ( (short) ( 0 )) ; 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// Inverts AUDIO_INPUT_NOISEGATE_ENABLED_FB, which the noise-gate update handler keeps current.
/// </summary>
object AUDIO_INPUT_NOISEGATE_TOGGLE_OnPush_31 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 333;
            if ( Functions.TestForTrue  ( ( AUDIO_INPUT_NOISEGATE_ENABLED_FB  .Value)  ) ) 
                { 
                __context__.SourceCodeLine = 333;
                SENNTCBAR . SetNoiseGate ( (short) ( 0 )) ; 
                } 
            
            else 
                { 
                __context__.SourceCodeLine = 334;
                SENNTCBAR . SetNoiseGate ( (short) ( 1 )) ; 
                } 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// Bluetooth ON always sends 1 to SetBluetooth.
/// </summary>
object AUDIO_INPUT_BLUETOOTH_ON_OnPush_32 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 337;
            SENNTCBAR . SetBluetooth ( (short) ( 1 )) ; 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// Bluetooth OFF always sends 0.
/// </summary>
object AUDIO_INPUT_BLUETOOTH_OFF_OnPush_33 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 338;
            SENNTCBAR . SetBluetooth ( (short) ( 0 )) ; 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// Inverts AUDIO_INPUT_BLUETOOTH_ENABLED_FB. That output comes from the Bluetooth interface event,
/// not from the Bluetooth level event.
/// </summary>
object AUDIO_INPUT_BLUETOOTH_TOGGLE_OnPush_34 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 341;
            if ( Functions.TestForTrue  ( ( AUDIO_INPUT_BLUETOOTH_ENABLED_FB  .Value)  ) ) 
                { 
                __context__.SourceCodeLine = 341;
                SENNTCBAR . SetBluetooth ( (short) ( 0 )) ; 
                } 
            
            else 
                { 
                __context__.SourceCodeLine = 342;
                SENNTCBAR . SetBluetooth ( (short) ( 1 )) ; 
                } 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// Auto-framing ON always sends 1.
/// </summary>
object VIDEO_CAMERA_AI_AUTOFRAMING_ON_OnPush_35 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 345;
            SENNTCBAR . SetCameraAiAutoFraming ( (short) ( 1 )) ; 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// Auto-framing OFF always sends 0.
/// </summary>
object VIDEO_CAMERA_AI_AUTOFRAMING_OFF_OnPush_36 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 346;
            SENNTCBAR . SetCameraAiAutoFraming ( (short) ( 0 )) ; 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// Inverts VIDEO_CAMERA_AI_AUTOFRAMING_FB. The same camera AI event that writes this output also
/// writes the person-tiling flag.
/// </summary>
object VIDEO_CAMERA_AI_AUTOFRAMING_TOGGLE_OnPush_37 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 349;
            if ( Functions.TestForTrue  ( ( VIDEO_CAMERA_AI_AUTOFRAMING_FB  .Value)  ) ) 
                { 
                __context__.SourceCodeLine = 349;
                SENNTCBAR . SetCameraAiAutoFraming ( (short) ( 0 )) ; 
                } 
            
            else 
                { 
                __context__.SourceCodeLine = 350;
                SENNTCBAR . SetCameraAiAutoFraming ( (short) ( 1 )) ; 
                } 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// Person tiling ON always sends 1.
/// </summary>
object VIDEO_CAMERA_AI_PERSONTILING_ON_OnPush_38 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 353;
            SENNTCBAR . SetCameraAiPersonTiling ( (short) ( 1 )) ; 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// Person tiling OFF always sends 0.
/// </summary>
object VIDEO_CAMERA_AI_PERSONTILING_OFF_OnPush_39 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 354;
            SENNTCBAR . SetCameraAiPersonTiling ( (short) ( 0 )) ; 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// Inverts VIDEO_CAMERA_AI_PERSONTILING_FB, which is set by the camera AI update handler.
/// </summary>
object VIDEO_CAMERA_AI_PERSONTILING_TOGGLE_OnPush_40 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 357;
            if ( Functions.TestForTrue  ( ( VIDEO_CAMERA_AI_PERSONTILING_FB  .Value)  ) ) 
                { 
                __context__.SourceCodeLine = 357;
                SENNTCBAR . SetCameraAiPersonTiling ( (short) ( 0 )) ; 
                } 
            
            else 
                { 
                __context__.SourceCodeLine = 358;
                SENNTCBAR . SetCameraAiPersonTiling ( (short) ( 1 )) ; 
                } 
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
/// <summary>
/// Steps tilt up by one per press and sends the new value. Presses do nothing once tilt has reached
/// 25.
/// </summary>
object VIDEO_CAMERA_UP_OnPush_41 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 363;
            // The strict check stops the value at 25. At 24 a press gives 25, and at 25 the guard
            // fails and nothing is sent. If the device reports a tilt above 25, UP stays blocked
            // until DOWN brings the value back below 25.
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt( TILTPOSITION < 25 ))  ) ) 
                { 
                __context__.SourceCodeLine = 365;
                TILTPOSITION = (short) ( (TILTPOSITION + 1) ) ; 
                __context__.SourceCodeLine = 366;
                SENNTCBAR . SetTiltPosition ( (short) ( TILTPOSITION )) ; 
                }
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
object VIDEO_CAMERA_DOWN_OnPush_42 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 371;
            // The lower bound mirrors the upper one: tilt stops at -25. At -24 a press gives -25
            // and sends it, and further presses do nothing.
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt( TILTPOSITION > -25 ))  ) ) 
                { 
                __context__.SourceCodeLine = 373;
                TILTPOSITION = (short) ( (TILTPOSITION - 1) ) ; 
                __context__.SourceCodeLine = 374;
                SENNTCBAR . SetTiltPosition ( (short) ( TILTPOSITION )) ; 
                }
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
object VIDEO_CAMERA_LEFT_OnPush_43 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 379;
            // Left lowers pan by one down to -25. At -25 the press is ignored and nothing is sent
            // to the device.
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt( PANPOSITION > -25 ))  ) ) 
                { 
                __context__.SourceCodeLine = 381;
                PANPOSITION = (short) ( (PANPOSITION - 1) ) ; 
                __context__.SourceCodeLine = 382;
                SENNTCBAR . SetPanPosition ( (short) ( PANPOSITION )) ; 
                }
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
object VIDEO_CAMERA_RIGHT_OnPush_44 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 387;
            // Right raises pan by one up to 25. Pan starts at 0, so 25 presses in a row take it to
            // the limit.
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt( PANPOSITION < 25 ))  ) ) 
                { 
                __context__.SourceCodeLine = 389;
                PANPOSITION = (short) ( (PANPOSITION + 1) ) ; 
                __context__.SourceCodeLine = 390;
                SENNTCBAR . SetPanPosition ( (short) ( PANPOSITION )) ; 
                }
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
object VIDEO_CAMERA_ZOOMIN_OnPush_45 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 395;
            // Zoom moves in steps of 10. The check is at most 490, so the largest value sent is
            // 500: 490 becomes 500, and at 500 the press is ignored. Starting from 100, forty
            // presses reach 500.
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt( ZOOMPOSITION <= 490 ))  ) ) 
                { 
                __context__.SourceCodeLine = 397;
                ZOOMPOSITION = (short) ( (ZOOMPOSITION + 10) ) ; 
                __context__.SourceCodeLine = 398;
                SENNTCBAR . SetZoomPosition ( (short) ( ZOOMPOSITION )) ; 
                }
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
object VIDEO_CAMERA_ZOOMOUT_OnPush_46 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs args = (SignalEventArgs)__EventInfo__;
        try {
            SplusExecutionContext __context__ = SplusThreadStartCode(args);
            __context__.SourceCodeLine = 403;
            // Zoom-out requires at least 110 before subtracting 10, so 100 is the smallest value
            // sent. At 110 a press sends 100, and at 100 it does nothing.
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt( ZOOMPOSITION >= 110 ))  ) ) 
                { 
                __context__.SourceCodeLine = 405;
                ZOOMPOSITION = (short) ( (ZOOMPOSITION - 10) ) ; 
                __context__.SourceCodeLine = 406;
                SENNTCBAR . SetZoomPosition ( (short) ( ZOOMPOSITION )) ; 
                }
            
            
            }
            
        catch ( System.Exception ObjectCatchHandlerExceptionObject ) {ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
        finally { ObjectFinallyHandler( args ); }
        return this;
        
        }
     
    /// <summary>
    /// Copies the object's Communicating value onto ISCOMMUNICATING. Like every update handler
    /// here, it reads from the SENNTCBAR field and not from the cast sender object.
    /// </summary>
    public void SENNHEISER_CONNECTION (  object __sender__, EventArgs E ) 
        {
        // The sender cast is made in every update handler but is not used afterwards. If the event
        // ever came from something other than a TCBar, the cast would throw before the try block.
        VeldeTia.TCBar __senderobj__ = (VeldeTia.TCBar)__sender__;
        try
        {
            // Update handlers start their context with the SIMPL# delegate entry point, not from
            // signal args. They have no catch block, so an exception leaves the handler after
            // ObjectFinallyHandler runs.
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            __context__.SourceCodeLine = 425;
            ISCOMMUNICATING  .Value = (ushort) ( SENNTCBAR.Communicating ) ; 
            
            
        }
        finally { ObjectFinallyHandler( ); }
        }
        
    /// <summary>
    /// Copies three site strings, name, location and position, from the object onto their string
    /// outputs in that order.
    /// </summary>
    public void SENNHEISER_SITE_INFO (  object __sender__, EventArgs E ) 
        {
        VeldeTia.TCBar __senderobj__ = (VeldeTia.TCBar)__sender__;
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            __context__.SourceCodeLine = 429;
            DEVICE_NAME  .UpdateValue ( SENNTCBAR . DeviceName  ) ; 
            __context__.SourceCodeLine = 430;
            DEVICE_LOCATION  .UpdateValue ( SENNTCBAR . DeviceLocation  ) ; 
            __context__.SourceCodeLine = 431;
            DEVICE_POSITION  .UpdateValue ( SENNTCBAR . DevicePosition  ) ; 
            
            
        }
        finally { ObjectFinallyHandler( ); }
        }
        
    /// <summary>
    /// Copies DeviceVisual onto IDENTIFY_FB. This is the only place that output is written, so
    /// IDENTIFY's effect shows only through it.
    /// </summary>
    public void SENNHEISER_IDENTIFICATION_INFO (  object __sender__, EventArgs E ) 
        {
        VeldeTia.TCBar __senderobj__ = (VeldeTia.TCBar)__sender__;
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            __context__.SourceCodeLine = 436;
            IDENTIFY_FB  .Value = (ushort) ( SENNTCBAR.DeviceVisual ) ; 
            
            
        }
        finally { ObjectFinallyHandler( ); }
        }
        
    /// <summary>
    /// Writes the warnings text first and the status text second, both from the same state event.
    /// </summary>
    public void SENNHEISER_STATE_INFO (  object __sender__, EventArgs E ) 
        {
        VeldeTia.TCBar __senderobj__ = (VeldeTia.TCBar)__sender__;
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            __context__.SourceCodeLine = 440;
            WARNINGS  .UpdateValue ( SENNTCBAR . DeviceWarning  ) ; 
            __context__.SourceCodeLine = 441;
            STATUS  .UpdateValue ( SENNTCBAR . DeviceState  ) ; 
            
            
        }
        finally { ObjectFinallyHandler( ); }
        }
        
    /// <summary>
    /// Copies product and serial number, the two identity strings, together.
    /// </summary>
    public void SENNHEISER_IDENTITY_INFO (  object __sender__, EventArgs E ) 
        {
        VeldeTia.TCBar __senderobj__ = (VeldeTia.TCBar)__sender__;
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            __context__.SourceCodeLine = 445;
            DEVICE_IDENTITY_PRODUCT  .UpdateValue ( SENNTCBAR . DeviceProduct  ) ; 
            __context__.SourceCodeLine = 446;
            DEVICE_SERIAL_NUMBER  .UpdateValue ( SENNTCBAR . DeviceSerial  ) ; 
            
            
        }
        finally { ObjectFinallyHandler( ); }
        }
        
    /// <summary>
    /// Copies the firmware string onto DEVICE_FIRMWARE.
    /// </summary>
    public void SENNHEISER_FIRMWARE_INFO (  object __sender__, EventArgs E ) 
        {
        VeldeTia.TCBar __senderobj__ = (VeldeTia.TCBar)__sender__;
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            __context__.SourceCodeLine = 450;
            DEVICE_FIRMWARE  .UpdateValue ( SENNTCBAR . DeviceFirmware  ) ; 
            
            
        }
        finally { ObjectFinallyHandler( ); }
        }
        
    /// <summary>
    /// Copies LedBrightness onto LED_BRIGHTNESS_FB as an unsigned 16-bit value.
    /// </summary>
    public void SENNHEISER_LED_INFO (  object __sender__, EventArgs E ) 
        {
        VeldeTia.TCBar __senderobj__ = (VeldeTia.TCBar)__sender__;
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            __context__.SourceCodeLine = 454;
            LED_BRIGHTNESS_FB  .Value = (ushort) ( SENNTCBAR.LedBrightness ) ; 
            
            
        }
        finally { ObjectFinallyHandler( ); }
        }
        
    /// <summary>
    /// Updates SOUND_PROMPT_FB, which is the value SOUND_PROMPT_TOGGLE inverts.
    /// </summary>
    public void SENNHEISER_SOUND_PROMPT_INFO (  object __sender__, EventArgs E ) 
        {
        VeldeTia.TCBar __senderobj__ = (VeldeTia.TCBar)__sender__;
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            __context__.SourceCodeLine = 458;
            SOUND_PROMPT_FB  .Value = (ushort) ( SENNTCBAR.DeviceSoundPrompts ) ; 
            
            
        }
        finally { ObjectFinallyHandler( ); }
        }
        
    /// <summary>
    /// Writes the profile name and then the custom flag from AudioInputEqCustom, so both outputs
    /// change in the same update.
    /// </summary>
    public void SENNHEISER_SOUND_PROFILE_INFO (  object __sender__, EventArgs E ) 
        {
        VeldeTia.TCBar __senderobj__ = (VeldeTia.TCBar)__sender__;
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            __context__.SourceCodeLine = 462;
            AUDIO_SOUND_PROFILE_FB  .UpdateValue ( SENNTCBAR . AudioSoundProfile  ) ; 
            __context__.SourceCodeLine = 463;
            AUDIO_SOUND_PROFILE_CUSTOM  .Value = (ushort) ( SENNTCBAR.AudioInputEqCustom ) ; 
            
            
        }
        finally { ObjectFinallyHandler( ); }
        }
        
    /// <summary>
    /// Copies SpeakerOutputLevel onto AUDIO_OUTPUT_FB.
    /// </summary>
    public void SENNHEISER_AUDIO_OUTPUT_INFO (  object __sender__, EventArgs E ) 
        {
        VeldeTia.TCBar __senderobj__ = (VeldeTia.TCBar)__sender__;
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            __context__.SourceCodeLine = 467;
            AUDIO_OUTPUT_FB  .Value = (ushort) ( SENNTCBAR.SpeakerOutputLevel ) ; 
            
            
        }
        finally { ObjectFinallyHandler( ); }
        }
        
    /// <summary>
    /// Copies seven output EQ values. Object index 0 goes to output 1, and so on up to index 6
    /// going to output 7, because the S+ arrays are 1-based and the object's array is 0-based.
    /// </summary>
    public void SENNHEISER_AUDIO_OUTPUT_EQ_INFO (  object __sender__, EventArgs E ) 
        {
        VeldeTia.TCBar __senderobj__ = (VeldeTia.TCBar)__sender__;
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            __context__.SourceCodeLine = 471;
            AUDIO_OUTPUT_EQ_LEVEL_FB[ 1 ]  .Value = (ushort) ( SENNTCBAR.AudioOutputEqLevels[ 0 ] ) ; 
            __context__.SourceCodeLine = 472;
            AUDIO_OUTPUT_EQ_LEVEL_FB[ 2 ]  .Value = (ushort) ( SENNTCBAR.AudioOutputEqLevels[ 1 ] ) ; 
            __context__.SourceCodeLine = 473;
            AUDIO_OUTPUT_EQ_LEVEL_FB[ 3 ]  .Value = (ushort) ( SENNTCBAR.AudioOutputEqLevels[ 2 ] ) ; 
            __context__.SourceCodeLine = 474;
            AUDIO_OUTPUT_EQ_LEVEL_FB[ 4 ]  .Value = (ushort) ( SENNTCBAR.AudioOutputEqLevels[ 3 ] ) ; 
            __context__.SourceCodeLine = 475;
            AUDIO_OUTPUT_EQ_LEVEL_FB[ 5 ]  .Value = (ushort) ( SENNTCBAR.AudioOutputEqLevels[ 4 ] ) ; 
            __context__.SourceCodeLine = 476;
            AUDIO_OUTPUT_EQ_LEVEL_FB[ 6 ]  .Value = (ushort) ( SENNTCBAR.AudioOutputEqLevels[ 5 ] ) ; 
            __context__.SourceCodeLine = 477;
            AUDIO_OUTPUT_EQ_LEVEL_FB[ 7 ]  .Value = (ushort) ( SENNTCBAR.AudioOutputEqLevels[ 6 ] ) ; 
            
            
        }
        finally { ObjectFinallyHandler( ); }
        }
        
    /// <summary>
    /// Writes the mic level and the tracking flag. This write happens whether or not the mic is
    /// muted, so a level update arriving during mute replaces the fixed value that the mute handler
    /// set.
    /// </summary>
    public void SENNHEISER_AUDIO_INPUT_MIC_LEVEL_INFO (  object __sender__, EventArgs E ) 
        {
        VeldeTia.TCBar __senderobj__ = (VeldeTia.TCBar)__sender__;
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            __context__.SourceCodeLine = 481;
            // The level is cast to ushort. A negative decibel reading is stored in its 16-bit
            // two's-complement form, which S+ can read back as a signed value.
            AUDIO_MIC_LEVELDB  .Value = (ushort) ( SENNTCBAR.AudioInputMicLeveldB ) ; 
            __context__.SourceCodeLine = 482;
            AUDIO_MIC_LEVEL_TRACKING_FB  .Value = (ushort) ( SENNTCBAR.AudioInputMicTracking ) ; 
            
            
        }
        finally { ObjectFinallyHandler( ); }
        }
        
    /// <summary>
    /// Copies AudioInputMicEnable onto AUDIO_MIC_ENABLE_FB, which the enable toggle reads.
    /// </summary>
    public void SENNHEISER_AUDIO_INPUT_MIC_ENABLE_INFO (  object __sender__, EventArgs E ) 
        {
        VeldeTia.TCBar __senderobj__ = (VeldeTia.TCBar)__sender__;
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            __context__.SourceCodeLine = 486;
            AUDIO_MIC_ENABLE_FB  .Value = (ushort) ( SENNTCBAR.AudioInputMicEnable ) ; 
            
            
        }
        finally { ObjectFinallyHandler( ); }
        }
        
    /// <summary>
    /// Updates the mute feedback, then sets the level output to match. While muted it shows -60,
    /// and when unmuted it shows the object's current level.
    /// </summary>
    public void SENNHEISER_AUDIO_INPUT_MIC_MUTE_INFO (  object __sender__, EventArgs E ) 
        {
        VeldeTia.TCBar __senderobj__ = (VeldeTia.TCBar)__sender__;
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            __context__.SourceCodeLine = 490;
            AUDIO_MIC_MUTE_FB  .Value = (ushort) ( SENNTCBAR.AudioInputMicMute ) ; 
            __context__.SourceCodeLine = 492;
            // Reads back the output it has just written, so the choice follows the newly reported
            // mute state.
            if ( Functions.TestForTrue  ( ( AUDIO_MIC_MUTE_FB  .Value)  ) ) 
                { 
                __context__.SourceCodeLine = 492;
                // The fixed -60 is written only on a mute update. It stays until the next mute or
                // mic-level update overwrites it.
                AUDIO_MIC_LEVELDB  .Value = Functions.ToInteger( -60 ) ; 
                } 
            
            else 
                { 
                __context__.SourceCodeLine = 493;
                // When unmuted, the level output returns to the object's stored level right away,
                // without waiting for the next level event.
                AUDIO_MIC_LEVELDB  .Value = (ushort) ( SENNTCBAR.AudioInputMicLeveldB ) ; 
                } 
            
            
        }
        finally { ObjectFinallyHandler( ); }
        }
        
    /// <summary>
    /// Copies AudioInputMicNoiseGate onto the noise-gate feedback that the noise-gate toggle reads.
    /// </summary>
    public void SENNHEISER_AUDIO_INPUT_MIC_NOISEGATE_INFO (  object __sender__, EventArgs E ) 
        {
        VeldeTia.TCBar __senderobj__ = (VeldeTia.TCBar)__sender__;
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            __context__.SourceCodeLine = 497;
            AUDIO_INPUT_NOISEGATE_ENABLED_FB  .Value = (ushort) ( SENNTCBAR.AudioInputMicNoiseGate ) ; 
            
            
        }
        finally { ObjectFinallyHandler( ); }
        }
        
    /// <summary>
    /// Copies seven mic EQ values with the same 0-to-1 index shift as the output EQ handler:
    /// AudioInputEqLevels[0] goes to output 1.
    /// </summary>
    public void SENNHEISER_AUDIO_INPUT_MIC_EQ_INFO (  object __sender__, EventArgs E ) 
        {
        VeldeTia.TCBar __senderobj__ = (VeldeTia.TCBar)__sender__;
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            __context__.SourceCodeLine = 501;
            AUDIO_INPUT_MIC_EQ_LEVEL_FB[ 1 ]  .Value = (ushort) ( SENNTCBAR.AudioInputEqLevels[ 0 ] ) ; 
            __context__.SourceCodeLine = 502;
            AUDIO_INPUT_MIC_EQ_LEVEL_FB[ 2 ]  .Value = (ushort) ( SENNTCBAR.AudioInputEqLevels[ 1 ] ) ; 
            __context__.SourceCodeLine = 503;
            AUDIO_INPUT_MIC_EQ_LEVEL_FB[ 3 ]  .Value = (ushort) ( SENNTCBAR.AudioInputEqLevels[ 2 ] ) ; 
            __context__.SourceCodeLine = 504;
            AUDIO_INPUT_MIC_EQ_LEVEL_FB[ 4 ]  .Value = (ushort) ( SENNTCBAR.AudioInputEqLevels[ 3 ] ) ; 
            __context__.SourceCodeLine = 505;
            AUDIO_INPUT_MIC_EQ_LEVEL_FB[ 5 ]  .Value = (ushort) ( SENNTCBAR.AudioInputEqLevels[ 4 ] ) ; 
            __context__.SourceCodeLine = 506;
            AUDIO_INPUT_MIC_EQ_LEVEL_FB[ 6 ]  .Value = (ushort) ( SENNTCBAR.AudioInputEqLevels[ 5 ] ) ; 
            __context__.SourceCodeLine = 507;
            AUDIO_INPUT_MIC_EQ_LEVEL_FB[ 7 ]  .Value = (ushort) ( SENNTCBAR.AudioInputEqLevels[ 6 ] ) ; 
            
            
        }
        finally { ObjectFinallyHandler( ); }
        }
        
    /// <summary>
    /// Writes the beam position and the position-tracking flag from a single beam event.
    /// </summary>
    public void SENNHEISER_AUDIO_INPUT_MIC_BEAM_INFO (  object __sender__, EventArgs E ) 
        {
        VeldeTia.TCBar __senderobj__ = (VeldeTia.TCBar)__sender__;
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            __context__.SourceCodeLine = 512;
            BEAM_POSITION  .Value = (ushort) ( SENNTCBAR.AudioInputMicBeamPosition ) ; 
            __context__.SourceCodeLine = 513;
            POSITION_TRACKING_FB  .Value = (ushort) ( SENNTCBAR.AudioInputMicPositionTracking ) ; 
            
            
        }
        finally { ObjectFinallyHandler( ); }
        }
        
    /// <summary>
    /// Copies the object's three zone flags, indices 0 to 2, onto feedback outputs 1 to 3. The
    /// exclusion-zone toggle handler reads these outputs.
    /// </summary>
    public void SENNHEISER_AUDIO_INPUT_MIC_EXCLUSION_ZONES_INFO (  object __sender__, EventArgs E ) 
        {
        VeldeTia.TCBar __senderobj__ = (VeldeTia.TCBar)__sender__;
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            __context__.SourceCodeLine = 517;
            EXCLUSION_ZONE_ACTIVE_FB[ 1 ]  .Value = (ushort) ( SENNTCBAR.AudioInputMicExclusionZone[ 0 ] ) ; 
            __context__.SourceCodeLine = 518;
            EXCLUSION_ZONE_ACTIVE_FB[ 2 ]  .Value = (ushort) ( SENNTCBAR.AudioInputMicExclusionZone[ 1 ] ) ; 
            __context__.SourceCodeLine = 519;
            EXCLUSION_ZONE_ACTIVE_FB[ 3 ]  .Value = (ushort) ( SENNTCBAR.AudioInputMicExclusionZone[ 2 ] ) ; 
            
            
        }
        finally { ObjectFinallyHandler( ); }
        }
        
    /// <summary>
    /// Copies AudioInputMicPriorityZone onto PRIORITY_ZONE_ACTIVE_FB, the value the priority toggle
    /// inverts.
    /// </summary>
    public void SENNHEISER_AUDIO_INPUT_MIC_PRIORITY_ZONE_INFO (  object __sender__, EventArgs E ) 
        {
        VeldeTia.TCBar __senderobj__ = (VeldeTia.TCBar)__sender__;
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            __context__.SourceCodeLine = 523;
            PRIORITY_ZONE_ACTIVE_FB  .Value = (ushort) ( SENNTCBAR.AudioInputMicPriorityZone ) ; 
            
            
        }
        finally { ObjectFinallyHandler( ); }
        }
        
    /// <summary>
    /// Copies the USB input level onto its analog output. Negative values wrap to 16-bit form
    /// through the ushort cast.
    /// </summary>
    public void SENNHEISER_AUDIO_INPUT_USB_LEVEL_INFO (  object __sender__, EventArgs E ) 
        {
        VeldeTia.TCBar __senderobj__ = (VeldeTia.TCBar)__sender__;
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            __context__.SourceCodeLine = 527;
            AUDIO_INPUT_USB_LEVEL  .Value = (ushort) ( SENNTCBAR.AudioInputUsbLeveldB ) ; 
            
            
        }
        finally { ObjectFinallyHandler( ); }
        }
        
    /// <summary>
    /// Copies the Bluetooth input level onto its analog output. This is separate from the Bluetooth
    /// on/off feedback.
    /// </summary>
    public void SENNHEISER_AUDIO_INPUT_BLUETOOTH_LEVEL_INFO (  object __sender__, EventArgs E ) 
        {
        VeldeTia.TCBar __senderobj__ = (VeldeTia.TCBar)__sender__;
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            __context__.SourceCodeLine = 531;
            AUDIO_INPUT_BLUETOOTH_LEVEL  .Value = (ushort) ( SENNTCBAR.AudioInputBluetoothLeveldB ) ; 
            
            
        }
        finally { ObjectFinallyHandler( ); }
        }
        
    /// <summary>
    /// Copies AudioInputBluetoothEnable onto AUDIO_INPUT_BLUETOOTH_ENABLED_FB, which the Bluetooth
    /// toggle reads.
    /// </summary>
    public void SENNHEISER_AUDIO_INPUT_BLUETOOTH_STATUS_INFO (  object __sender__, EventArgs E ) 
        {
        VeldeTia.TCBar __senderobj__ = (VeldeTia.TCBar)__sender__;
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            __context__.SourceCodeLine = 535;
            AUDIO_INPUT_BLUETOOTH_ENABLED_FB  .Value = (ushort) ( SENNTCBAR.AudioInputBluetoothEnable ) ; 
            
            
        }
        finally { ObjectFinallyHandler( ); }
        }
        
    /// <summary>
    /// Copies VideoInputCameraStatus onto VIDEO_CAMERA_ENABLED_FB. No input in this module sends a
    /// camera on or off command.
    /// </summary>
    public void SENNHEISER_VIDEO_CAMERA_STATUS_INFO (  object __sender__, EventArgs E ) 
        {
        VeldeTia.TCBar __senderobj__ = (VeldeTia.TCBar)__sender__;
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            __context__.SourceCodeLine = 539;
            VIDEO_CAMERA_ENABLED_FB  .Value = (ushort) ( SENNTCBAR.VideoInputCameraStatus ) ; 
            
            
        }
        finally { ObjectFinallyHandler( ); }
        }
        
    /// <summary>
    /// Writes both camera AI flags from one event: auto-framing first, then person tiling.
    /// </summary>
    public void SENNHEISER_VIDEO_CAMERA_AI_INFO (  object __sender__, EventArgs E ) 
        {
        VeldeTia.TCBar __senderobj__ = (VeldeTia.TCBar)__sender__;
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            __context__.SourceCodeLine = 544;
            VIDEO_CAMERA_AI_AUTOFRAMING_FB  .Value = (ushort) ( SENNTCBAR.VideoInputCameraAiAutoFraming ) ; 
            __context__.SourceCodeLine = 545;
            VIDEO_CAMERA_AI_PERSONTILING_FB  .Value = (ushort) ( SENNTCBAR.VideoInputCameraAiPersonTiling ) ; 
            
            
        }
        finally { ObjectFinallyHandler( ); }
        }
        
    /// <summary>
    /// Replaces the local pan, tilt and zoom with the camera's reported positions and writes no
    /// output. For example, a report of zoom 250 means the next zoom-in sends 260.
    /// </summary>
    public void SENNHEISER_VIDEO_CAMERA_CONTROL_INFO (  object __sender__, EventArgs E ) 
        {
        VeldeTia.TCBar __senderobj__ = (VeldeTia.TCBar)__sender__;
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            __context__.SourceCodeLine = 550;
            // These fields are also written by the button handlers on the signal threads. Nothing
            // here orders those writes against this update, so the last write wins.
            PANPOSITION = (short) ( SENNTCBAR.VideoInputCameraPanPosition ) ; 
            __context__.SourceCodeLine = 551;
            TILTPOSITION = (short) ( SENNTCBAR.VideoInputCameraTiltPosition ) ; 
            __context__.SourceCodeLine = 552;
            ZOOMPOSITION = (short) ( SENNTCBAR.VideoInputCameraZoomPosition ) ; 
            
            
        }
        finally { ObjectFinallyHandler( ); }
        }
        
    /// <summary>
    /// Copies PassthroughFeedback onto PASS_THRU_OUT. This is the output side paired with the
    /// PASS_THRU_IN subscription commands.
    /// </summary>
    public void SENNHEISER_PASSTHROUGH_INFO (  object __sender__, EventArgs E ) 
        {
        VeldeTia.TCBar __senderobj__ = (VeldeTia.TCBar)__sender__;
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            __context__.SourceCodeLine = 557;
            PASS_THRU_OUT  .UpdateValue ( SENNTCBAR . PassthroughFeedback  ) ; 
            
            
        }
        finally { ObjectFinallyHandler( ); }
        }
        

/// <summary>
/// The module's main entry. It blocks until signal initialization has finished and then runs INIT
/// once. An exception from INIT goes to ObjectCatchHandler, so it does not leave FunctionMain.
/// </summary>
public override object FunctionMain (  object __obj__ ) 
    { 
    try
    {
        SplusExecutionContext __context__ = SplusFunctionMainStartCode();
        __context__.SourceCodeLine = 571;
        // Waiting first means parameters and signals are ready before INIT reads IP_HOSTNAME and
        // PASSWORD.
        WaitForInitializationComplete();
        __context__.SourceCodeLine = 572;
        INIT (  __context__  ) ; 
        
        
    }
            
    catch ( System.Exception ObjectCatchHandlerExceptionObject ) { ObjectCatchHandler( ObjectCatchHandlerExceptionObject ) ; }
    finally { ObjectFinallyHandler( ); }
    return __obj__;
    }

    /// <summary>
    /// Signal fields, all assigned in LogosSplusInitialize. The *_FB outputs also act as the stored
    /// state that the toggle handlers read.
    /// </summary>
    DigitalInput DEBUG;
    DigitalInput START;
    DigitalInput STOP;
    DigitalInput IDENTIFY;
    DigitalInput POSITION_TRACKING;
    DigitalInput PRIORITY_ZONE_ACTIVE;
    DigitalInput PRIORITY_ZONE_INACTIVE;
    DigitalInput PRIORITY_ZONE_TOGGLE;
    DigitalInput AUDIO_MIC_ENABLE_ON;
    DigitalInput AUDIO_MIC_ENABLE_OFF;
    DigitalInput AUDIO_MIC_ENABLE_TOGGLE;
    DigitalInput AUDIO_MIC_LEVEL_TRACKING;
    DigitalInput AUDIO_MIC_MUTE_ON;
    DigitalInput AUDIO_MIC_MUTE_OFF;
    DigitalInput AUDIO_MIC_MUTE_TOGGLE;
    DigitalInput AUDIO_INPUT_NOISEGATE_ON;
    DigitalInput AUDIO_INPUT_NOISEGATE_OFF;
    DigitalInput AUDIO_INPUT_NOISEGATE_TOGGLE;
    DigitalInput AUDIO_INPUT_BLUETOOTH_ON;
    DigitalInput AUDIO_INPUT_BLUETOOTH_OFF;
    DigitalInput AUDIO_INPUT_BLUETOOTH_TOGGLE;
    DigitalInput SOUND_PROMPT_ON;
    DigitalInput SOUND_PROMPT_OFF;
    DigitalInput SOUND_PROMPT_TOGGLE;
    DigitalInput VIDEO_CAMERA_AI_AUTOFRAMING_ON;
    DigitalInput VIDEO_CAMERA_AI_AUTOFRAMING_OFF;
    DigitalInput VIDEO_CAMERA_AI_AUTOFRAMING_TOGGLE;
    DigitalInput VIDEO_CAMERA_AI_PERSONTILING_ON;
    DigitalInput VIDEO_CAMERA_AI_PERSONTILING_OFF;
    DigitalInput VIDEO_CAMERA_AI_PERSONTILING_TOGGLE;
    DigitalInput VIDEO_CAMERA_UP;
    DigitalInput VIDEO_CAMERA_DOWN;
    DigitalInput VIDEO_CAMERA_LEFT;
    DigitalInput VIDEO_CAMERA_RIGHT;
    DigitalInput VIDEO_CAMERA_ZOOMIN;
    DigitalInput VIDEO_CAMERA_ZOOMOUT;
    /// <summary>
    /// Three-element 1-based arrays. Element n controls exclusion zone n - 1 on the device.
    /// </summary>
    InOutArray<DigitalInput> EXCLUSION_ZONE_ACTIVE;
    InOutArray<DigitalInput> EXCLUSION_ZONE_INACTIVE;
    InOutArray<DigitalInput> EXCLUSION_ZONE_TOGGLE;
    AnalogInput LED_BRIGHTNESS;
    AnalogInput AUDIO_OUTPUT;
    /// <summary>
    /// Seven-element 1-based arrays of EQ band inputs. The band number is passed to the device
    /// unshifted.
    /// </summary>
    InOutArray<AnalogInput> AUDIO_INPUT_MIC_EQ_LEVEL;
    InOutArray<AnalogInput> AUDIO_OUTPUT_EQ_LEVEL;
    DigitalOutput DEBUG_FB;
    DigitalOutput ISCOMMUNICATING;
    DigitalOutput IDENTIFY_FB;
    DigitalOutput VIDEO_CAMERA_ENABLED_FB;
    DigitalOutput POSITION_TRACKING_FB;
    DigitalOutput PRIORITY_ZONE_ACTIVE_FB;
    DigitalOutput AUDIO_SOUND_PROFILE_CUSTOM;
    DigitalOutput AUDIO_MIC_ENABLE_FB;
    DigitalOutput AUDIO_MIC_LEVEL_TRACKING_FB;
    DigitalOutput AUDIO_MIC_MUTE_FB;
    DigitalOutput AUDIO_INPUT_NOISEGATE_ENABLED_FB;
    DigitalOutput AUDIO_INPUT_BLUETOOTH_ENABLED_FB;
    DigitalOutput SOUND_PROMPT_FB;
    DigitalOutput VIDEO_CAMERA_AI_AUTOFRAMING_FB;
    DigitalOutput VIDEO_CAMERA_AI_PERSONTILING_FB;
    /// <summary>
    /// Three zone feedback outputs, 1-based and filled from the object's 0-based zone array.
    /// </summary>
    InOutArray<DigitalOutput> EXCLUSION_ZONE_ACTIVE_FB;
    /// <summary>
    /// Analog outputs. Decibel levels written here pass through a ushort cast, so negative readings
    /// are held in 16-bit form.
    /// </summary>
    AnalogOutput AUDIO_MIC_LEVELDB;
    AnalogOutput BEAM_POSITION;
    AnalogOutput LED_BRIGHTNESS_FB;
    AnalogOutput AUDIO_OUTPUT_FB;
    AnalogOutput AUDIO_INPUT_USB_LEVEL;
    AnalogOutput AUDIO_INPUT_BLUETOOTH_LEVEL;
    InOutArray<AnalogOutput> AUDIO_INPUT_MIC_EQ_LEVEL_FB;
    InOutArray<AnalogOutput> AUDIO_OUTPUT_EQ_LEVEL_FB;
    /// <summary>
    /// String inputs: a profile name of up to 24 characters and pass-through text of up to 64
    /// characters.
    /// </summary>
    StringInput AUDIO_SOUND_PROFILE;
    StringInput PASS_THRU_IN;
    StringOutput DEVICE_NAME;
    StringOutput DEVICE_LOCATION;
    StringOutput DEVICE_POSITION;
    StringOutput DEVICE_IDENTITY_PRODUCT;
    StringOutput DEVICE_SERIAL_NUMBER;
    StringOutput DEVICE_FIRMWARE;
    StringOutput AUDIO_SOUND_PROFILE_FB;
    StringOutput WARNINGS;
    StringOutput STATUS;
    StringOutput PASS_THRU_OUT;
    /// <summary>
    /// String parameters, read once in INIT as the Initialize arguments.
    /// </summary>
    StringParameter IP_HOSTNAME;
    StringParameter PASSWORD;
    /// <summary>
    /// Delegate for the DEBUG wait. It is built in LogosSplusInitialize so that CreateWait has a
    /// callback to use.
    /// </summary>
    WaitFunction __SPLS_TMPVAR__WAITLABEL_0___Callback;
    SplusNVRAM _SplusNVRAM;
    
    
    /// <summary>
    /// Passes the instance name, reference ID and encoding straight to the SplusObject base. No
    /// signals exist yet at this point.
    /// </summary>
    public UserModuleClass_SENNTCBAR_1_01_00 ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
    
    
    /// <summary>
    /// Creates the TCBar object. This must have happened before FunctionMain calls INIT, because
    /// INIT attaches handlers to this instance.
    /// </summary>
    public override void LogosSimplSharpInitialize()
    {
        SENNTCBAR  = new VeldeTia.TCBar();
        
        
    }
    
    /// <summary>
    /// Builds every signal with its slot number, adds it to the matching base-class list, sets up
    /// the wait callback, attaches each input handler, and sets up NVRAM. An input's handler can
    /// run only after its Add call here.
    /// </summary>
    public override void LogosSplusInitialize()
    {
        // Socket info for slot 1, used only to supply the ResolveHostName setting on
        // InitialParametersClass.
        SocketInfo __socketinfo__ = new SocketInfo( 1, this );
        InitialParametersClass.ResolveHostName = __socketinfo__.ResolveHostName;
        _SplusNVRAM = new SplusNVRAM( this );
        
        // Each signal is built with its slot constant and added to the list under the same key.
        // Adding two signals under one key would break the numbering that the constants describe.
        DEBUG = new Crestron.Logos.SplusObjects.DigitalInput( DEBUG__DigitalInput__, this );
        m_DigitalInputList.Add( DEBUG__DigitalInput__, DEBUG );
        
        START = new Crestron.Logos.SplusObjects.DigitalInput( START__DigitalInput__, this );
        m_DigitalInputList.Add( START__DigitalInput__, START );
        
        STOP = new Crestron.Logos.SplusObjects.DigitalInput( STOP__DigitalInput__, this );
        m_DigitalInputList.Add( STOP__DigitalInput__, STOP );
        
        IDENTIFY = new Crestron.Logos.SplusObjects.DigitalInput( IDENTIFY__DigitalInput__, this );
        m_DigitalInputList.Add( IDENTIFY__DigitalInput__, IDENTIFY );
        
        POSITION_TRACKING = new Crestron.Logos.SplusObjects.DigitalInput( POSITION_TRACKING__DigitalInput__, this );
        m_DigitalInputList.Add( POSITION_TRACKING__DigitalInput__, POSITION_TRACKING );
        
        PRIORITY_ZONE_ACTIVE = new Crestron.Logos.SplusObjects.DigitalInput( PRIORITY_ZONE_ACTIVE__DigitalInput__, this );
        m_DigitalInputList.Add( PRIORITY_ZONE_ACTIVE__DigitalInput__, PRIORITY_ZONE_ACTIVE );
        
        PRIORITY_ZONE_INACTIVE = new Crestron.Logos.SplusObjects.DigitalInput( PRIORITY_ZONE_INACTIVE__DigitalInput__, this );
        m_DigitalInputList.Add( PRIORITY_ZONE_INACTIVE__DigitalInput__, PRIORITY_ZONE_INACTIVE );
        
        PRIORITY_ZONE_TOGGLE = new Crestron.Logos.SplusObjects.DigitalInput( PRIORITY_ZONE_TOGGLE__DigitalInput__, this );
        m_DigitalInputList.Add( PRIORITY_ZONE_TOGGLE__DigitalInput__, PRIORITY_ZONE_TOGGLE );
        
        AUDIO_MIC_ENABLE_ON = new Crestron.Logos.SplusObjects.DigitalInput( AUDIO_MIC_ENABLE_ON__DigitalInput__, this );
        m_DigitalInputList.Add( AUDIO_MIC_ENABLE_ON__DigitalInput__, AUDIO_MIC_ENABLE_ON );
        
        AUDIO_MIC_ENABLE_OFF = new Crestron.Logos.SplusObjects.DigitalInput( AUDIO_MIC_ENABLE_OFF__DigitalInput__, this );
        m_DigitalInputList.Add( AUDIO_MIC_ENABLE_OFF__DigitalInput__, AUDIO_MIC_ENABLE_OFF );
        
        AUDIO_MIC_ENABLE_TOGGLE = new Crestron.Logos.SplusObjects.DigitalInput( AUDIO_MIC_ENABLE_TOGGLE__DigitalInput__, this );
        m_DigitalInputList.Add( AUDIO_MIC_ENABLE_TOGGLE__DigitalInput__, AUDIO_MIC_ENABLE_TOGGLE );
        
        AUDIO_MIC_LEVEL_TRACKING = new Crestron.Logos.SplusObjects.DigitalInput( AUDIO_MIC_LEVEL_TRACKING__DigitalInput__, this );
        m_DigitalInputList.Add( AUDIO_MIC_LEVEL_TRACKING__DigitalInput__, AUDIO_MIC_LEVEL_TRACKING );
        
        AUDIO_MIC_MUTE_ON = new Crestron.Logos.SplusObjects.DigitalInput( AUDIO_MIC_MUTE_ON__DigitalInput__, this );
        m_DigitalInputList.Add( AUDIO_MIC_MUTE_ON__DigitalInput__, AUDIO_MIC_MUTE_ON );
        
        AUDIO_MIC_MUTE_OFF = new Crestron.Logos.SplusObjects.DigitalInput( AUDIO_MIC_MUTE_OFF__DigitalInput__, this );
        m_DigitalInputList.Add( AUDIO_MIC_MUTE_OFF__DigitalInput__, AUDIO_MIC_MUTE_OFF );
        
        AUDIO_MIC_MUTE_TOGGLE = new Crestron.Logos.SplusObjects.DigitalInput( AUDIO_MIC_MUTE_TOGGLE__DigitalInput__, this );
        m_DigitalInputList.Add( AUDIO_MIC_MUTE_TOGGLE__DigitalInput__, AUDIO_MIC_MUTE_TOGGLE );
        
        AUDIO_INPUT_NOISEGATE_ON = new Crestron.Logos.SplusObjects.DigitalInput( AUDIO_INPUT_NOISEGATE_ON__DigitalInput__, this );
        m_DigitalInputList.Add( AUDIO_INPUT_NOISEGATE_ON__DigitalInput__, AUDIO_INPUT_NOISEGATE_ON );
        
        AUDIO_INPUT_NOISEGATE_OFF = new Crestron.Logos.SplusObjects.DigitalInput( AUDIO_INPUT_NOISEGATE_OFF__DigitalInput__, this );
        m_DigitalInputList.Add( AUDIO_INPUT_NOISEGATE_OFF__DigitalInput__, AUDIO_INPUT_NOISEGATE_OFF );
        
        AUDIO_INPUT_NOISEGATE_TOGGLE = new Crestron.Logos.SplusObjects.DigitalInput( AUDIO_INPUT_NOISEGATE_TOGGLE__DigitalInput__, this );
        m_DigitalInputList.Add( AUDIO_INPUT_NOISEGATE_TOGGLE__DigitalInput__, AUDIO_INPUT_NOISEGATE_TOGGLE );
        
        AUDIO_INPUT_BLUETOOTH_ON = new Crestron.Logos.SplusObjects.DigitalInput( AUDIO_INPUT_BLUETOOTH_ON__DigitalInput__, this );
        m_DigitalInputList.Add( AUDIO_INPUT_BLUETOOTH_ON__DigitalInput__, AUDIO_INPUT_BLUETOOTH_ON );
        
        AUDIO_INPUT_BLUETOOTH_OFF = new Crestron.Logos.SplusObjects.DigitalInput( AUDIO_INPUT_BLUETOOTH_OFF__DigitalInput__, this );
        m_DigitalInputList.Add( AUDIO_INPUT_BLUETOOTH_OFF__DigitalInput__, AUDIO_INPUT_BLUETOOTH_OFF );
        
        AUDIO_INPUT_BLUETOOTH_TOGGLE = new Crestron.Logos.SplusObjects.DigitalInput( AUDIO_INPUT_BLUETOOTH_TOGGLE__DigitalInput__, this );
        m_DigitalInputList.Add( AUDIO_INPUT_BLUETOOTH_TOGGLE__DigitalInput__, AUDIO_INPUT_BLUETOOTH_TOGGLE );
        
        SOUND_PROMPT_ON = new Crestron.Logos.SplusObjects.DigitalInput( SOUND_PROMPT_ON__DigitalInput__, this );
        m_DigitalInputList.Add( SOUND_PROMPT_ON__DigitalInput__, SOUND_PROMPT_ON );
        
        SOUND_PROMPT_OFF = new Crestron.Logos.SplusObjects.DigitalInput( SOUND_PROMPT_OFF__DigitalInput__, this );
        m_DigitalInputList.Add( SOUND_PROMPT_OFF__DigitalInput__, SOUND_PROMPT_OFF );
        
        SOUND_PROMPT_TOGGLE = new Crestron.Logos.SplusObjects.DigitalInput( SOUND_PROMPT_TOGGLE__DigitalInput__, this );
        m_DigitalInputList.Add( SOUND_PROMPT_TOGGLE__DigitalInput__, SOUND_PROMPT_TOGGLE );
        
        VIDEO_CAMERA_AI_AUTOFRAMING_ON = new Crestron.Logos.SplusObjects.DigitalInput( VIDEO_CAMERA_AI_AUTOFRAMING_ON__DigitalInput__, this );
        m_DigitalInputList.Add( VIDEO_CAMERA_AI_AUTOFRAMING_ON__DigitalInput__, VIDEO_CAMERA_AI_AUTOFRAMING_ON );
        
        VIDEO_CAMERA_AI_AUTOFRAMING_OFF = new Crestron.Logos.SplusObjects.DigitalInput( VIDEO_CAMERA_AI_AUTOFRAMING_OFF__DigitalInput__, this );
        m_DigitalInputList.Add( VIDEO_CAMERA_AI_AUTOFRAMING_OFF__DigitalInput__, VIDEO_CAMERA_AI_AUTOFRAMING_OFF );
        
        VIDEO_CAMERA_AI_AUTOFRAMING_TOGGLE = new Crestron.Logos.SplusObjects.DigitalInput( VIDEO_CAMERA_AI_AUTOFRAMING_TOGGLE__DigitalInput__, this );
        m_DigitalInputList.Add( VIDEO_CAMERA_AI_AUTOFRAMING_TOGGLE__DigitalInput__, VIDEO_CAMERA_AI_AUTOFRAMING_TOGGLE );
        
        VIDEO_CAMERA_AI_PERSONTILING_ON = new Crestron.Logos.SplusObjects.DigitalInput( VIDEO_CAMERA_AI_PERSONTILING_ON__DigitalInput__, this );
        m_DigitalInputList.Add( VIDEO_CAMERA_AI_PERSONTILING_ON__DigitalInput__, VIDEO_CAMERA_AI_PERSONTILING_ON );
        
        VIDEO_CAMERA_AI_PERSONTILING_OFF = new Crestron.Logos.SplusObjects.DigitalInput( VIDEO_CAMERA_AI_PERSONTILING_OFF__DigitalInput__, this );
        m_DigitalInputList.Add( VIDEO_CAMERA_AI_PERSONTILING_OFF__DigitalInput__, VIDEO_CAMERA_AI_PERSONTILING_OFF );
        
        VIDEO_CAMERA_AI_PERSONTILING_TOGGLE = new Crestron.Logos.SplusObjects.DigitalInput( VIDEO_CAMERA_AI_PERSONTILING_TOGGLE__DigitalInput__, this );
        m_DigitalInputList.Add( VIDEO_CAMERA_AI_PERSONTILING_TOGGLE__DigitalInput__, VIDEO_CAMERA_AI_PERSONTILING_TOGGLE );
        
        VIDEO_CAMERA_UP = new Crestron.Logos.SplusObjects.DigitalInput( VIDEO_CAMERA_UP__DigitalInput__, this );
        m_DigitalInputList.Add( VIDEO_CAMERA_UP__DigitalInput__, VIDEO_CAMERA_UP );
        
        VIDEO_CAMERA_DOWN = new Crestron.Logos.SplusObjects.DigitalInput( VIDEO_CAMERA_DOWN__DigitalInput__, this );
        m_DigitalInputList.Add( VIDEO_CAMERA_DOWN__DigitalInput__, VIDEO_CAMERA_DOWN );
        
        VIDEO_CAMERA_LEFT = new Crestron.Logos.SplusObjects.DigitalInput( VIDEO_CAMERA_LEFT__DigitalInput__, this );
        m_DigitalInputList.Add( VIDEO_CAMERA_LEFT__DigitalInput__, VIDEO_CAMERA_LEFT );
        
        VIDEO_CAMERA_RIGHT = new Crestron.Logos.SplusObjects.DigitalInput( VIDEO_CAMERA_RIGHT__DigitalInput__, this );
        m_DigitalInputList.Add( VIDEO_CAMERA_RIGHT__DigitalInput__, VIDEO_CAMERA_RIGHT );
        
        VIDEO_CAMERA_ZOOMIN = new Crestron.Logos.SplusObjects.DigitalInput( VIDEO_CAMERA_ZOOMIN__DigitalInput__, this );
        m_DigitalInputList.Add( VIDEO_CAMERA_ZOOMIN__DigitalInput__, VIDEO_CAMERA_ZOOMIN );
        
        VIDEO_CAMERA_ZOOMOUT = new Crestron.Logos.SplusObjects.DigitalInput( VIDEO_CAMERA_ZOOMOUT__DigitalInput__, this );
        m_DigitalInputList.Add( VIDEO_CAMERA_ZOOMOUT__DigitalInput__, VIDEO_CAMERA_ZOOMOUT );
        
        // Array elements are stored at 1 to 3, with i + 1. Slot numbers are base + i, so the slots
        // are 36, 37 and 38. The base index is passed as the second constructor argument.
        EXCLUSION_ZONE_ACTIVE = new InOutArray<DigitalInput>( 3, this );
        for( uint i = 0; i < 3; i++ )
        {
            EXCLUSION_ZONE_ACTIVE[i+1] = new Crestron.Logos.SplusObjects.DigitalInput( EXCLUSION_ZONE_ACTIVE__DigitalInput__ + i, EXCLUSION_ZONE_ACTIVE__DigitalInput__, this );
            m_DigitalInputList.Add( EXCLUSION_ZONE_ACTIVE__DigitalInput__ + i, EXCLUSION_ZONE_ACTIVE[i+1] );
        }
        
        // The inactive zones take slots 39 to 41, numbered the same way.
        EXCLUSION_ZONE_INACTIVE = new InOutArray<DigitalInput>( 3, this );
        for( uint i = 0; i < 3; i++ )
        {
            EXCLUSION_ZONE_INACTIVE[i+1] = new Crestron.Logos.SplusObjects.DigitalInput( EXCLUSION_ZONE_INACTIVE__DigitalInput__ + i, EXCLUSION_ZONE_INACTIVE__DigitalInput__, this );
            m_DigitalInputList.Add( EXCLUSION_ZONE_INACTIVE__DigitalInput__ + i, EXCLUSION_ZONE_INACTIVE[i+1] );
        }
        
        // The toggle zones take slots 42 to 44.
        EXCLUSION_ZONE_TOGGLE = new InOutArray<DigitalInput>( 3, this );
        for( uint i = 0; i < 3; i++ )
        {
            EXCLUSION_ZONE_TOGGLE[i+1] = new Crestron.Logos.SplusObjects.DigitalInput( EXCLUSION_ZONE_TOGGLE__DigitalInput__ + i, EXCLUSION_ZONE_TOGGLE__DigitalInput__, this );
            m_DigitalInputList.Add( EXCLUSION_ZONE_TOGGLE__DigitalInput__ + i, EXCLUSION_ZONE_TOGGLE[i+1] );
        }
        
        // Digital outputs are registered like the inputs, each under its own slot constant in
        // m_DigitalOutputList.
        DEBUG_FB = new Crestron.Logos.SplusObjects.DigitalOutput( DEBUG_FB__DigitalOutput__, this );
        m_DigitalOutputList.Add( DEBUG_FB__DigitalOutput__, DEBUG_FB );
        
        ISCOMMUNICATING = new Crestron.Logos.SplusObjects.DigitalOutput( ISCOMMUNICATING__DigitalOutput__, this );
        m_DigitalOutputList.Add( ISCOMMUNICATING__DigitalOutput__, ISCOMMUNICATING );
        
        IDENTIFY_FB = new Crestron.Logos.SplusObjects.DigitalOutput( IDENTIFY_FB__DigitalOutput__, this );
        m_DigitalOutputList.Add( IDENTIFY_FB__DigitalOutput__, IDENTIFY_FB );
        
        VIDEO_CAMERA_ENABLED_FB = new Crestron.Logos.SplusObjects.DigitalOutput( VIDEO_CAMERA_ENABLED_FB__DigitalOutput__, this );
        m_DigitalOutputList.Add( VIDEO_CAMERA_ENABLED_FB__DigitalOutput__, VIDEO_CAMERA_ENABLED_FB );
        
        POSITION_TRACKING_FB = new Crestron.Logos.SplusObjects.DigitalOutput( POSITION_TRACKING_FB__DigitalOutput__, this );
        m_DigitalOutputList.Add( POSITION_TRACKING_FB__DigitalOutput__, POSITION_TRACKING_FB );
        
        PRIORITY_ZONE_ACTIVE_FB = new Crestron.Logos.SplusObjects.DigitalOutput( PRIORITY_ZONE_ACTIVE_FB__DigitalOutput__, this );
        m_DigitalOutputList.Add( PRIORITY_ZONE_ACTIVE_FB__DigitalOutput__, PRIORITY_ZONE_ACTIVE_FB );
        
        AUDIO_SOUND_PROFILE_CUSTOM = new Crestron.Logos.SplusObjects.DigitalOutput( AUDIO_SOUND_PROFILE_CUSTOM__DigitalOutput__, this );
        m_DigitalOutputList.Add( AUDIO_SOUND_PROFILE_CUSTOM__DigitalOutput__, AUDIO_SOUND_PROFILE_CUSTOM );
        
        AUDIO_MIC_ENABLE_FB = new Crestron.Logos.SplusObjects.DigitalOutput( AUDIO_MIC_ENABLE_FB__DigitalOutput__, this );
        m_DigitalOutputList.Add( AUDIO_MIC_ENABLE_FB__DigitalOutput__, AUDIO_MIC_ENABLE_FB );
        
        AUDIO_MIC_LEVEL_TRACKING_FB = new Crestron.Logos.SplusObjects.DigitalOutput( AUDIO_MIC_LEVEL_TRACKING_FB__DigitalOutput__, this );
        m_DigitalOutputList.Add( AUDIO_MIC_LEVEL_TRACKING_FB__DigitalOutput__, AUDIO_MIC_LEVEL_TRACKING_FB );
        
        AUDIO_MIC_MUTE_FB = new Crestron.Logos.SplusObjects.DigitalOutput( AUDIO_MIC_MUTE_FB__DigitalOutput__, this );
        m_DigitalOutputList.Add( AUDIO_MIC_MUTE_FB__DigitalOutput__, AUDIO_MIC_MUTE_FB );
        
        AUDIO_INPUT_NOISEGATE_ENABLED_FB = new Crestron.Logos.SplusObjects.DigitalOutput( AUDIO_INPUT_NOISEGATE_ENABLED_FB__DigitalOutput__, this );
        m_DigitalOutputList.Add( AUDIO_INPUT_NOISEGATE_ENABLED_FB__DigitalOutput__, AUDIO_INPUT_NOISEGATE_ENABLED_FB );
        
        AUDIO_INPUT_BLUETOOTH_ENABLED_FB = new Crestron.Logos.SplusObjects.DigitalOutput( AUDIO_INPUT_BLUETOOTH_ENABLED_FB__DigitalOutput__, this );
        m_DigitalOutputList.Add( AUDIO_INPUT_BLUETOOTH_ENABLED_FB__DigitalOutput__, AUDIO_INPUT_BLUETOOTH_ENABLED_FB );
        
        SOUND_PROMPT_FB = new Crestron.Logos.SplusObjects.DigitalOutput( SOUND_PROMPT_FB__DigitalOutput__, this );
        m_DigitalOutputList.Add( SOUND_PROMPT_FB__DigitalOutput__, SOUND_PROMPT_FB );
        
        VIDEO_CAMERA_AI_AUTOFRAMING_FB = new Crestron.Logos.SplusObjects.DigitalOutput( VIDEO_CAMERA_AI_AUTOFRAMING_FB__DigitalOutput__, this );
        m_DigitalOutputList.Add( VIDEO_CAMERA_AI_AUTOFRAMING_FB__DigitalOutput__, VIDEO_CAMERA_AI_AUTOFRAMING_FB );
        
        VIDEO_CAMERA_AI_PERSONTILING_FB = new Crestron.Logos.SplusObjects.DigitalOutput( VIDEO_CAMERA_AI_PERSONTILING_FB__DigitalOutput__, this );
        m_DigitalOutputList.Add( VIDEO_CAMERA_AI_PERSONTILING_FB__DigitalOutput__, VIDEO_CAMERA_AI_PERSONTILING_FB );
        
        // Zone feedback outputs at array positions 1 to 3 take slots 15 to 17. The output
        // constructor takes no base-index argument.
        EXCLUSION_ZONE_ACTIVE_FB = new InOutArray<DigitalOutput>( 3, this );
        for( uint i = 0; i < 3; i++ )
        {
            EXCLUSION_ZONE_ACTIVE_FB[i+1] = new Crestron.Logos.SplusObjects.DigitalOutput( EXCLUSION_ZONE_ACTIVE_FB__DigitalOutput__ + i, this );
            m_DigitalOutputList.Add( EXCLUSION_ZONE_ACTIVE_FB__DigitalOutput__ + i, EXCLUSION_ZONE_ACTIVE_FB[i+1] );
        }
        
        // LED brightness and speaker level are plain analog inputs in slots 0 and 1.
        LED_BRIGHTNESS = new Crestron.Logos.SplusObjects.AnalogInput( LED_BRIGHTNESS__AnalogSerialInput__, this );
        m_AnalogInputList.Add( LED_BRIGHTNESS__AnalogSerialInput__, LED_BRIGHTNESS );
        
        AUDIO_OUTPUT = new Crestron.Logos.SplusObjects.AnalogInput( AUDIO_OUTPUT__AnalogSerialInput__, this );
        m_AnalogInputList.Add( AUDIO_OUTPUT__AnalogSerialInput__, AUDIO_OUTPUT );
        
        
        // Mic EQ band inputs at positions 1 to 7 take slots 4 to 10.
        AUDIO_INPUT_MIC_EQ_LEVEL = new InOutArray<AnalogInput>( 7, this );
        for( uint i = 0; i < 7; i++ )
        {
            AUDIO_INPUT_MIC_EQ_LEVEL[i+1] = new Crestron.Logos.SplusObjects.AnalogInput( AUDIO_INPUT_MIC_EQ_LEVEL__AnalogSerialInput__ + i, AUDIO_INPUT_MIC_EQ_LEVEL__AnalogSerialInput__, this );
            m_AnalogInputList.Add( AUDIO_INPUT_MIC_EQ_LEVEL__AnalogSerialInput__ + i, AUDIO_INPUT_MIC_EQ_LEVEL[i+1] );
        }
        
        // Output EQ band inputs at positions 1 to 7 take slots 11 to 17.
        AUDIO_OUTPUT_EQ_LEVEL = new InOutArray<AnalogInput>( 7, this );
        for( uint i = 0; i < 7; i++ )
        {
            AUDIO_OUTPUT_EQ_LEVEL[i+1] = new Crestron.Logos.SplusObjects.AnalogInput( AUDIO_OUTPUT_EQ_LEVEL__AnalogSerialInput__ + i, AUDIO_OUTPUT_EQ_LEVEL__AnalogSerialInput__, this );
            m_AnalogInputList.Add( AUDIO_OUTPUT_EQ_LEVEL__AnalogSerialInput__ + i, AUDIO_OUTPUT_EQ_LEVEL[i+1] );
        }
        
        // Analog outputs for levels, beam position and brightness take slots 0 to 5.
        AUDIO_MIC_LEVELDB = new Crestron.Logos.SplusObjects.AnalogOutput( AUDIO_MIC_LEVELDB__AnalogSerialOutput__, this );
        m_AnalogOutputList.Add( AUDIO_MIC_LEVELDB__AnalogSerialOutput__, AUDIO_MIC_LEVELDB );
        
        BEAM_POSITION = new Crestron.Logos.SplusObjects.AnalogOutput( BEAM_POSITION__AnalogSerialOutput__, this );
        m_AnalogOutputList.Add( BEAM_POSITION__AnalogSerialOutput__, BEAM_POSITION );
        
        LED_BRIGHTNESS_FB = new Crestron.Logos.SplusObjects.AnalogOutput( LED_BRIGHTNESS_FB__AnalogSerialOutput__, this );
        m_AnalogOutputList.Add( LED_BRIGHTNESS_FB__AnalogSerialOutput__, LED_BRIGHTNESS_FB );
        
        AUDIO_OUTPUT_FB = new Crestron.Logos.SplusObjects.AnalogOutput( AUDIO_OUTPUT_FB__AnalogSerialOutput__, this );
        m_AnalogOutputList.Add( AUDIO_OUTPUT_FB__AnalogSerialOutput__, AUDIO_OUTPUT_FB );
        
        AUDIO_INPUT_USB_LEVEL = new Crestron.Logos.SplusObjects.AnalogOutput( AUDIO_INPUT_USB_LEVEL__AnalogSerialOutput__, this );
        m_AnalogOutputList.Add( AUDIO_INPUT_USB_LEVEL__AnalogSerialOutput__, AUDIO_INPUT_USB_LEVEL );
        
        AUDIO_INPUT_BLUETOOTH_LEVEL = new Crestron.Logos.SplusObjects.AnalogOutput( AUDIO_INPUT_BLUETOOTH_LEVEL__AnalogSerialOutput__, this );
        m_AnalogOutputList.Add( AUDIO_INPUT_BLUETOOTH_LEVEL__AnalogSerialOutput__, AUDIO_INPUT_BLUETOOTH_LEVEL );
        
        // Mic EQ feedback at positions 1 to 7 takes slots 16 to 22.
        AUDIO_INPUT_MIC_EQ_LEVEL_FB = new InOutArray<AnalogOutput>( 7, this );
        for( uint i = 0; i < 7; i++ )
        {
            AUDIO_INPUT_MIC_EQ_LEVEL_FB[i+1] = new Crestron.Logos.SplusObjects.AnalogOutput( AUDIO_INPUT_MIC_EQ_LEVEL_FB__AnalogSerialOutput__ + i, this );
            m_AnalogOutputList.Add( AUDIO_INPUT_MIC_EQ_LEVEL_FB__AnalogSerialOutput__ + i, AUDIO_INPUT_MIC_EQ_LEVEL_FB[i+1] );
        }
        
        // Output EQ feedback at positions 1 to 7 takes slots 23 to 29.
        AUDIO_OUTPUT_EQ_LEVEL_FB = new InOutArray<AnalogOutput>( 7, this );
        for( uint i = 0; i < 7; i++ )
        {
            AUDIO_OUTPUT_EQ_LEVEL_FB[i+1] = new Crestron.Logos.SplusObjects.AnalogOutput( AUDIO_OUTPUT_EQ_LEVEL_FB__AnalogSerialOutput__ + i, this );
            m_AnalogOutputList.Add( AUDIO_OUTPUT_EQ_LEVEL_FB__AnalogSerialOutput__ + i, AUDIO_OUTPUT_EQ_LEVEL_FB[i+1] );
        }
        
        // The profile name input accepts up to 24 characters in analog/serial input slot 2.
        AUDIO_SOUND_PROFILE = new Crestron.Logos.SplusObjects.StringInput( AUDIO_SOUND_PROFILE__AnalogSerialInput__, 24, this );
        m_StringInputList.Add( AUDIO_SOUND_PROFILE__AnalogSerialInput__, AUDIO_SOUND_PROFILE );
        
        // The pass-through input accepts up to 64 characters in slot 3. It is the text that the
        // ADD/REMOVE parser reads.
        PASS_THRU_IN = new Crestron.Logos.SplusObjects.StringInput( PASS_THRU_IN__AnalogSerialInput__, 64, this );
        m_StringInputList.Add( PASS_THRU_IN__AnalogSerialInput__, PASS_THRU_IN );
        
        // The ten string outputs take slots 6 to 15, after the analog outputs.
        DEVICE_NAME = new Crestron.Logos.SplusObjects.StringOutput( DEVICE_NAME__AnalogSerialOutput__, this );
        m_StringOutputList.Add( DEVICE_NAME__AnalogSerialOutput__, DEVICE_NAME );
        
        DEVICE_LOCATION = new Crestron.Logos.SplusObjects.StringOutput( DEVICE_LOCATION__AnalogSerialOutput__, this );
        m_StringOutputList.Add( DEVICE_LOCATION__AnalogSerialOutput__, DEVICE_LOCATION );
        
        DEVICE_POSITION = new Crestron.Logos.SplusObjects.StringOutput( DEVICE_POSITION__AnalogSerialOutput__, this );
        m_StringOutputList.Add( DEVICE_POSITION__AnalogSerialOutput__, DEVICE_POSITION );
        
        DEVICE_IDENTITY_PRODUCT = new Crestron.Logos.SplusObjects.StringOutput( DEVICE_IDENTITY_PRODUCT__AnalogSerialOutput__, this );
        m_StringOutputList.Add( DEVICE_IDENTITY_PRODUCT__AnalogSerialOutput__, DEVICE_IDENTITY_PRODUCT );
        
        DEVICE_SERIAL_NUMBER = new Crestron.Logos.SplusObjects.StringOutput( DEVICE_SERIAL_NUMBER__AnalogSerialOutput__, this );
        m_StringOutputList.Add( DEVICE_SERIAL_NUMBER__AnalogSerialOutput__, DEVICE_SERIAL_NUMBER );
        
        DEVICE_FIRMWARE = new Crestron.Logos.SplusObjects.StringOutput( DEVICE_FIRMWARE__AnalogSerialOutput__, this );
        m_StringOutputList.Add( DEVICE_FIRMWARE__AnalogSerialOutput__, DEVICE_FIRMWARE );
        
        AUDIO_SOUND_PROFILE_FB = new Crestron.Logos.SplusObjects.StringOutput( AUDIO_SOUND_PROFILE_FB__AnalogSerialOutput__, this );
        m_StringOutputList.Add( AUDIO_SOUND_PROFILE_FB__AnalogSerialOutput__, AUDIO_SOUND_PROFILE_FB );
        
        WARNINGS = new Crestron.Logos.SplusObjects.StringOutput( WARNINGS__AnalogSerialOutput__, this );
        m_StringOutputList.Add( WARNINGS__AnalogSerialOutput__, WARNINGS );
        
        STATUS = new Crestron.Logos.SplusObjects.StringOutput( STATUS__AnalogSerialOutput__, this );
        m_StringOutputList.Add( STATUS__AnalogSerialOutput__, STATUS );
        
        PASS_THRU_OUT = new Crestron.Logos.SplusObjects.StringOutput( PASS_THRU_OUT__AnalogSerialOutput__, this );
        m_StringOutputList.Add( PASS_THRU_OUT__AnalogSerialOutput__, PASS_THRU_OUT );
        
        
        // The host and password parameters are registered under keys 10 and 11 in m_ParameterList.
        IP_HOSTNAME = new Crestron.Logos.SplusObjects.StringParameter( IP_HOSTNAME__Parameter__, this );
        m_ParameterList.Add( IP_HOSTNAME__Parameter__, IP_HOSTNAME );
        
        PASSWORD = new Crestron.Logos.SplusObjects.StringParameter( PASSWORD__Parameter__, this );
        m_ParameterList.Add( PASSWORD__Parameter__, PASSWORD );
        
        // The wait delegate is created before any handler is attached, so a DEBUG press always has
        // a callback ready.
        __SPLS_TMPVAR__WAITLABEL_0___Callback = new WaitFunction( __SPLS_TMPVAR__WAITLABEL_0___CallbackFn );
        
        
        
        // Handler attachments. Each input gets its method wrapped in an InputChangeHandlerWrapper
        // with the flag set to false. Digital inputs use OnDigitalPush, except the two tracking
        // inputs, which also use OnDigitalRelease. Analog inputs use OnAnalogChange and string
        // inputs use OnSerialChange.
        DEBUG.OnDigitalPush.Add( new InputChangeHandlerWrapper( DEBUG_OnPush_0, false ) );
        START.OnDigitalPush.Add( new InputChangeHandlerWrapper( START_OnPush_1, false ) );
        STOP.OnDigitalPush.Add( new InputChangeHandlerWrapper( STOP_OnPush_2, false ) );
        PASS_THRU_IN.OnSerialChange.Add( new InputChangeHandlerWrapper( PASS_THRU_IN_OnChange_3, false ) );
        SOUND_PROMPT_ON.OnDigitalPush.Add( new InputChangeHandlerWrapper( SOUND_PROMPT_ON_OnPush_4, false ) );
        SOUND_PROMPT_OFF.OnDigitalPush.Add( new InputChangeHandlerWrapper( SOUND_PROMPT_OFF_OnPush_5, false ) );
        SOUND_PROMPT_TOGGLE.OnDigitalPush.Add( new InputChangeHandlerWrapper( SOUND_PROMPT_TOGGLE_OnPush_6, false ) );
        AUDIO_SOUND_PROFILE.OnSerialChange.Add( new InputChangeHandlerWrapper( AUDIO_SOUND_PROFILE_OnChange_7, false ) );
        // Position tracking is the first of the two inputs with both a push and a release handler,
        // which gives its hold-to-track behavior.
        POSITION_TRACKING.OnDigitalPush.Add( new InputChangeHandlerWrapper( POSITION_TRACKING_OnPush_8, false ) );
        POSITION_TRACKING.OnDigitalRelease.Add( new InputChangeHandlerWrapper( POSITION_TRACKING_OnRelease_9, false ) );
        AUDIO_MIC_LEVEL_TRACKING.OnDigitalPush.Add( new InputChangeHandlerWrapper( AUDIO_MIC_LEVEL_TRACKING_OnPush_10, false ) );
        AUDIO_MIC_LEVEL_TRACKING.OnDigitalRelease.Add( new InputChangeHandlerWrapper( AUDIO_MIC_LEVEL_TRACKING_OnRelease_11, false ) );
        IDENTIFY.OnDigitalPush.Add( new InputChangeHandlerWrapper( IDENTIFY_OnPush_12, false ) );
        AUDIO_MIC_ENABLE_ON.OnDigitalPush.Add( new InputChangeHandlerWrapper( AUDIO_MIC_ENABLE_ON_OnPush_13, false ) );
        AUDIO_MIC_ENABLE_OFF.OnDigitalPush.Add( new InputChangeHandlerWrapper( AUDIO_MIC_ENABLE_OFF_OnPush_14, false ) );
        AUDIO_MIC_ENABLE_TOGGLE.OnDigitalPush.Add( new InputChangeHandlerWrapper( AUDIO_MIC_ENABLE_TOGGLE_OnPush_15, false ) );
        AUDIO_MIC_MUTE_ON.OnDigitalPush.Add( new InputChangeHandlerWrapper( AUDIO_MIC_MUTE_ON_OnPush_16, false ) );
        AUDIO_MIC_MUTE_OFF.OnDigitalPush.Add( new InputChangeHandlerWrapper( AUDIO_MIC_MUTE_OFF_OnPush_17, false ) );
        AUDIO_MIC_MUTE_TOGGLE.OnDigitalPush.Add( new InputChangeHandlerWrapper( AUDIO_MIC_MUTE_TOGGLE_OnPush_18, false ) );
        PRIORITY_ZONE_ACTIVE.OnDigitalPush.Add( new InputChangeHandlerWrapper( PRIORITY_ZONE_ACTIVE_OnPush_19, false ) );
        PRIORITY_ZONE_INACTIVE.OnDigitalPush.Add( new InputChangeHandlerWrapper( PRIORITY_ZONE_INACTIVE_OnPush_20, false ) );
        PRIORITY_ZONE_TOGGLE.OnDigitalPush.Add( new InputChangeHandlerWrapper( PRIORITY_ZONE_TOGGLE_OnPush_21, false ) );
        // All three elements of each zone array share one handler. The handler tells them apart
        // with GetLastModifiedArrayIndex.
        for( uint i = 0; i < 3; i++ )
            EXCLUSION_ZONE_ACTIVE[i+1].OnDigitalPush.Add( new InputChangeHandlerWrapper( EXCLUSION_ZONE_ACTIVE_OnPush_22, false ) );
            
        for( uint i = 0; i < 3; i++ )
            EXCLUSION_ZONE_INACTIVE[i+1].OnDigitalPush.Add( new InputChangeHandlerWrapper( EXCLUSION_ZONE_INACTIVE_OnPush_23, false ) );
            
        for( uint i = 0; i < 3; i++ )
            EXCLUSION_ZONE_TOGGLE[i+1].OnDigitalPush.Add( new InputChangeHandlerWrapper( EXCLUSION_ZONE_TOGGLE_OnPush_24, false ) );
            
        // All seven band inputs of each EQ array share one handler, which sends the index of the
        // band that changed.
        for( uint i = 0; i < 7; i++ )
            AUDIO_INPUT_MIC_EQ_LEVEL[i+1].OnAnalogChange.Add( new InputChangeHandlerWrapper( AUDIO_INPUT_MIC_EQ_LEVEL_OnChange_25, false ) );
            
        for( uint i = 0; i < 7; i++ )
            AUDIO_OUTPUT_EQ_LEVEL[i+1].OnAnalogChange.Add( new InputChangeHandlerWrapper( AUDIO_OUTPUT_EQ_LEVEL_OnChange_26, false ) );
            
        LED_BRIGHTNESS.OnAnalogChange.Add( new InputChangeHandlerWrapper( LED_BRIGHTNESS_OnChange_27, false ) );
        AUDIO_OUTPUT.OnAnalogChange.Add( new InputChangeHandlerWrapper( AUDIO_OUTPUT_OnChange_28, false ) );
        AUDIO_INPUT_NOISEGATE_ON.OnDigitalPush.Add( new InputChangeHandlerWrapper( AUDIO_INPUT_NOISEGATE_ON_OnPush_29, false ) );
        AUDIO_INPUT_NOISEGATE_OFF.OnDigitalPush.Add( new InputChangeHandlerWrapper( AUDIO_INPUT_NOISEGATE_OFF_OnPush_30, false ) );
        AUDIO_INPUT_NOISEGATE_TOGGLE.OnDigitalPush.Add( new InputChangeHandlerWrapper( AUDIO_INPUT_NOISEGATE_TOGGLE_OnPush_31, false ) );
        AUDIO_INPUT_BLUETOOTH_ON.OnDigitalPush.Add( new InputChangeHandlerWrapper( AUDIO_INPUT_BLUETOOTH_ON_OnPush_32, false ) );
        AUDIO_INPUT_BLUETOOTH_OFF.OnDigitalPush.Add( new InputChangeHandlerWrapper( AUDIO_INPUT_BLUETOOTH_OFF_OnPush_33, false ) );
        AUDIO_INPUT_BLUETOOTH_TOGGLE.OnDigitalPush.Add( new InputChangeHandlerWrapper( AUDIO_INPUT_BLUETOOTH_TOGGLE_OnPush_34, false ) );
        VIDEO_CAMERA_AI_AUTOFRAMING_ON.OnDigitalPush.Add( new InputChangeHandlerWrapper( VIDEO_CAMERA_AI_AUTOFRAMING_ON_OnPush_35, false ) );
        VIDEO_CAMERA_AI_AUTOFRAMING_OFF.OnDigitalPush.Add( new InputChangeHandlerWrapper( VIDEO_CAMERA_AI_AUTOFRAMING_OFF_OnPush_36, false ) );
        VIDEO_CAMERA_AI_AUTOFRAMING_TOGGLE.OnDigitalPush.Add( new InputChangeHandlerWrapper( VIDEO_CAMERA_AI_AUTOFRAMING_TOGGLE_OnPush_37, false ) );
        VIDEO_CAMERA_AI_PERSONTILING_ON.OnDigitalPush.Add( new InputChangeHandlerWrapper( VIDEO_CAMERA_AI_PERSONTILING_ON_OnPush_38, false ) );
        VIDEO_CAMERA_AI_PERSONTILING_OFF.OnDigitalPush.Add( new InputChangeHandlerWrapper( VIDEO_CAMERA_AI_PERSONTILING_OFF_OnPush_39, false ) );
        VIDEO_CAMERA_AI_PERSONTILING_TOGGLE.OnDigitalPush.Add( new InputChangeHandlerWrapper( VIDEO_CAMERA_AI_PERSONTILING_TOGGLE_OnPush_40, false ) );
        VIDEO_CAMERA_UP.OnDigitalPush.Add( new InputChangeHandlerWrapper( VIDEO_CAMERA_UP_OnPush_41, false ) );
        VIDEO_CAMERA_DOWN.OnDigitalPush.Add( new InputChangeHandlerWrapper( VIDEO_CAMERA_DOWN_OnPush_42, false ) );
        VIDEO_CAMERA_LEFT.OnDigitalPush.Add( new InputChangeHandlerWrapper( VIDEO_CAMERA_LEFT_OnPush_43, false ) );
        VIDEO_CAMERA_RIGHT.OnDigitalPush.Add( new InputChangeHandlerWrapper( VIDEO_CAMERA_RIGHT_OnPush_44, false ) );
        VIDEO_CAMERA_ZOOMIN.OnDigitalPush.Add( new InputChangeHandlerWrapper( VIDEO_CAMERA_ZOOMIN_OnPush_45, false ) );
        VIDEO_CAMERA_ZOOMOUT.OnDigitalPush.Add( new InputChangeHandlerWrapper( VIDEO_CAMERA_ZOOMOUT_OnPush_46, false ) );
        
        // Fills NVRAM's attribute list and then hands the structure to the base class. The
        // structure has no fields, so nothing is kept between restarts.
        _SplusNVRAM.PopulateCustomAttributeList( true );
        
        NVRAM = _SplusNVRAM;
    }
    
    /// <summary>
    /// Wraps CEvent so that Reset, Set and Wait return 1 or 0 instead of bool, which lets S+-style
    /// integer tests read the results.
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
    /// Wraps CMutex so that WaitForMutex returns 1 or 0 instead of bool.
    /// </summary>
    public class __CMutex__ : CMutex
    {
        public __CMutex__() : base() {}
        public void Close() { base.Close(); }
        public void ReleaseMutex() { base.ReleaseMutex(); }
        public int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
     }
    /// <summary>
    /// Returns 1 when obj is null and 0 otherwise, giving an integer form of the null test.
    /// </summary>
    public int IsNull( object obj ){ return (obj == null) ? 1 : 0; }
    
    
    /// <summary>
    /// The module's NVRAM structure. It declares no fields, so the NVRAM given to the base class
    /// holds no values.
    /// </summary>
    [SplusStructAttribute(-1, true, false)]
    public class SplusNVRAM : SplusStructureBase
    {
    
        public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
        
        
    };
    
    
}
}
