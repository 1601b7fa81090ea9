/*
 * Bridges a control-system logic program to a networked device driver object held in SENNTCC.
 * Pushes and value changes on the module's digital, analog and serial inputs become calls on
 * SENNTCC, such as mute, LED colour, EQ levels, exclusion zones and subscription control. Update
 * events raised by SENNTCC are handled here by copying its current properties onto the matching
 * feedback outputs. FunctionMain waits for framework initialization and then runs INIT, which
 * attaches every update handler before calling Initialize with the host and password parameters.
 * The toggle inputs depend on this feedback path, because they choose the new state by reading the
 * feedback outputs rather than asking the device.
 */
using System;
using Crestron.SimplSharp;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;

namespace UserModule_SENNTCCM
{
    /// <summary>
    /// Holds every signal, parameter and event handler of the module in one instance. Input
    /// handlers run on framework signal threads and return this. Update handlers run on whatever
    /// thread SENNTCC raises its events from, and write outputs directly.
    /// </summary>
    public class UserModuleClass_SENNTCCM : SplusObject
    {
        /// <summary>
        /// Declared static, so one lock is shared by every instance of this module class in the
        /// program, not one per instance. Only INIT takes it, around each event subscription, so
        /// two instances initializing at the same time attach their handlers one at a time.
        /// </summary>
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        /// <summary>
        /// Digital input indices. Each scalar input takes one slot. Each array constant below marks
        /// only the first slot of a block that LogosSplusInitialize fills by adding 0 through 4 to
        /// the base.
        /// </summary>
        private const uint START__DigitalInput__ = 0;
        private const uint STOP__DigitalInput__ = 1;
        private const uint IDENTIFY__DigitalInput__ = 2;
        private const uint POSITION_TRACKING__DigitalInput__ = 3;
        private const uint PRIORITY_ZONE_ACTIVE__DigitalInput__ = 4;
        private const uint PRIORITY_ZONE_INACTIVE__DigitalInput__ = 5;
        private const uint PRIORITY_ZONE_TOGGLE__DigitalInput__ = 6;
        private const uint CUSTOM_COLOR_ACTIVE__DigitalInput__ = 7;
        private const uint CUSTOM_COLOR_INACTIVE__DigitalInput__ = 8;
        private const uint CUSTOM_COLOR_TOGGLE__DigitalInput__ = 9;
        private const uint AUDIO_LEVEL_TRACKING__DigitalInput__ = 10;
        private const uint AUDIO_MUTE_ON__DigitalInput__ = 11;
        private const uint AUDIO_MUTE_OFF__DigitalInput__ = 12;
        private const uint AUDIO_MUTE_TOGGLE__DigitalInput__ = 13;
        private const uint VOICELIFT_ACTIVE__DigitalInput__ = 14;
        private const uint VOICELIFT_INACTIVE__DigitalInput__ = 15;
        private const uint VOICELIFT_TOGGLE__DigitalInput__ = 16;
        /// <summary>
        /// EXCLUSION_ZONE_ACTIVE occupies indices 17 to 21. The next base, 22, leaves exactly five
        /// slots, so changing an array size means moving the bases that follow it.
        /// </summary>
        private const uint EXCLUSION_ZONE_ACTIVE__DigitalInput__ = 17;
        /// <summary>
        /// EXCLUSION_ZONE_INACTIVE occupies 22 to 26, and EXCLUSION_ZONE_TOGGLE starts at 27 and
        /// occupies 27 to 31.
        /// </summary>
        private const uint EXCLUSION_ZONE_INACTIVE__DigitalInput__ = 22;
        private const uint EXCLUSION_ZONE_TOGGLE__DigitalInput__ = 27;
        /// <summary>
        /// Analog inputs and serial inputs share one numbering space. Analog inputs take 0 to 3,
        /// the serial PASS_THRU_IN takes 4, and the EQ analog array takes 5 onward, so no two
        /// inputs use the same index.
        /// </summary>
        private const uint LED_BRIGHTNESS__AnalogSerialInput__ = 0;
        private const uint LED_CUSTOM_COLOR__AnalogSerialInput__ = 1;
        private const uint LED_MIC_ON_COLOR__AnalogSerialInput__ = 2;
        private const uint LED_MIC_MUTE_COLOR__AnalogSerialInput__ = 3;
        private const uint PASS_THRU_IN__AnalogSerialInput__ = 4;
        /// <summary>
        /// Base of the seven-element EQ input array, which covers indices 5 to 11.
        /// </summary>
        private const uint AUDIO_EQ_LEVEL__AnalogSerialInput__ = 5;
        /// <summary>
        /// Digital output indices. The exclusion-zone feedback array starts at 8 and covers 8 to
        /// 12, one slot per zone.
        /// </summary>
        private const uint ISCOMMUNICATING__DigitalOutput__ = 0;
        private const uint IDENTIFY_FB__DigitalOutput__ = 1;
        private const uint POSITION_TRACKING_FB__DigitalOutput__ = 2;
        private const uint PRIORITY_ZONE_ACTIVE_FB__DigitalOutput__ = 3;
        private const uint CUSTOM_COLOR_ACTIVE_FB__DigitalOutput__ = 4;
        private const uint AUDIO_LEVEL_TRACKING_FB__DigitalOutput__ = 5;
        private const uint AUDIO_MUTE_FB__DigitalOutput__ = 6;
        private const uint VOICELIFT_ACTIVE_FB__DigitalOutput__ = 7;
        private const uint EXCLUSION_ZONE_ACTIVE_FB__DigitalOutput__ = 8;
        /// <summary>
        /// Analog outputs and serial outputs also share one numbering space. Analog values take 0
        /// to 7, string outputs take 8 to 17, and the seven EQ feedback analog outputs take 18 to
        /// 24.
        /// </summary>
        private const uint AUDIO_LEVELDB__AnalogSerialOutput__ = 0;
        private const uint BEAM_ELEVATION__AnalogSerialOutput__ = 1;
        private const uint BEAM_AZIMUTH__AnalogSerialOutput__ = 2;
        private const uint LED_BRIGHTNESS_FB__AnalogSerialOutput__ = 3;
        private const uint LED_CUSTOM_COLOR_FB__AnalogSerialOutput__ = 4;
        private const uint LED_MIC_ON_COLOR_FB__AnalogSerialOutput__ = 5;
        private const uint LED_MIC_MUTE_COLOR_FB__AnalogSerialOutput__ = 6;
        private const uint AUDIO_ATTENUATION__AnalogSerialOutput__ = 7;
        private const uint DEVICE_NAME__AnalogSerialOutput__ = 8;
        private const uint DEVICE_LOCATION__AnalogSerialOutput__ = 9;
        private const uint DEVICE_POSITION__AnalogSerialOutput__ = 10;
        private const uint DEVICE_IDENTITY_PRODUCT__AnalogSerialOutput__ = 11;
        private const uint DEVICE_SERIAL_NUMBER__AnalogSerialOutput__ = 12;
        private const uint DEVICE_FIRMWARE__AnalogSerialOutput__ = 13;
        private const uint AUDIO_SENSITIVITY_THRESHOLD__AnalogSerialOutput__ = 14;
        private const uint WARNINGS__AnalogSerialOutput__ = 15;
        private const uint ERRORS__AnalogSerialOutput__ = 16;
        private const uint PASS_THRU_OUT__AnalogSerialOutput__ = 17;
        /// <summary>
        /// Base of the EQ feedback array. Element n (1 to 7) is registered at 18 + n - 1, so band 7
        /// lands on 24.
        /// </summary>
        private const uint AUDIO_EQ_LEVEL_FB__AnalogSerialOutput__ = 18;
        /// <summary>
        /// Parameter indices used to register the two string parameters in m_ParameterList. INIT
        /// reads them once, when it calls Initialize.
        /// </summary>
        private const uint IP_HOSTNAME__Parameter__ = 10;
        private const uint PASSWORD__Parameter__ = 11;
        
        Crestron.Logos.SplusObjects.DigitalInput START;
        Crestron.Logos.SplusObjects.DigitalInput STOP;
        Crestron.Logos.SplusObjects.DigitalInput IDENTIFY;
        Crestron.Logos.SplusObjects.DigitalInput POSITION_TRACKING;
        Crestron.Logos.SplusObjects.DigitalInput PRIORITY_ZONE_ACTIVE;
        Crestron.Logos.SplusObjects.DigitalInput PRIORITY_ZONE_INACTIVE;
        Crestron.Logos.SplusObjects.DigitalInput PRIORITY_ZONE_TOGGLE;
        Crestron.Logos.SplusObjects.DigitalInput CUSTOM_COLOR_ACTIVE;
        Crestron.Logos.SplusObjects.DigitalInput CUSTOM_COLOR_INACTIVE;
        Crestron.Logos.SplusObjects.DigitalInput CUSTOM_COLOR_TOGGLE;
        Crestron.Logos.SplusObjects.DigitalInput AUDIO_LEVEL_TRACKING;
        Crestron.Logos.SplusObjects.DigitalInput AUDIO_MUTE_ON;
        Crestron.Logos.SplusObjects.DigitalInput AUDIO_MUTE_OFF;
        Crestron.Logos.SplusObjects.DigitalInput AUDIO_MUTE_TOGGLE;
        Crestron.Logos.SplusObjects.DigitalInput VOICELIFT_ACTIVE;
        Crestron.Logos.SplusObjects.DigitalInput VOICELIFT_INACTIVE;
        Crestron.Logos.SplusObjects.DigitalInput VOICELIFT_TOGGLE;
        /// <summary>
        /// The three exclusion-zone input arrays hold five inputs each and are indexed 1 to 5 in
        /// this class. Index 0 is never assigned in LogosSplusInitialize.
        /// </summary>
        InOutArray<DigitalInput> EXCLUSION_ZONE_ACTIVE;
        InOutArray<DigitalInput> EXCLUSION_ZONE_INACTIVE;
        InOutArray<DigitalInput> EXCLUSION_ZONE_TOGGLE;
        Crestron.Logos.SplusObjects.AnalogInput LED_BRIGHTNESS;
        Crestron.Logos.SplusObjects.AnalogInput LED_CUSTOM_COLOR;
        Crestron.Logos.SplusObjects.AnalogInput LED_MIC_ON_COLOR;
        Crestron.Logos.SplusObjects.AnalogInput LED_MIC_MUTE_COLOR;
        Crestron.Logos.SplusObjects.StringInput PASS_THRU_IN;
        /// <summary>
        /// Seven EQ band inputs, indexed 1 to 7. Any change on any one of them resends all seven
        /// values.
        /// </summary>
        InOutArray<AnalogInput> AUDIO_EQ_LEVEL;
        Crestron.Logos.SplusObjects.DigitalOutput ISCOMMUNICATING;
        Crestron.Logos.SplusObjects.DigitalOutput IDENTIFY_FB;
        Crestron.Logos.SplusObjects.DigitalOutput POSITION_TRACKING_FB;
        Crestron.Logos.SplusObjects.DigitalOutput PRIORITY_ZONE_ACTIVE_FB;
        Crestron.Logos.SplusObjects.DigitalOutput CUSTOM_COLOR_ACTIVE_FB;
        Crestron.Logos.SplusObjects.DigitalOutput AUDIO_LEVEL_TRACKING_FB;
        Crestron.Logos.SplusObjects.DigitalOutput AUDIO_MUTE_FB;
        Crestron.Logos.SplusObjects.DigitalOutput VOICELIFT_ACTIVE_FB;
        /// <summary>
        /// Five exclusion-zone feedback outputs, indexed 1 to 5. The exclusion-zone toggle handler
        /// reads these to decide which state to send.
        /// </summary>
        InOutArray<DigitalOutput> EXCLUSION_ZONE_ACTIVE_FB;
        Crestron.Logos.SplusObjects.AnalogOutput AUDIO_LEVELDB;
        Crestron.Logos.SplusObjects.AnalogOutput BEAM_ELEVATION;
        Crestron.Logos.SplusObjects.AnalogOutput BEAM_AZIMUTH;
        Crestron.Logos.SplusObjects.AnalogOutput LED_BRIGHTNESS_FB;
        Crestron.Logos.SplusObjects.AnalogOutput LED_CUSTOM_COLOR_FB;
        Crestron.Logos.SplusObjects.AnalogOutput LED_MIC_ON_COLOR_FB;
        Crestron.Logos.SplusObjects.AnalogOutput LED_MIC_MUTE_COLOR_FB;
        Crestron.Logos.SplusObjects.AnalogOutput AUDIO_ATTENUATION;
        Crestron.Logos.SplusObjects.StringOutput DEVICE_NAME;
        Crestron.Logos.SplusObjects.StringOutput DEVICE_LOCATION;
        Crestron.Logos.SplusObjects.StringOutput DEVICE_POSITION;
        Crestron.Logos.SplusObjects.StringOutput DEVICE_IDENTITY_PRODUCT;
        Crestron.Logos.SplusObjects.StringOutput DEVICE_SERIAL_NUMBER;
        Crestron.Logos.SplusObjects.StringOutput DEVICE_FIRMWARE;
        Crestron.Logos.SplusObjects.StringOutput AUDIO_SENSITIVITY_THRESHOLD;
        Crestron.Logos.SplusObjects.StringOutput WARNINGS;
        Crestron.Logos.SplusObjects.StringOutput ERRORS;
        Crestron.Logos.SplusObjects.StringOutput PASS_THRU_OUT;
        /// <summary>
        /// Seven EQ feedback outputs, indexed 1 to 7 and filled from AudioEqLevels positions 0 to
        /// 6.
        /// </summary>
        InOutArray<AnalogOutput> AUDIO_EQ_LEVEL_FB;
        /// <summary>
        /// The driver object that every input handler calls and every update handler reads from. It
        /// is created in LogosSimplSharpInitialize, and INIT dereferences it, so INIT needs that
        /// method to have run first.
        /// </summary>
        PrireVo.TCCM SENNTCC;
        /// <summary>
        /// Read only at startup. A change to IP_HOSTNAME or PASSWORD after INIT has run does not
        /// reach SENNTCC through this class.
        /// </summary>
        StringParameter IP_HOSTNAME;
        StringParameter PASSWORD;
        /// <summary>
        /// Persistent storage structure for the module. It declares no fields, so nothing is stored
        /// in it.
        /// </summary>
        SplusNVRAM _SplusNVRAM;
        
        /// <summary>
        /// Attaches all 17 update handlers to SENNTCC, each inside its own Enter and Leave on the
        /// shared static lock, then calls Initialize. Subscribing first means any update event
        /// SENNTCC raises from Initialize onward already has a listener that writes the outputs.
        /// Calling INIT twice would attach every handler a second time, so each event would update
        /// its outputs twice.
        /// </summary>
        private void INIT (  SplusExecutionContext __context__ ) 
            { 
            __context__.SourceCodeLine = 158;
            try
            {
                // Enter and Leave are paired through try/finally, so an exception while
                // subscribing still releases the lock and cannot block another instance's INIT.
                g_criticalSection.Enter();
                // Connection updates drive ISCOMMUNICATING.
                SENNTCC.UpdateConnection += new EventHandler( SENNHEISER_CONNECTION ) ;
            }
            finally
            {
                g_criticalSection.Leave();
            }
            __context__.SourceCodeLine = 159;
            try
            {
                g_criticalSection.Enter();
                SENNTCC.UpdateDeviceSite += new EventHandler( SENNHEISER_SITE_INFO ) ;
            }
            finally
            {
                g_criticalSection.Leave();
            }
            __context__.SourceCodeLine = 160;
            try
            {
                g_criticalSection.Enter();
                SENNTCC.UpdateDeviceIdentification += new EventHandler( SENNHEISER_IDENTIFICATION_INFO ) ;
            }
            finally
            {
                g_criticalSection.Leave();
            }
            __context__.SourceCodeLine = 161;
            try
            {
                g_criticalSection.Enter();
                // The state-update handler attached here writes no outputs.
                SENNTCC.UpdateDeviceState += new EventHandler( SENNHEISER_STATE_INFO ) ;
            }
            finally
            {
                g_criticalSection.Leave();
            }
            __context__.SourceCodeLine = 162;
            try
            {
                g_criticalSection.Enter();
                SENNTCC.UpdateDeviceIdentity += new EventHandler( SENNHEISER_IDENTITY_INFO ) ;
            }
            finally
            {
                g_criticalSection.Leave();
            }
            __context__.SourceCodeLine = 163;
            try
            {
                g_criticalSection.Enter();
                SENNTCC.UpdateDeviceFirmware += new EventHandler( SENNHEISER_FIRMWARE_INFO ) ;
            }
            finally
            {
                g_criticalSection.Leave();
            }
            __context__.SourceCodeLine = 164;
            try
            {
                g_criticalSection.Enter();
                SENNTCC.UpdateDeviceLED += new EventHandler( SENNHEISER_LED_INFO ) ;
            }
            finally
            {
                g_criticalSection.Leave();
            }
            __context__.SourceCodeLine = 165;
            try
            {
                g_criticalSection.Enter();
                // The microphone-level event drives both the dB level output and the
                // audio-tracking feedback.
                SENNTCC.UpdateAudioInputsMicLevel += new EventHandler( SENNHEISER_AUDIOLEVEL_INFO ) ;
            }
            finally
            {
                g_criticalSection.Leave();
            }
            __context__.SourceCodeLine = 166;
            try
            {
                g_criticalSection.Enter();
                SENNTCC.UpdateAudioMute += new EventHandler( SENNHEISER_AUDIOMUTE_INFO ) ;
            }
            finally
            {
                g_criticalSection.Leave();
            }
            __context__.SourceCodeLine = 167;
            try
            {
                g_criticalSection.Enter();
                SENNTCC.UpdateAudioOutputLevel += new EventHandler( SENNHEISER_AUDIOOUTPUT_INFO ) ;
            }
            finally
            {
                g_criticalSection.Leave();
            }
            __context__.SourceCodeLine = 168;
            try
            {
                g_criticalSection.Enter();
                SENNTCC.UpdateAudioEqLevels += new EventHandler( SENNHEISER_AUDIOEQ_INFO ) ;
            }
            finally
            {
                g_criticalSection.Leave();
            }
            __context__.SourceCodeLine = 169;
            try
            {
                g_criticalSection.Enter();
                SENNTCC.UpdateAudioVoiceLift += new EventHandler( SENNHEISER_VOICELIFT_INFO ) ;
            }
            finally
            {
                g_criticalSection.Leave();
            }
            __context__.SourceCodeLine = 170;
            try
            {
                g_criticalSection.Enter();
                SENNTCC.UpdateAudioSensitivityThreshold += new EventHandler( SENNHEISER_SENSITIVITY_INFO ) ;
            }
            finally
            {
                g_criticalSection.Leave();
            }
            __context__.SourceCodeLine = 171;
            try
            {
                g_criticalSection.Enter();
                // A beam-direction event refreshes azimuth, elevation and position-tracking
                // feedback together.
                SENNTCC.UpdateBeamDirection += new EventHandler( SENNHEISER_BEAM_INFO ) ;
            }
            finally
            {
                g_criticalSection.Leave();
            }
            __context__.SourceCodeLine = 172;
            try
            {
                g_criticalSection.Enter();
                SENNTCC.UpdateExclusionZones += new EventHandler( SENNHEISER_EXCLUSIONZONES_INFO ) ;
            }
            finally
            {
                g_criticalSection.Leave();
            }
            __context__.SourceCodeLine = 173;
            try
            {
                g_criticalSection.Enter();
                SENNTCC.UpdatePriorityZones += new EventHandler( SENNHEISER_PRIORITYZONE_INFO ) ;
            }
            finally
            {
                g_criticalSection.Leave();
            }
            __context__.SourceCodeLine = 174;
            try
            {
                g_criticalSection.Enter();
                SENNTCC.UpdatePassthrough += new EventHandler( SENNHEISER_PASSTHROUGH_INFO ) ;
            }
            finally
            {
                g_criticalSection.Leave();
            }
            
            
            __context__.SourceCodeLine = 177;
            // The parameters are turned into plain strings here and passed to Initialize. This
            // call happens outside the lock, after all subscriptions are in place.
            SENNTCC . Initialize ( IP_HOSTNAME . ToString ( ) , PASSWORD . ToString ( ) ) ; 
            
            
            }
            
        /// <summary>
        /// On a rising edge of START, asks SENNTCC to begin its subscriptions. Exceptions are
        /// routed to ObjectCatchHandler, and ObjectFinallyHandler always runs with the same event
        /// arguments.
        /// </summary>
        object START_OnPush_0 ( Object __EventInfo__ )
        
            { 
            SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
                __context__.SourceCodeLine = 187;
                SENNTCC . StartSubscriptions ( ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __args__ ); }
            return this;
            
        }
        
    
    /// <summary>
    /// On a rising edge of STOP, asks SENNTCC to end its subscriptions. A release of STOP has no
    /// handler, so holding or releasing the signal does nothing further.
    /// </summary>
    object STOP_OnPush_1 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
            __context__.SourceCodeLine = 190;
            SENNTCC . StopSubscriptions ( ) ; 
            
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( __args__ ); }
        return this;
        
    }
    
/// <summary>
/// Runs whenever the PASS_THRU_IN text changes. It reads the text up to and including the first
/// colon as a command prefix. Only the exact prefixes ADD: and REMOVE: lead to a call, each passing
/// the current PASS_THRU_IN text to SENNTCC. Text with no colon, or with any other prefix, is
/// ignored.
/// </summary>
object PASS_THRU_IN_OnChange_2 ( Object __EventInfo__ )

    { 
    SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
        CrestronString TEMPSTR;
        // The prefix buffer holds at most 8 ASCII characters. That is enough for REMOVE: (7
        // characters), and a prefix longer than 8 characters can never equal either keyword.
        TEMPSTR  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 8, this ) ;
        UInt16 __splus_local_pos = 0;
        
        __context__.SourceCodeLine = 197;
        // Find returns the 1-based position of the first colon, or 0 when there is none. For
        // example, ADD:abc gives 4 and REMOVE:abc gives 7.
        __splus_local_pos = (UInt16)( Functions.Find( ":", PASS_THRU_IN )) ; 
        __context__.SourceCodeLine = 199;
        // A position of 0 means no colon, so nothing is sent.
        if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( __splus_local_pos > 0 ))  ) ) 
            { 
            __context__.SourceCodeLine = 201;
            // Takes the first pos characters, which is the prefix including its colon. For
            // ADD:abc, pos 4 yields ADD:.
            TEMPSTR  .UpdateValue ( Functions.Remove ( (int)( __splus_local_pos ) , PASS_THRU_IN )  ) ; 
            __context__.SourceCodeLine = 203;
            // The two comparisons are separate if statements, not else-if. Because the prefix can
            // equal at most one keyword, at most one call is made.
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( TEMPSTR  ==  "ADD:" ))  ) ) 
                {
                __context__.SourceCodeLine = 203;
                SENNTCC . AddSubscriptions ( PASS_THRU_IN . ToString ( ) ) ; 
                }
            
            __context__.SourceCodeLine = 204;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( TEMPSTR  ==  "REMOVE:" ))  ) ) 
                {
                __context__.SourceCodeLine = 204;
                SENNTCC . RemoveSubscriptions ( PASS_THRU_IN . ToString ( ) ) ; 
                }
            
            } 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __args__ ); }
    return this;
    
}

/// <summary>
/// Pushing POSITION_TRACKING starts beam tracking, and releasing it (the next handler) stops it.
/// Tracking therefore lasts only while the input stays high.
/// </summary>
object POSITION_TRACKING_OnPush_3 ( Object __EventInfo__ )

    { 
    SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
        __context__.SourceCodeLine = 209;
        SENNTCC . StartBeamTracking ( ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __args__ ); }
    return this;
    
}

/// <summary>
/// The release half of the hold-to-track pair. Without it, tracking would continue after the input
/// drops.
/// </summary>
object POSITION_TRACKING_OnRelease_4 ( Object __EventInfo__ )

    { 
    SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
        __context__.SourceCodeLine = 210;
        SENNTCC . StopBeamTracking ( ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __args__ ); }
    return this;
    
}

/// <summary>
/// Like position tracking, audio level tracking runs only while AUDIO_LEVEL_TRACKING is held: push
/// starts it and release stops it.
/// </summary>
object AUDIO_LEVEL_TRACKING_OnPush_5 ( Object __EventInfo__ )

    { 
    SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
        __context__.SourceCodeLine = 213;
        SENNTCC . StartAudioTracking ( ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __args__ ); }
    return this;
    
}

/// <summary>
/// Stops audio tracking when AUDIO_LEVEL_TRACKING goes low.
/// </summary>
object AUDIO_LEVEL_TRACKING_OnRelease_6 ( Object __EventInfo__ )

    { 
    SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
        __context__.SourceCodeLine = 214;
        SENNTCC . StopAudioTracking ( ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __args__ ); }
    return this;
    
}

/// <summary>
/// Every push sends an identify value of 1. There is no release handler, so this class never sends
/// 0. IDENTIFY_FB is set only from the identification update event.
/// </summary>
object IDENTIFY_OnPush_7 ( Object __EventInfo__ )

    { 
    SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
        __context__.SourceCodeLine = 216;
        SENNTCC . SetIdentify ( (short) ( 1 ) ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __args__ ); }
    return this;
    
}

/// <summary>
/// Explicit mute on. It sends 1 regardless of the current AUDIO_MUTE_FB.
/// </summary>
object AUDIO_MUTE_ON_OnPush_8 ( Object __EventInfo__ )

    { 
    SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
        __context__.SourceCodeLine = 218;
        SENNTCC . SetAudioMute ( (short) ( 1 ) ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __args__ ); }
    return this;
    
}

/// <summary>
/// Explicit mute off. It sends 0 regardless of the current feedback.
/// </summary>
object AUDIO_MUTE_OFF_OnPush_9 ( Object __EventInfo__ )

    { 
    SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
        __context__.SourceCodeLine = 219;
        SENNTCC . SetAudioMute ( (short) ( 0 ) ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __args__ ); }
    return this;
    
}

/// <summary>
/// Chooses the new mute state from the last value written to AUDIO_MUTE_FB, not from the device.
/// For example, if feedback is 1 it sends 0. If no mute update has arrived yet, feedback is 0, so
/// the first toggle sends 1.
/// </summary>
object AUDIO_MUTE_TOGGLE_OnPush_10 ( Object __EventInfo__ )

    { 
    SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
        __context__.SourceCodeLine = 222;
        // Two quick toggles before a mute update arrives both read the same feedback value and
        // send the same state.
        if ( Functions.TestForTrue  ( ( AUDIO_MUTE_FB  .Value)  ) ) 
            {
            __context__.SourceCodeLine = 222;
            SENNTCC . SetAudioMute ( (short) ( 0 ) ) ; 
            }
        
        else 
            {
            __context__.SourceCodeLine = 223;
            SENNTCC . SetAudioMute ( (short) ( 1 ) ) ; 
            }
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __args__ ); }
    return this;
    
}

/// <summary>
/// Turns the custom LED colour state on by sending 1.
/// </summary>
object CUSTOM_COLOR_ACTIVE_OnPush_11 ( Object __EventInfo__ )

    { 
    SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
        __context__.SourceCodeLine = 227;
        SENNTCC . SetCustomColorState ( (short) ( 1 ) ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __args__ ); }
    return this;
    
}

/// <summary>
/// Turns the custom LED colour state off by sending 0.
/// </summary>
object CUSTOM_COLOR_INACTIVE_OnPush_12 ( Object __EventInfo__ )

    { 
    SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
        __context__.SourceCodeLine = 228;
        SENNTCC . SetCustomColorState ( (short) ( 0 ) ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __args__ ); }
    return this;
    
}

/// <summary>
/// Inverts the custom-colour state using CUSTOM_COLOR_ACTIVE_FB, which the LED update handler sets
/// from LEDCustomColorActive. It sends 0 when feedback is high and 1 otherwise.
/// </summary>
object CUSTOM_COLOR_TOGGLE_OnPush_13 ( Object __EventInfo__ )

    { 
    SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
        __context__.SourceCodeLine = 231;
        if ( Functions.TestForTrue  ( ( CUSTOM_COLOR_ACTIVE_FB  .Value)  ) ) 
            {
            __context__.SourceCodeLine = 231;
            SENNTCC . SetCustomColorState ( (short) ( 0 ) ) ; 
            }
        
        else 
            {
            __context__.SourceCodeLine = 232;
            SENNTCC . SetCustomColorState ( (short) ( 1 ) ) ; 
            }
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __args__ ); }
    return this;
    
}

/// <summary>
/// Enables voice lift by sending 1.
/// </summary>
object VOICELIFT_ACTIVE_OnPush_14 ( Object __EventInfo__ )

    { 
    SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
        __context__.SourceCodeLine = 235;
        SENNTCC . SetVoiceLift ( (short) ( 1 ) ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __args__ ); }
    return this;
    
}

/// <summary>
/// Disables voice lift by sending 0.
/// </summary>
object VOICELIFT_INACTIVE_OnPush_15 ( Object __EventInfo__ )

    { 
    SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
        __context__.SourceCodeLine = 236;
        SENNTCC . SetVoiceLift ( (short) ( 0 ) ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __args__ ); }
    return this;
    
}

/// <summary>
/// Inverts voice lift based on VOICELIFT_ACTIVE_FB, which only the voice-lift update handler
/// writes. Stale feedback gives a stale decision.
/// </summary>
object VOICELIFT_TOGGLE_OnPush_16 ( Object __EventInfo__ )

    { 
    SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
        __context__.SourceCodeLine = 239;
        if ( Functions.TestForTrue  ( ( VOICELIFT_ACTIVE_FB  .Value)  ) ) 
            {
            __context__.SourceCodeLine = 239;
            SENNTCC . SetVoiceLift ( (short) ( 0 ) ) ; 
            }
        
        else 
            {
            __context__.SourceCodeLine = 240;
            SENNTCC . SetVoiceLift ( (short) ( 1 ) ) ; 
            }
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __args__ ); }
    return this;
    
}

/// <summary>
/// Activates the priority zone by sending 1.
/// </summary>
object PRIORITY_ZONE_ACTIVE_OnPush_17 ( Object __EventInfo__ )

    { 
    SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
        __context__.SourceCodeLine = 243;
        SENNTCC . SetPriorityZone ( (short) ( 1 ) ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __args__ ); }
    return this;
    
}

/// <summary>
/// Deactivates the priority zone by sending 0.
/// </summary>
object PRIORITY_ZONE_INACTIVE_OnPush_18 ( Object __EventInfo__ )

    { 
    SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
        __context__.SourceCodeLine = 244;
        SENNTCC . SetPriorityZone ( (short) ( 0 ) ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __args__ ); }
    return this;
    
}

/// <summary>
/// Inverts the priority zone state from PRIORITY_ZONE_ACTIVE_FB. If feedback is 0, including before
/// any update has arrived, it sends 1.
/// </summary>
object PRIORITY_ZONE_TOGGLE_OnPush_19 ( Object __EventInfo__ )

    { 
    SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
        __context__.SourceCodeLine = 247;
        if ( Functions.TestForTrue  ( ( PRIORITY_ZONE_ACTIVE_FB  .Value)  ) ) 
            {
            __context__.SourceCodeLine = 247;
            SENNTCC . SetPriorityZone ( (short) ( 0 ) ) ; 
            }
        
        else 
            {
            __context__.SourceCodeLine = 248;
            SENNTCC . SetPriorityZone ( (short) ( 1 ) ) ; 
            }
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __args__ ); }
    return this;
    
}

/// <summary>
/// One handler serves all five EXCLUSION_ZONE_ACTIVE inputs. The event arguments identify which
/// element was pushed, and that zone is activated.
/// </summary>
object EXCLUSION_ZONE_ACTIVE_OnPush_20 ( Object __EventInfo__ )

    { 
    SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
        UInt16 __splus_local_i = 0;
        
        
        __context__.SourceCodeLine = 255;
        // The array index reported here is 1-based, matching how the arrays are filled in
        // LogosSplusInitialize.
        __splus_local_i = (UInt16)( Functions.GetLastModifiedArrayIndex( __args__ ) ) ; 
        __context__.SourceCodeLine = 256;
        // SENNTCC takes 0-based zone numbers, so 1 is subtracted. Pushing the third input gives
        // index 3 and sends zone 2 with state 1.
        SENNTCC . SetExclusionZone ( (short) ( __splus_local_i - 1 ) , (short) ( 1 ) ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __args__ ); }
    return this;
    
}

/// <summary>
/// Shared by all five EXCLUSION_ZONE_INACTIVE inputs. It deactivates the zone matching the pushed
/// element, using the same index-minus-one mapping.
/// </summary>
object EXCLUSION_ZONE_INACTIVE_OnPush_21 ( Object __EventInfo__ )

    { 
    SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
        UInt16 __splus_local_i = 0;
        
        
        __context__.SourceCodeLine = 262;
        __splus_local_i = (UInt16)( Functions.GetLastModifiedArrayIndex( __args__ ) ) ; 
        __context__.SourceCodeLine = 263;
        SENNTCC . SetExclusionZone ( (short) ( __splus_local_i - 1 ) , (short) ( 0 ) ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __args__ ); }
    return this;
    
}

/// <summary>
/// Shared by all five toggle inputs. It reads the feedback output with the same 1-based index as
/// the pushed input and sends the opposite state for zone index minus one.
/// </summary>
object EXCLUSION_ZONE_TOGGLE_OnPush_22 ( Object __EventInfo__ )

    { 
    SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
        UInt16 __splus_local_i = 0;
        
        
        __context__.SourceCodeLine = 269;
        __splus_local_i = (UInt16)( Functions.GetLastModifiedArrayIndex( __args__ ) ) ; 
        __context__.SourceCodeLine = 270;
        // The feedback array is indexed 1 to 5 like the inputs, so no offset is applied here. The
        // offset is applied only when calling SENNTCC. For example, toggle 5 reads
        // EXCLUSION_ZONE_ACTIVE_FB[5] and sends zone 4.
        if ( Functions.TestForTrue  ( ( EXCLUSION_ZONE_ACTIVE_FB[ __splus_local_i ] .Value)  ) ) 
            {
            __context__.SourceCodeLine = 270;
            SENNTCC . SetExclusionZone ( (short) ( __splus_local_i - 1 ) , (short) ( 0 ) ) ; 
            }
        
        else 
            {
            __context__.SourceCodeLine = 271;
            SENNTCC . SetExclusionZone ( (short) ( __splus_local_i - 1 ) , (short) ( 1 ) ) ; 
            }
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __args__ ); }
    return this;
    
}

/// <summary>
/// A change on any of the seven EQ inputs resends all seven bands in order 1 to 7, so SENNTCC
/// always receives a complete set rather than the one band that moved.
/// </summary>
object AUDIO_EQ_LEVEL_OnChange_23 ( Object __EventInfo__ )

    { 
    SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
        __context__.SourceCodeLine = 277;
        // Each 16-bit unsigned value is cast to short. Values up to 32767 pass unchanged, and
        // higher values wrap negative, for example 65526 becomes -10.
        SENNTCC . SetEqLevels ( (short)AUDIO_EQ_LEVEL[ 1 ].UshortValue , (short)AUDIO_EQ_LEVEL[ 2 ].UshortValue , (short)AUDIO_EQ_LEVEL[ 3 ].UshortValue , (short)AUDIO_EQ_LEVEL[ 4 ].UshortValue , (short)AUDIO_EQ_LEVEL[ 5 ].UshortValue , (short)AUDIO_EQ_LEVEL[ 6 ].UshortValue , (short)AUDIO_EQ_LEVEL[ 7 ].UshortValue ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __args__ ); }
    return this;
    
}

/// <summary>
/// Forwards each new LED brightness value to SENNTCC, cast to short with the same wrap above 32767.
/// </summary>
object LED_BRIGHTNESS_OnChange_24 ( Object __EventInfo__ )

    { 
    SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
        __context__.SourceCodeLine = 281;
        SENNTCC . SetLEDBrightness ( (short)LED_BRIGHTNESS.UshortValue ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __args__ ); }
    return this;
    
}

/// <summary>
/// Forwards the custom LED colour value unchanged apart from the cast to short.
/// </summary>
object LED_CUSTOM_COLOR_OnChange_25 ( Object __EventInfo__ )

    { 
    SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
        __context__.SourceCodeLine = 282;
        SENNTCC . SetLEDCustomColor ( (short)LED_CUSTOM_COLOR.UshortValue ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __args__ ); }
    return this;
    
}

/// <summary>
/// Sends the LED_MIC_ON_COLOR value through SetLEDMicActive.
/// </summary>
object LED_MIC_ON_COLOR_OnChange_26 ( Object __EventInfo__ )

    { 
    SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
        __context__.SourceCodeLine = 283;
        SENNTCC . SetLEDMicActive ( (short)LED_MIC_ON_COLOR.UshortValue ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __args__ ); }
    return this;
    
}

/// <summary>
/// Sends the LED_MIC_MUTE_COLOR value through SetLEDMicMute.
/// </summary>
object LED_MIC_MUTE_COLOR_OnChange_27 ( Object __EventInfo__ )

    { 
    SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
        __context__.SourceCodeLine = 284;
        SENNTCC . SetLEDMicMute ( (short)LED_MIC_MUTE_COLOR.UshortValue ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __args__ ); }
    return this;
    
}

/// <summary>
/// Update handler for connection changes. Like every handler below, it reads from the SENNTCC field
/// rather than from the sender, and it has no catch block, so an exception runs
/// ObjectFinallyHandler and then propagates to whoever raised the event.
/// </summary>
public void SENNHEISER_CONNECTION ( Object __sender__ , EventArgs E )

    { 
    // The cast result is discarded. It only throws InvalidCastException when the sender is a
    // non-null object of another type, and a null sender passes.
    _ = (PrireVo.TCCM)__sender__;
    try
    {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        __context__.SourceCodeLine = 301;
        // Casting to ushort makes ISCOMMUNICATING reflect the Communicating property directly.
        ISCOMMUNICATING . Value = (ushort) ( SENNTCC.Communicating ) ; 
        
        
    }
    
    finally { ObjectFinallyHandler( ); }
    }
    
/// <summary>
/// Copies the three site strings to their serial outputs in one event, so name, location and
/// position are refreshed together.
/// </summary>
public void SENNHEISER_SITE_INFO ( Object __sender__ , EventArgs E )

    { 
    _ = (PrireVo.TCCM)__sender__;
    try
    {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        __context__.SourceCodeLine = 305;
        DEVICE_NAME  .UpdateValue ( SENNTCC . DeviceName  ) ; 
        __context__.SourceCodeLine = 306;
        DEVICE_LOCATION  .UpdateValue ( SENNTCC . DeviceLocation  ) ; 
        __context__.SourceCodeLine = 307;
        DEVICE_POSITION  .UpdateValue ( SENNTCC . DevicePosition  ) ; 
        
        
    }
    
    finally { ObjectFinallyHandler( ); }
    }
    
/// <summary>
/// Sets IDENTIFY_FB from DeviceVisual. This is the only place IDENTIFY_FB is written.
/// </summary>
public void SENNHEISER_IDENTIFICATION_INFO ( Object __sender__ , EventArgs E )

    { 
    _ = (PrireVo.TCCM)__sender__;
    try
    {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        __context__.SourceCodeLine = 312;
        IDENTIFY_FB . Value = (ushort) ( SENNTCC.DeviceVisual ) ; 
        
        
    }
    
    finally { ObjectFinallyHandler( ); }
    }
    
public void SENNHEISER_STATE_INFO ( Object __sender__ , EventArgs E )

    { 
    _ = (PrireVo.TCCM)__sender__;
    try
    {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        
        
    }
    
    finally { ObjectFinallyHandler( ); }
    }
    
/// <summary>
/// Publishes product and serial number strings from a single identity update.
/// </summary>
public void SENNHEISER_IDENTITY_INFO ( Object __sender__ , EventArgs E )

    { 
    _ = (PrireVo.TCCM)__sender__;
    try
    {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        __context__.SourceCodeLine = 317;
        DEVICE_IDENTITY_PRODUCT  .UpdateValue ( SENNTCC . DeviceProduct  ) ; 
        __context__.SourceCodeLine = 318;
        DEVICE_SERIAL_NUMBER  .UpdateValue ( SENNTCC . DeviceSerial  ) ; 
        
        
    }
    
    finally { ObjectFinallyHandler( ); }
    }
    
/// <summary>
/// Publishes the firmware string whenever SENNTCC reports a firmware update.
/// </summary>
public void SENNHEISER_FIRMWARE_INFO ( Object __sender__ , EventArgs E )

    { 
    _ = (PrireVo.TCCM)__sender__;
    try
    {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        __context__.SourceCodeLine = 322;
        DEVICE_FIRMWARE  .UpdateValue ( SENNTCC . DeviceFirmware  ) ; 
        
        
    }
    
    finally { ObjectFinallyHandler( ); }
    }
    
/// <summary>
/// One LED update refreshes brightness, the three colour values and the custom-colour active flag.
/// CUSTOM_COLOR_TOGGLE depends on the last of these.
/// </summary>
public void SENNHEISER_LED_INFO ( Object __sender__ , EventArgs E )

    { 
    _ = (PrireVo.TCCM)__sender__;
    try
    {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        __context__.SourceCodeLine = 326;
        LED_BRIGHTNESS_FB . Value = (ushort) ( SENNTCC.LEDBrightness ) ; 
        __context__.SourceCodeLine = 327;
        LED_CUSTOM_COLOR_FB . Value = (ushort) ( SENNTCC.LEDCustomColor ) ; 
        __context__.SourceCodeLine = 328;
        LED_MIC_ON_COLOR_FB . Value = (ushort) ( SENNTCC.LEDMicOnColor ) ; 
        __context__.SourceCodeLine = 329;
        LED_MIC_MUTE_COLOR_FB . Value = (ushort) ( SENNTCC.LEDMicMuteColor ) ; 
        __context__.SourceCodeLine = 330;
        // This is the value the custom-colour toggle reads, so it must stay in step with the
        // device for the toggle to invert correctly.
        CUSTOM_COLOR_ACTIVE_FB . Value = (ushort) ( SENNTCC.LEDCustomColorActive ) ; 
        
        
    }
    
    finally { ObjectFinallyHandler( ); }
    }
    
/// <summary>
/// Refreshes the dB level and the audio tracking flag from the microphone-level event.
/// </summary>
public void SENNHEISER_AUDIOLEVEL_INFO ( Object __sender__ , EventArgs E )

    { 
    _ = (PrireVo.TCCM)__sender__;
    try
    {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        __context__.SourceCodeLine = 334;
        // The value is cast to ushort. If AudioLeveldB is a signed type, a negative level such as
        // -10 reaches the output as 65526.
        AUDIO_LEVELDB . Value = (ushort) ( SENNTCC.AudioLeveldB ) ; 
        __context__.SourceCodeLine = 335;
        AUDIO_LEVEL_TRACKING_FB . Value = (ushort) ( SENNTCC.AudioTracking ) ; 
        
        
    }
    
    finally { ObjectFinallyHandler( ); }
    }
    
/// <summary>
/// Writes AUDIO_MUTE_FB, which AUDIO_MUTE_TOGGLE reads to decide its next command.
/// </summary>
public void SENNHEISER_AUDIOMUTE_INFO ( Object __sender__ , EventArgs E )

    { 
    _ = (PrireVo.TCCM)__sender__;
    try
    {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        __context__.SourceCodeLine = 339;
        AUDIO_MUTE_FB . Value = (ushort) ( SENNTCC.AudioMute ) ; 
        
        
    }
    
    finally { ObjectFinallyHandler( ); }
    }
    
/// <summary>
/// Publishes the audio output attenuation on its analog output.
/// </summary>
public void SENNHEISER_AUDIOOUTPUT_INFO ( Object __sender__ , EventArgs E )

    { 
    _ = (PrireVo.TCCM)__sender__;
    try
    {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        __context__.SourceCodeLine = 343;
        AUDIO_ATTENUATION . Value = (ushort) ( SENNTCC.AudioAttenuationLevel ) ; 
        
        
    }
    
    finally { ObjectFinallyHandler( ); }
    }
    
/// <summary>
/// Copies AudioEqLevels positions 0 to 6 onto feedback outputs 1 to 7, an offset of one. For
/// example, AudioEqLevels[3] reaches AUDIO_EQ_LEVEL_FB[4]. AudioEqLevels must hold at least seven
/// entries, or an index past its end throws.
/// </summary>
public void SENNHEISER_AUDIOEQ_INFO ( Object __sender__ , EventArgs E )

    { 
    _ = (PrireVo.TCCM)__sender__;
    try
    {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        __context__.SourceCodeLine = 347;
        AUDIO_EQ_LEVEL_FB[ 1 ] . Value = (ushort) ( SENNTCC.AudioEqLevels[0] ) ; 
        __context__.SourceCodeLine = 348;
        AUDIO_EQ_LEVEL_FB[ 2 ] . Value = (ushort) ( SENNTCC.AudioEqLevels[1] ) ; 
        __context__.SourceCodeLine = 349;
        AUDIO_EQ_LEVEL_FB[ 3 ] . Value = (ushort) ( SENNTCC.AudioEqLevels[2] ) ; 
        __context__.SourceCodeLine = 350;
        AUDIO_EQ_LEVEL_FB[ 4 ] . Value = (ushort) ( SENNTCC.AudioEqLevels[3] ) ; 
        __context__.SourceCodeLine = 351;
        AUDIO_EQ_LEVEL_FB[ 5 ] . Value = (ushort) ( SENNTCC.AudioEqLevels[4] ) ; 
        __context__.SourceCodeLine = 352;
        AUDIO_EQ_LEVEL_FB[ 6 ] . Value = (ushort) ( SENNTCC.AudioEqLevels[5] ) ; 
        __context__.SourceCodeLine = 353;
        AUDIO_EQ_LEVEL_FB[ 7 ] . Value = (ushort) ( SENNTCC.AudioEqLevels[6] ) ; 
        
        
    }
    
    finally { ObjectFinallyHandler( ); }
    }
    
/// <summary>
/// Writes VOICELIFT_ACTIVE_FB, the state VOICELIFT_TOGGLE inverts.
/// </summary>
public void SENNHEISER_VOICELIFT_INFO ( Object __sender__ , EventArgs E )

    { 
    _ = (PrireVo.TCCM)__sender__;
    try
    {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        __context__.SourceCodeLine = 358;
        VOICELIFT_ACTIVE_FB . Value = (ushort) ( SENNTCC.VoiceLift ) ; 
        
        
    }
    
    finally { ObjectFinallyHandler( ); }
    }
    
/// <summary>
/// Publishes the sensitivity threshold as a string output rather than an analog value.
/// </summary>
public void SENNHEISER_SENSITIVITY_INFO ( Object __sender__ , EventArgs E )

    { 
    _ = (PrireVo.TCCM)__sender__;
    try
    {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        __context__.SourceCodeLine = 363;
        AUDIO_SENSITIVITY_THRESHOLD  .UpdateValue ( SENNTCC . SensitivityThreshold  ) ; 
        
        
    }
    
    finally { ObjectFinallyHandler( ); }
    }
    
/// <summary>
/// Refreshes azimuth, elevation and position-tracking feedback together from one beam event.
/// </summary>
public void SENNHEISER_BEAM_INFO ( Object __sender__ , EventArgs E )

    { 
    _ = (PrireVo.TCCM)__sender__;
    try
    {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        __context__.SourceCodeLine = 368;
        BEAM_AZIMUTH . Value = (ushort) ( SENNTCC.BeamAzimuth ) ; 
        __context__.SourceCodeLine = 369;
        BEAM_ELEVATION . Value = (ushort) ( SENNTCC.BeamElevation ) ; 
        __context__.SourceCodeLine = 370;
        POSITION_TRACKING_FB . Value = (ushort) ( SENNTCC.PositionTracking ) ; 
        
        
    }
    
    finally { ObjectFinallyHandler( ); }
    }
    
/// <summary>
/// Copies ExclusionZone positions 0 to 4 onto feedback outputs 1 to 5. This is the same one-off
/// mapping the zone input handlers use in reverse, so zone n - 1 on SENNTCC lines up with input and
/// feedback n.
/// </summary>
public void SENNHEISER_EXCLUSIONZONES_INFO ( Object __sender__ , EventArgs E )

    { 
    _ = (PrireVo.TCCM)__sender__;
    try
    {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        __context__.SourceCodeLine = 374;
        EXCLUSION_ZONE_ACTIVE_FB[ 1 ] . Value = (ushort) ( SENNTCC.ExclusionZone[0] ) ; 
        __context__.SourceCodeLine = 375;
        EXCLUSION_ZONE_ACTIVE_FB[ 2 ] . Value = (ushort) ( SENNTCC.ExclusionZone[1] ) ; 
        __context__.SourceCodeLine = 376;
        EXCLUSION_ZONE_ACTIVE_FB[ 3 ] . Value = (ushort) ( SENNTCC.ExclusionZone[2] ) ; 
        __context__.SourceCodeLine = 377;
        EXCLUSION_ZONE_ACTIVE_FB[ 4 ] . Value = (ushort) ( SENNTCC.ExclusionZone[3] ) ; 
        __context__.SourceCodeLine = 378;
        EXCLUSION_ZONE_ACTIVE_FB[ 5 ] . Value = (ushort) ( SENNTCC.ExclusionZone[4] ) ; 
        
        
    }
    
    finally { ObjectFinallyHandler( ); }
    }
    
/// <summary>
/// Writes PRIORITY_ZONE_ACTIVE_FB, which PRIORITY_ZONE_TOGGLE reads.
/// </summary>
public void SENNHEISER_PRIORITYZONE_INFO ( Object __sender__ , EventArgs E )

    { 
    _ = (PrireVo.TCCM)__sender__;
    try
    {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        __context__.SourceCodeLine = 382;
        PRIORITY_ZONE_ACTIVE_FB . Value = (ushort) ( SENNTCC.PriorityZone ) ; 
        
        
    }
    
    finally { ObjectFinallyHandler( ); }
    }
    
/// <summary>
/// Sends PassthroughFeedback out on PASS_THRU_OUT, which pairs with the ADD: and REMOVE: commands
/// taken on PASS_THRU_IN.
/// </summary>
public void SENNHEISER_PASSTHROUGH_INFO ( Object __sender__ , EventArgs E )

    { 
    _ = (PrireVo.TCCM)__sender__;
    try
    {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        __context__.SourceCodeLine = 387;
        PASS_THRU_OUT  .UpdateValue ( SENNTCC . PassthroughFeedback  ) ; 
        
        
    }
    
    finally { ObjectFinallyHandler( ); }
    }
    

/// <summary>
/// Startup entry point. It blocks until the framework reports initialization complete and only then
/// runs INIT, so Initialize sees the configured parameter values.
/// </summary>
public override object FunctionMain (  object __obj__ ) 
    { 
        try
        {
            SplusExecutionContext __context__ = SplusFunctionMainStartCode();
            
            __context__.SourceCodeLine = 401;
            WaitForInitializationComplete ( ) ; 
            __context__.SourceCodeLine = 402;
            // INIT is called once here, so each handler is attached exactly once per instance.
            INIT (  __context__  ) ; 
            
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler(); }
        return __obj__;
        
    }
    
    /// <summary>
    /// Builds every signal object, registers each under its index in the framework's per-kind
    /// lists, and attaches the input handlers. Output handlers and SENNTCC are not involved here,
    /// and the SENNTCC event subscriptions happen later in INIT.
    /// </summary>
    public override void LogosSplusInitialize()
    {
        // Sets up host name resolution for the module's parameters.
        SocketInfo __socketinfo__ = new SocketInfo( 1, this );
        InitialParametersClass.ResolveHostName = __socketinfo__.ResolveHostName;
        _SplusNVRAM = new SplusNVRAM( this );
        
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
        
        CUSTOM_COLOR_ACTIVE = new Crestron.Logos.SplusObjects.DigitalInput( CUSTOM_COLOR_ACTIVE__DigitalInput__, this );
        m_DigitalInputList.Add( CUSTOM_COLOR_ACTIVE__DigitalInput__, CUSTOM_COLOR_ACTIVE );
        
        CUSTOM_COLOR_INACTIVE = new Crestron.Logos.SplusObjects.DigitalInput( CUSTOM_COLOR_INACTIVE__DigitalInput__, this );
        m_DigitalInputList.Add( CUSTOM_COLOR_INACTIVE__DigitalInput__, CUSTOM_COLOR_INACTIVE );
        
        CUSTOM_COLOR_TOGGLE = new Crestron.Logos.SplusObjects.DigitalInput( CUSTOM_COLOR_TOGGLE__DigitalInput__, this );
        m_DigitalInputList.Add( CUSTOM_COLOR_TOGGLE__DigitalInput__, CUSTOM_COLOR_TOGGLE );
        
        AUDIO_LEVEL_TRACKING = new Crestron.Logos.SplusObjects.DigitalInput( AUDIO_LEVEL_TRACKING__DigitalInput__, this );
        m_DigitalInputList.Add( AUDIO_LEVEL_TRACKING__DigitalInput__, AUDIO_LEVEL_TRACKING );
        
        AUDIO_MUTE_ON = new Crestron.Logos.SplusObjects.DigitalInput( AUDIO_MUTE_ON__DigitalInput__, this );
        m_DigitalInputList.Add( AUDIO_MUTE_ON__DigitalInput__, AUDIO_MUTE_ON );
        
        AUDIO_MUTE_OFF = new Crestron.Logos.SplusObjects.DigitalInput( AUDIO_MUTE_OFF__DigitalInput__, this );
        m_DigitalInputList.Add( AUDIO_MUTE_OFF__DigitalInput__, AUDIO_MUTE_OFF );
        
        AUDIO_MUTE_TOGGLE = new Crestron.Logos.SplusObjects.DigitalInput( AUDIO_MUTE_TOGGLE__DigitalInput__, this );
        m_DigitalInputList.Add( AUDIO_MUTE_TOGGLE__DigitalInput__, AUDIO_MUTE_TOGGLE );
        
        VOICELIFT_ACTIVE = new Crestron.Logos.SplusObjects.DigitalInput( VOICELIFT_ACTIVE__DigitalInput__, this );
        m_DigitalInputList.Add( VOICELIFT_ACTIVE__DigitalInput__, VOICELIFT_ACTIVE );
        
        VOICELIFT_INACTIVE = new Crestron.Logos.SplusObjects.DigitalInput( VOICELIFT_INACTIVE__DigitalInput__, this );
        m_DigitalInputList.Add( VOICELIFT_INACTIVE__DigitalInput__, VOICELIFT_INACTIVE );
        
        VOICELIFT_TOGGLE = new Crestron.Logos.SplusObjects.DigitalInput( VOICELIFT_TOGGLE__DigitalInput__, this );
        m_DigitalInputList.Add( VOICELIFT_TOGGLE__DigitalInput__, VOICELIFT_TOGGLE );
        
        // Array elements are created at positions 1 to 5. Each is given its own index (base plus
        // i) and the array's base index, and each is registered under its own index. For i = 2 the
        // element is EXCLUSION_ZONE_ACTIVE[3] at index 19.
        EXCLUSION_ZONE_ACTIVE = new InOutArray<DigitalInput>( 5, this );
        for( uint i = 0; i < 5; i++ )
        {
            EXCLUSION_ZONE_ACTIVE[i+1] = new Crestron.Logos.SplusObjects.DigitalInput( EXCLUSION_ZONE_ACTIVE__DigitalInput__ + i, EXCLUSION_ZONE_ACTIVE__DigitalInput__, this );
            m_DigitalInputList.Add( EXCLUSION_ZONE_ACTIVE__DigitalInput__ + i, EXCLUSION_ZONE_ACTIVE[i+1] );
        }
        
        // Same pattern at base 22. The third element here is index 24.
        EXCLUSION_ZONE_INACTIVE = new InOutArray<DigitalInput>( 5, this );
        for( uint i = 0; i < 5; i++ )
        {
            EXCLUSION_ZONE_INACTIVE[i+1] = new Crestron.Logos.SplusObjects.DigitalInput( EXCLUSION_ZONE_INACTIVE__DigitalInput__ + i, EXCLUSION_ZONE_INACTIVE__DigitalInput__, this );
            m_DigitalInputList.Add( EXCLUSION_ZONE_INACTIVE__DigitalInput__ + i, EXCLUSION_ZONE_INACTIVE[i+1] );
        }
        
        // Same pattern at base 27, covering 27 to 31.
        EXCLUSION_ZONE_TOGGLE = new InOutArray<DigitalInput>( 5, this );
        for( uint i = 0; i < 5; i++ )
        {
            EXCLUSION_ZONE_TOGGLE[i+1] = new Crestron.Logos.SplusObjects.DigitalInput( EXCLUSION_ZONE_TOGGLE__DigitalInput__ + i, EXCLUSION_ZONE_TOGGLE__DigitalInput__, this );
            m_DigitalInputList.Add( EXCLUSION_ZONE_TOGGLE__DigitalInput__ + i, EXCLUSION_ZONE_TOGGLE[i+1] );
        }
        
        ISCOMMUNICATING = new Crestron.Logos.SplusObjects.DigitalOutput( ISCOMMUNICATING__DigitalOutput__, this );
        m_DigitalOutputList.Add( ISCOMMUNICATING__DigitalOutput__, ISCOMMUNICATING );
        
        IDENTIFY_FB = new Crestron.Logos.SplusObjects.DigitalOutput( IDENTIFY_FB__DigitalOutput__, this );
        m_DigitalOutputList.Add( IDENTIFY_FB__DigitalOutput__, IDENTIFY_FB );
        
        POSITION_TRACKING_FB = new Crestron.Logos.SplusObjects.DigitalOutput( POSITION_TRACKING_FB__DigitalOutput__, this );
        m_DigitalOutputList.Add( POSITION_TRACKING_FB__DigitalOutput__, POSITION_TRACKING_FB );
        
        PRIORITY_ZONE_ACTIVE_FB = new Crestron.Logos.SplusObjects.DigitalOutput( PRIORITY_ZONE_ACTIVE_FB__DigitalOutput__, this );
        m_DigitalOutputList.Add( PRIORITY_ZONE_ACTIVE_FB__DigitalOutput__, PRIORITY_ZONE_ACTIVE_FB );
        
        CUSTOM_COLOR_ACTIVE_FB = new Crestron.Logos.SplusObjects.DigitalOutput( CUSTOM_COLOR_ACTIVE_FB__DigitalOutput__, this );
        m_DigitalOutputList.Add( CUSTOM_COLOR_ACTIVE_FB__DigitalOutput__, CUSTOM_COLOR_ACTIVE_FB );
        
        AUDIO_LEVEL_TRACKING_FB = new Crestron.Logos.SplusObjects.DigitalOutput( AUDIO_LEVEL_TRACKING_FB__DigitalOutput__, this );
        m_DigitalOutputList.Add( AUDIO_LEVEL_TRACKING_FB__DigitalOutput__, AUDIO_LEVEL_TRACKING_FB );
        
        AUDIO_MUTE_FB = new Crestron.Logos.SplusObjects.DigitalOutput( AUDIO_MUTE_FB__DigitalOutput__, this );
        m_DigitalOutputList.Add( AUDIO_MUTE_FB__DigitalOutput__, AUDIO_MUTE_FB );
        
        VOICELIFT_ACTIVE_FB = new Crestron.Logos.SplusObjects.DigitalOutput( VOICELIFT_ACTIVE_FB__DigitalOutput__, this );
        m_DigitalOutputList.Add( VOICELIFT_ACTIVE_FB__DigitalOutput__, VOICELIFT_ACTIVE_FB );
        
        // Feedback outputs take only their own index, base 8 plus i, and fill positions 1 to 5.
        EXCLUSION_ZONE_ACTIVE_FB = new InOutArray<DigitalOutput>( 5, this );
        for( uint i = 0; i < 5; i++ )
        {
            EXCLUSION_ZONE_ACTIVE_FB[i+1] = new Crestron.Logos.SplusObjects.DigitalOutput( EXCLUSION_ZONE_ACTIVE_FB__DigitalOutput__ + i, this );
            m_DigitalOutputList.Add( EXCLUSION_ZONE_ACTIVE_FB__DigitalOutput__ + i, EXCLUSION_ZONE_ACTIVE_FB[i+1] );
        }
        
        LED_BRIGHTNESS = new Crestron.Logos.SplusObjects.AnalogInput( LED_BRIGHTNESS__AnalogSerialInput__, this );
        m_AnalogInputList.Add( LED_BRIGHTNESS__AnalogSerialInput__, LED_BRIGHTNESS );
        
        LED_CUSTOM_COLOR = new Crestron.Logos.SplusObjects.AnalogInput( LED_CUSTOM_COLOR__AnalogSerialInput__, this );
        m_AnalogInputList.Add( LED_CUSTOM_COLOR__AnalogSerialInput__, LED_CUSTOM_COLOR );
        
        LED_MIC_ON_COLOR = new Crestron.Logos.SplusObjects.AnalogInput( LED_MIC_ON_COLOR__AnalogSerialInput__, this );
        m_AnalogInputList.Add( LED_MIC_ON_COLOR__AnalogSerialInput__, LED_MIC_ON_COLOR );
        
        LED_MIC_MUTE_COLOR = new Crestron.Logos.SplusObjects.AnalogInput( LED_MIC_MUTE_COLOR__AnalogSerialInput__, this );
        m_AnalogInputList.Add( LED_MIC_MUTE_COLOR__AnalogSerialInput__, LED_MIC_MUTE_COLOR );
        
        // Seven EQ inputs at indices 5 to 11, placed at array positions 1 to 7. For i = 6,
        // AUDIO_EQ_LEVEL[7] sits at index 11.
        AUDIO_EQ_LEVEL = new InOutArray<AnalogInput>( 7, this );
        for( uint i = 0; i < 7; i++ )
        {
            AUDIO_EQ_LEVEL[i+1] = new Crestron.Logos.SplusObjects.AnalogInput( AUDIO_EQ_LEVEL__AnalogSerialInput__ + i, AUDIO_EQ_LEVEL__AnalogSerialInput__, this );
            m_AnalogInputList.Add( AUDIO_EQ_LEVEL__AnalogSerialInput__ + i, AUDIO_EQ_LEVEL[i+1] );
        }
        
        AUDIO_LEVELDB = new Crestron.Logos.SplusObjects.AnalogOutput( AUDIO_LEVELDB__AnalogSerialOutput__, this );
        m_AnalogOutputList.Add( AUDIO_LEVELDB__AnalogSerialOutput__, AUDIO_LEVELDB );
        
        BEAM_ELEVATION = new Crestron.Logos.SplusObjects.AnalogOutput( BEAM_ELEVATION__AnalogSerialOutput__, this );
        m_AnalogOutputList.Add( BEAM_ELEVATION__AnalogSerialOutput__, BEAM_ELEVATION );
        
        BEAM_AZIMUTH = new Crestron.Logos.SplusObjects.AnalogOutput( BEAM_AZIMUTH__AnalogSerialOutput__, this );
        m_AnalogOutputList.Add( BEAM_AZIMUTH__AnalogSerialOutput__, BEAM_AZIMUTH );
        
        LED_BRIGHTNESS_FB = new Crestron.Logos.SplusObjects.AnalogOutput( LED_BRIGHTNESS_FB__AnalogSerialOutput__, this );
        m_AnalogOutputList.Add( LED_BRIGHTNESS_FB__AnalogSerialOutput__, LED_BRIGHTNESS_FB );
        
        LED_CUSTOM_COLOR_FB = new Crestron.Logos.SplusObjects.AnalogOutput( LED_CUSTOM_COLOR_FB__AnalogSerialOutput__, this );
        m_AnalogOutputList.Add( LED_CUSTOM_COLOR_FB__AnalogSerialOutput__, LED_CUSTOM_COLOR_FB );
        
        LED_MIC_ON_COLOR_FB = new Crestron.Logos.SplusObjects.AnalogOutput( LED_MIC_ON_COLOR_FB__AnalogSerialOutput__, this );
        m_AnalogOutputList.Add( LED_MIC_ON_COLOR_FB__AnalogSerialOutput__, LED_MIC_ON_COLOR_FB );
        
        LED_MIC_MUTE_COLOR_FB = new Crestron.Logos.SplusObjects.AnalogOutput( LED_MIC_MUTE_COLOR_FB__AnalogSerialOutput__, this );
        m_AnalogOutputList.Add( LED_MIC_MUTE_COLOR_FB__AnalogSerialOutput__, LED_MIC_MUTE_COLOR_FB );
        
        AUDIO_ATTENUATION = new Crestron.Logos.SplusObjects.AnalogOutput( AUDIO_ATTENUATION__AnalogSerialOutput__, this );
        m_AnalogOutputList.Add( AUDIO_ATTENUATION__AnalogSerialOutput__, AUDIO_ATTENUATION );
        
        // EQ feedback outputs fill positions 1 to 7 at indices 18 to 24.
        AUDIO_EQ_LEVEL_FB = new InOutArray<AnalogOutput>( 7, this );
        for( uint i = 0; i < 7; i++ )
        {
            AUDIO_EQ_LEVEL_FB[i+1] = new Crestron.Logos.SplusObjects.AnalogOutput( AUDIO_EQ_LEVEL_FB__AnalogSerialOutput__ + i, this );
            m_AnalogOutputList.Add( AUDIO_EQ_LEVEL_FB__AnalogSerialOutput__ + i, AUDIO_EQ_LEVEL_FB[i+1] );
        }
        
        // The pass-through input accepts up to 64 characters and is registered in the string input
        // list under index 4.
        PASS_THRU_IN = new Crestron.Logos.SplusObjects.StringInput( PASS_THRU_IN__AnalogSerialInput__, 64, this );
        m_StringInputList.Add( PASS_THRU_IN__AnalogSerialInput__, PASS_THRU_IN );
        
        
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
        
        AUDIO_SENSITIVITY_THRESHOLD = new Crestron.Logos.SplusObjects.StringOutput( AUDIO_SENSITIVITY_THRESHOLD__AnalogSerialOutput__, this );
        m_StringOutputList.Add( AUDIO_SENSITIVITY_THRESHOLD__AnalogSerialOutput__, AUDIO_SENSITIVITY_THRESHOLD );
        
        WARNINGS = new Crestron.Logos.SplusObjects.StringOutput( WARNINGS__AnalogSerialOutput__, this );
        m_StringOutputList.Add( WARNINGS__AnalogSerialOutput__, WARNINGS );
        
        ERRORS = new Crestron.Logos.SplusObjects.StringOutput( ERRORS__AnalogSerialOutput__, this );
        m_StringOutputList.Add( ERRORS__AnalogSerialOutput__, ERRORS );
        
        PASS_THRU_OUT = new Crestron.Logos.SplusObjects.StringOutput( PASS_THRU_OUT__AnalogSerialOutput__, this );
        m_StringOutputList.Add( PASS_THRU_OUT__AnalogSerialOutput__, PASS_THRU_OUT );
        
        // Both parameters are registered here but only read in INIT, after initialization
        // completes.
        IP_HOSTNAME = new Crestron.Logos.SplusObjects.StringParameter( IP_HOSTNAME__Parameter__, this );
        m_ParameterList.Add( IP_HOSTNAME__Parameter__, IP_HOSTNAME );
        
        PASSWORD = new Crestron.Logos.SplusObjects.StringParameter( PASSWORD__Parameter__, this );
        m_ParameterList.Add( PASSWORD__Parameter__, PASSWORD );
        
        
        // Handlers are attached only for the inputs listed below. Each wrapper is built with the
        // same false flag.
        START.OnDigitalPush.Add( new InputChangeHandlerWrapper( START_OnPush_0, false ) );
        STOP.OnDigitalPush.Add( new InputChangeHandlerWrapper( STOP_OnPush_1, false ) );
        PASS_THRU_IN.OnSerialChange.Add( new InputChangeHandlerWrapper( PASS_THRU_IN_OnChange_2, false ) );
        // Position tracking and audio level tracking are the only inputs with both push and
        // release handlers.
        POSITION_TRACKING.OnDigitalPush.Add( new InputChangeHandlerWrapper( POSITION_TRACKING_OnPush_3, false ) );
        POSITION_TRACKING.OnDigitalRelease.Add( new InputChangeHandlerWrapper( POSITION_TRACKING_OnRelease_4, false ) );
        AUDIO_LEVEL_TRACKING.OnDigitalPush.Add( new InputChangeHandlerWrapper( AUDIO_LEVEL_TRACKING_OnPush_5, false ) );
        AUDIO_LEVEL_TRACKING.OnDigitalRelease.Add( new InputChangeHandlerWrapper( AUDIO_LEVEL_TRACKING_OnRelease_6, false ) );
        IDENTIFY.OnDigitalPush.Add( new InputChangeHandlerWrapper( IDENTIFY_OnPush_7, false ) );
        AUDIO_MUTE_ON.OnDigitalPush.Add( new InputChangeHandlerWrapper( AUDIO_MUTE_ON_OnPush_8, false ) );
        AUDIO_MUTE_OFF.OnDigitalPush.Add( new InputChangeHandlerWrapper( AUDIO_MUTE_OFF_OnPush_9, false ) );
        AUDIO_MUTE_TOGGLE.OnDigitalPush.Add( new InputChangeHandlerWrapper( AUDIO_MUTE_TOGGLE_OnPush_10, false ) );
        CUSTOM_COLOR_ACTIVE.OnDigitalPush.Add( new InputChangeHandlerWrapper( CUSTOM_COLOR_ACTIVE_OnPush_11, false ) );
        CUSTOM_COLOR_INACTIVE.OnDigitalPush.Add( new InputChangeHandlerWrapper( CUSTOM_COLOR_INACTIVE_OnPush_12, false ) );
        CUSTOM_COLOR_TOGGLE.OnDigitalPush.Add( new InputChangeHandlerWrapper( CUSTOM_COLOR_TOGGLE_OnPush_13, false ) );
        VOICELIFT_ACTIVE.OnDigitalPush.Add( new InputChangeHandlerWrapper( VOICELIFT_ACTIVE_OnPush_14, false ) );
        VOICELIFT_INACTIVE.OnDigitalPush.Add( new InputChangeHandlerWrapper( VOICELIFT_INACTIVE_OnPush_15, false ) );
        VOICELIFT_TOGGLE.OnDigitalPush.Add( new InputChangeHandlerWrapper( VOICELIFT_TOGGLE_OnPush_16, false ) );
        PRIORITY_ZONE_ACTIVE.OnDigitalPush.Add( new InputChangeHandlerWrapper( PRIORITY_ZONE_ACTIVE_OnPush_17, false ) );
        PRIORITY_ZONE_INACTIVE.OnDigitalPush.Add( new InputChangeHandlerWrapper( PRIORITY_ZONE_INACTIVE_OnPush_18, false ) );
        PRIORITY_ZONE_TOGGLE.OnDigitalPush.Add( new InputChangeHandlerWrapper( PRIORITY_ZONE_TOGGLE_OnPush_19, false ) );
        // Each of the five elements gets its own wrapper around the same method, which tells the
        // elements apart by the last modified array index.
        for( uint i = 0; i < 5; i++ )
            EXCLUSION_ZONE_ACTIVE[i+1].OnDigitalPush.Add( new InputChangeHandlerWrapper( EXCLUSION_ZONE_ACTIVE_OnPush_20, false ) );
            
        for( uint i = 0; i < 5; i++ )
            EXCLUSION_ZONE_INACTIVE[i+1].OnDigitalPush.Add( new InputChangeHandlerWrapper( EXCLUSION_ZONE_INACTIVE_OnPush_21, false ) );
            
        for( uint i = 0; i < 5; i++ )
            EXCLUSION_ZONE_TOGGLE[i+1].OnDigitalPush.Add( new InputChangeHandlerWrapper( EXCLUSION_ZONE_TOGGLE_OnPush_22, false ) );
            
        // Every EQ element shares one change handler, which always sends all seven bands.
        for( uint i = 0; i < 7; i++ )
            AUDIO_EQ_LEVEL[i+1].OnAnalogChange.Add( new InputChangeHandlerWrapper( AUDIO_EQ_LEVEL_OnChange_23, false ) );
            
        LED_BRIGHTNESS.OnAnalogChange.Add( new InputChangeHandlerWrapper( LED_BRIGHTNESS_OnChange_24, false ) );
        LED_CUSTOM_COLOR.OnAnalogChange.Add( new InputChangeHandlerWrapper( LED_CUSTOM_COLOR_OnChange_25, false ) );
        LED_MIC_ON_COLOR.OnAnalogChange.Add( new InputChangeHandlerWrapper( LED_MIC_ON_COLOR_OnChange_26, false ) );
        LED_MIC_MUTE_COLOR.OnAnalogChange.Add( new InputChangeHandlerWrapper( LED_MIC_MUTE_COLOR_OnChange_27, false ) );
        // Builds the persistent storage attribute list before handing the structure to the base
        // class through NVRAM.
        _SplusNVRAM.PopulateCustomAttributeList( true );
        
        NVRAM = _SplusNVRAM;
        
    }
    
    /// <summary>
    /// Creates the driver instance that INIT subscribes to and every handler calls. Without it,
    /// INIT would throw on the first subscription.
    /// </summary>
    public override void LogosSimplSharpInitialize()
    {
        
        SENNTCC  = new PrireVo.TCCM();
        
        
    }
    
    /// <summary>
    /// Passes the instance name, reference ID and string encoding to the base class. All signal
    /// setup happens in the two initialize overrides, not here.
    /// </summary>
    public UserModuleClass_SENNTCCM ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
    
    
    
    /// <summary>
    /// Returns 1 for null and 0 otherwise, giving an integer result instead of a bool.
    /// </summary>
    public int IsNull(object obj){ if(obj == null) return 1; else return 0;}
    
    /// <summary>
    /// Empty persistent structure. It has no members to save or restore.
    /// </summary>
    [SplusStructAttribute(-1, true, false)]
    public class SplusNVRAM : SplusStructureBase
    {
    
        public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
        
        
    }
    
    /// <summary>
    /// Wraps the base event's bool-returning Reset, Set and Wait so they return 1 for true and 0
    /// for false. Close passes straight through.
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
    /// Same integer-result wrapping for a mutex. WaitForMutex returns 1 when the base call returns
    /// true, and ReleaseMutex and Close pass through.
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
