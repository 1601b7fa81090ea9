/*
 * Connects a module's signals to one networked audio transceiver through a shared command device
 * object. Each push on a digital input, or change on an analog or serial input, sends a single
 * text command through DEV.SendCommand, always addressed to the host held in ADDR. Device status
 * comes back through the static AtrUpdate event into ONATRUPDATE, which drops messages for other
 * hosts and copies the rest to the digital, analog and string outputs. LogosSplusInitialize builds
 * and wires every signal and LogosSimplSharpInitialize creates DEV. FunctionMain copies the
 * IP_ADDRESS parameter into ADDR and only then subscribes to updates, once initialization has
 * completed.
 */
using System;
using System.Linq;
using Crestron.SimplSharp;                          				// For Basic SIMPL# Classes
using Crestron.SimplSharpPro;                       				// For Basic SIMPL#Pro classes
using Crestron.SimplSharpPro.CrestronThread;        				// For Threading
using Crestron.SimplSharpPro.Diagnostics;		    				// For System Monitor Access
using Crestron.SimplSharpPro.DeviceSupport;         				// For Generic Device Support
using Crestron.Logos.SplusObjects;
using Crestron.Logos.SplusLibrary;

using DalraNo;

namespace UserModule_CALLABEX_PELSABEX_AUDIO_TRANSCEIVER
{
    public class UserModuleClass_CALLABEX_PELSABEX_AUDIO_TRANSCEIVER : SplusObject
    {
        /// <summary>
        /// Static, so every instance of this module in the program shares this one lock; it
        /// serializes the += on the static AtrUpdate event when several instances start up at the
        /// same time.
        /// </summary>
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        /// <summary>
        /// Momentary inputs: only the push edge of each is handled, and each push sends exactly one
        /// fixed command, so holding an input does not repeat it and releasing it sends nothing.
        /// </summary>
        Crestron.Logos.SplusObjects.DigitalInput VOLUME_UP;
        Crestron.Logos.SplusObjects.DigitalInput VOLUME_DOWN;
        Crestron.Logos.SplusObjects.DigitalInput HEADPHONE_VOLUME_UP;
        Crestron.Logos.SplusObjects.DigitalInput HEADPHONE_VOLUME_DOWN;
        Crestron.Logos.SplusObjects.DigitalInput MUTE_ON;
        Crestron.Logos.SplusObjects.DigitalInput MUTE_OFF;
        Crestron.Logos.SplusObjects.DigitalInput MUTE_TX_ON;
        Crestron.Logos.SplusObjects.DigitalInput MUTE_TX_OFF;
        Crestron.Logos.SplusObjects.DigitalInput RELAY_1_ON;
        Crestron.Logos.SplusObjects.DigitalInput RELAY_1_OFF;
        Crestron.Logos.SplusObjects.DigitalInput RELAY_2_ON;
        Crestron.Logos.SplusObjects.DigitalInput RELAY_2_OFF;
        /// <summary>
        /// Analog inputs: on every change, the new value is formatted as decimal text and sent as
        /// the command argument.
        /// </summary>
        Crestron.Logos.SplusObjects.AnalogInput SWITCH_BY_ID;
        Crestron.Logos.SplusObjects.AnalogInput VOLUME;
        Crestron.Logos.SplusObjects.AnalogInput HEADPHONE_VOLUME;
        /// <summary>
        /// Serial input whose whole text is sent unchanged as the argument of the switch command.
        /// </summary>
        Crestron.Logos.SplusObjects.StringInput SWITCH_BY_IP;
        /// <summary>
        /// Feedback outputs, written only from ONATRUPDATE after its host filter has accepted a
        /// message.
        /// </summary>
        Crestron.Logos.SplusObjects.DigitalOutput CONNECTED;
        Crestron.Logos.SplusObjects.DigitalOutput ONLINE_FB;
        Crestron.Logos.SplusObjects.DigitalOutput RXMUTE;
        Crestron.Logos.SplusObjects.DigitalOutput TXDISABLED;
        Crestron.Logos.SplusObjects.DigitalOutput TXAUDIOSTATE;
        Crestron.Logos.SplusObjects.DigitalOutput RXAUDIOSTATE;
        Crestron.Logos.SplusObjects.AnalogOutput TXSTREAM;
        Crestron.Logos.SplusObjects.AnalogOutput RXSTREAM;
        Crestron.Logos.SplusObjects.AnalogOutput LINEOUTVOL;
        Crestron.Logos.SplusObjects.AnalogOutput HEADPHONEVOL;
        /// <summary>
        /// Rewritten only when the reported name differs from CURRENT_DEVICE_NAME.
        /// </summary>
        Crestron.Logos.SplusObjects.StringOutput DEVICE_NAME;
        Crestron.Logos.SplusObjects.StringOutput RESOLUTION;
        /// <summary>
        /// Assigned in LogosSimplSharpInitialize; every input handler sends through it, passing
        /// ADDR as the target host.
        /// </summary>
        DalraNo.PELSABEX_N_Command_Device DEV;
        CrestronString ADDR;
        CrestronString CURRENT_MODEL;
        /// <summary>
        /// Last name written to DEVICE_NAME, so ONATRUPDATE can tell whether a newly reported name
        /// differs from it before rewriting the output.
        /// </summary>
        CrestronString CURRENT_DEVICE_NAME;
        CrestronString CURRENT_MAC;
        CrestronString CURRENT_WEBVERSION;
        CrestronString CURRENT_FIRMWARE;
        CrestronString CURRENT_INPUT_RESOLUTION;
        /// <summary>
        /// Cleared at the start of FunctionMain and set to 1 by the wait callback once the delay it
        /// schedules has run out.
        /// </summary>
        ushort READY = 0;
        
        
        /// <summary>
        /// Only writes a trace line naming ADDR. FunctionMain calls it last, after the update
        /// subscription, so the address it traces is the one already copied from IP_ADDRESS.
        /// </summary>
        private void INIT (  SplusExecutionContext __context__ ) 
            { 
            __context__.SourceCodeLine = 109;
            Trace( "Attempting to connect to CALLABEX encoder at {0}", ADDR) ; 
            
            }
            
        private void LOG (  SplusExecutionContext __context__, CrestronString MSG ) 
            { 
            __context__.SourceCodeLine = 115;
            if ( Functions.TestForTrue  ( ( 0)  ) ) 
                {
                __context__.SourceCodeLine = 115;
                GenerateUserNotice ( "{0}", MSG) ; 
                }
            
            __context__.SourceCodeLine = 116;
            if ( Functions.TestForTrue  ( ( 1)  ) ) 
                {
                __context__.SourceCodeLine = 116;
                Trace( "{0}", MSG) ; 
                }
            
            
            }
            
        /// <summary>
        /// Shape shared by every input handler below. SplusThreadStartCode sets up the execution
        /// context from the signal arguments, then exactly one SendCommand goes to the device at
        /// ADDR. Any exception is handed to ObjectCatchHandler instead of escaping, and
        /// ObjectFinallyHandler always runs with the same arguments before the handler returns
        /// itself.
        /// </summary>
        object VOLUME_UP_OnPush_0 ( Object __EventInfo__ )
        
            { 
            SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
                
                __context__.SourceCodeLine = 125;
                // The up and down handlers for line-out and headphone volume all pass the fixed
                // argument "1". VOLUME and HEADPHONE_VOLUME set an absolute level instead.
                DEV . SendCommand ( ADDR . ToString() , "atrlovolup" , "1") ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __args__ ); }
            return this;
            
        }
        
    
    object VOLUME_DOWN_OnPush_1 ( Object __EventInfo__ )
        
            { 
            SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
                
                __context__.SourceCodeLine = 130;
                DEV . SendCommand ( ADDR . ToString() , "atrlovoldown" , "1") ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __args__ ); }
            return this;
            
        }
        
    
    object HEADPHONE_VOLUME_UP_OnPush_2 ( Object __EventInfo__ )
        
            { 
            SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
                
                __context__.SourceCodeLine = 135;
                DEV . SendCommand ( ADDR . ToString() , "atrhpvolup" , "1") ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __args__ ); }
            return this;
            
        }
        
    
    object HEADPHONE_VOLUME_DOWN_OnPush_3 ( Object __EventInfo__ )
        
            { 
            SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
                
                __context__.SourceCodeLine = 140;
                DEV . SendCommand ( ADDR . ToString() , "atrhpvoldown" , "1") ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __args__ ); }
            return this;
            
        }
        
    
    object MUTE_ON_OnPush_4 ( Object __EventInfo__ )
        
            { 
            SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
                
                __context__.SourceCodeLine = 145;
                // Both mute commands carry an empty argument, so only the command name tells on
                // from off; the transmit mute pair below follows the same pattern.
                DEV . SendCommand ( ADDR . ToString() , "atrmute" , "") ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __args__ ); }
            return this;
            
        }
        
    
    object MUTE_OFF_OnPush_5 ( Object __EventInfo__ )
        
            { 
            SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
                
                __context__.SourceCodeLine = 150;
                DEV . SendCommand ( ADDR . ToString() , "atrunmute" , "") ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __args__ ); }
            return this;
            
        }
        
    
    object MUTE_TX_ON_OnPush_6 ( Object __EventInfo__ )
        
            { 
            SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
                
                __context__.SourceCodeLine = 155;
                DEV . SendCommand ( ADDR . ToString() , "atrtxmute" , "") ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __args__ ); }
            return this;
            
        }
        
    
    object MUTE_TX_OFF_OnPush_7 ( Object __EventInfo__ )
        
            { 
            SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
                
                __context__.SourceCodeLine = 160;
                DEV . SendCommand ( ADDR . ToString() , "atrtxunmute" , "") ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __args__ ); }
            return this;
            
        }
        
    
    object RELAY_1_ON_OnPush_8 ( Object __EventInfo__ )
        
            { 
            SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
                
                __context__.SourceCodeLine = 165;
                // The relay number travels as the argument "1" or "2", so the relay 2 handlers
                // reuse the same two command names as relay 1.
                DEV . SendCommand ( ADDR . ToString() , "openrelay" , "1") ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __args__ ); }
            return this;
            
        }
        
    
    object RELAY_1_OFF_OnPush_9 ( Object __EventInfo__ )
        
            { 
            SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
                
                __context__.SourceCodeLine = 170;
                DEV . SendCommand ( ADDR . ToString() , "closerelay" , "1") ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __args__ ); }
            return this;
            
        }
        
    
    object RELAY_2_ON_OnPush_10 ( Object __EventInfo__ )
        
            { 
            SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
                
                __context__.SourceCodeLine = 175;
                DEV . SendCommand ( ADDR . ToString() , "openrelay" , "2") ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __args__ ); }
            return this;
            
        }
        
    
    object RELAY_2_OFF_OnPush_11 ( Object __EventInfo__ )
        
            { 
            SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
                
                __context__.SourceCodeLine = 180;
                DEV . SendCommand ( ADDR . ToString() , "closerelay" , "2") ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __args__ ); }
            return this;
            
        }
        
    
    object SWITCH_BY_ID_OnChange_12 ( Object __EventInfo__ )
        
            { 
            SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
                
                // Scratch ASCII string with a capacity of 3 characters, created fresh on each
                // call, that holds the decimal text of the input before it is sent.
                CrestronString tVol = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 3, this );
                
                __context__.SourceCodeLine = 190;
                Trace( "SWITCH_BY_ID: {0:d}", (ushort)( SWITCH_BY_ID  .UshortValue )) ; 
                __context__.SourceCodeLine = 191;
                // Formats the 16-bit input as plain decimal; for example, an input of 12 becomes
                // the text "12", which SendCommand receives as an ordinary string.
                MakeString ( tVol , "{0:d}", (ushort)( SWITCH_BY_ID  .UshortValue )) ; 
                __context__.SourceCodeLine = 192;
                // Uses the same switch command as SWITCH_BY_IP, so a numeric ID and a text value
                // both reach the device through one command name.
                DEV . SendCommand ( ADDR . ToString() , "switch" , tVol . ToString() ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __args__ ); }
            return this;
            
        }
        
    
    object VOLUME_OnChange_13 ( Object __EventInfo__ )
        
            { 
            SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
                
                CrestronString tVol = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 3, this );
                
                __context__.SourceCodeLine = 199;
                // Absolute level: for example, an input of 75 is formatted as "75" and sent with
                // atrlovol. This differs from VOLUME_UP and VOLUME_DOWN, which always send "1".
                MakeString ( tVol , "{0:d}", (ushort)( VOLUME  .UshortValue )) ; 
                __context__.SourceCodeLine = 200;
                DEV . SendCommand ( ADDR . ToString() , "atrlovol" , tVol . ToString() ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __args__ ); }
            return this;
            
        }
        
    
    object HEADPHONE_VOLUME_OnChange_14 ( Object __EventInfo__ )
        
            { 
            SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
                
                CrestronString tVol = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 3, this );
                
                __context__.SourceCodeLine = 207;
                // Same steps as VOLUME_OnChange_13, but with the headphone command. HEADPHONEVOL
                // only changes once the device reports back through ONATRUPDATE, not when this
                // input changes.
                MakeString ( tVol , "{0:d}", (ushort)( HEADPHONE_VOLUME  .UshortValue )) ; 
                __context__.SourceCodeLine = 208;
                DEV . SendCommand ( ADDR . ToString() , "atrhpvol" , tVol . ToString() ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __args__ ); }
            return this;
            
        }
        
    
    object SWITCH_BY_IP_OnChange_15 ( Object __EventInfo__ )
        
            { 
            SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
                
                __context__.SourceCodeLine = 214;
                // The serial text is passed through as it is, with no parsing or formatting in
                // between; the device receives exactly what arrived on the input.
                DEV . SendCommand ( ADDR . ToString() , "switch" , SWITCH_BY_IP . ToString() ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __args__ ); }
            return this;
            
        }
        
        /// <summary>
        /// Subscribed to a static event, so it is called for status updates from every device that
        /// any instance talks to, and the Host check keeps only those for this instance's ADDR.
        /// SplusSimplSharpDelegateThreadStartCode sets up the context for a call that comes from
        /// the library rather than from a signal. There is no catch clause here, so an exception
        /// propagates to whatever raised the event, while ObjectFinallyHandler still runs.
        /// </summary>
        public void ONATRUPDATE (  object __sender__ ) 
    { 
        AtrEventArgs __event__ = (AtrEventArgs) __sender__;
        try
        {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        __context__.SourceCodeLine = 223;
        // Traced before filtering, so each instance logs every device's message, including
        // messages it then ignores.
        Trace( "Message from ATR: {0}", __event__.Host) ; 
        __context__.SourceCodeLine = 224;
        // On a host mismatch the handler returns before touching any output, so every output
        // reflects only this instance's device.
        if ( Functions.TestForTrue  ( ( Functions.BoolToInt( __event__ . Host  !=  ADDR ))  ) ) 
            {
            __context__.SourceCodeLine = 224;
            return; 
            }
        
        __context__.SourceCodeLine = 225;
        Trace( "Updating ATR: {0}", __event__.Host) ; 
        __context__.SourceCodeLine = 227;
        // Any accepted update marks the device as connected; nothing in this class sets CONNECTED
        // back to 0 afterwards.
        CONNECTED . Value = (ushort) ( 1 ) ; 
        __context__.SourceCodeLine = 230;
        // Writing the string output only on change stops DEVICE_NAME from re-sending an identical
        // value with every status message.
        if ( Functions.TestForTrue  ( ( Functions.BoolToInt( CURRENT_DEVICE_NAME  !=  __event__ . Name ))  ) ) 
            { 
            __context__.SourceCodeLine = 231;
            CURRENT_DEVICE_NAME  .UpdateValue ( __event__ . Name  ) ; 
            __context__.SourceCodeLine = 232;
            DEVICE_NAME  .UpdateValue ( CURRENT_DEVICE_NAME  ) ; 
            } 
        
        __context__.SourceCodeLine = 235;
        // Unlike the name, each remaining field is cast to ushort and written on every accepted
        // update, whether or not its value changed.
        TXDISABLED . Value = (ushort) ( __event__.TxDisabled ) ; 
        __context__.SourceCodeLine = 236;
        TXAUDIOSTATE . Value = (ushort) ( __event__.TxAudioState ) ; 
        __context__.SourceCodeLine = 237;
        RXAUDIOSTATE . Value = (ushort) ( __event__.RxAudioState ) ; 
        __context__.SourceCodeLine = 239;
        TXSTREAM . Value = (ushort) ( __event__.TxStream ) ; 
        __context__.SourceCodeLine = 240;
        RXSTREAM . Value = (ushort) ( __event__.RxStream ) ; 
        __context__.SourceCodeLine = 242;
        RXMUTE . Value = (ushort) ( __event__.RxMute ) ; 
        __context__.SourceCodeLine = 244;
        LINEOUTVOL . Value = (ushort) ( __event__.LineoutVol ) ; 
        __context__.SourceCodeLine = 245;
        HEADPHONEVOL . Value = (ushort) ( __event__.HeadphoneVol ) ; 
        __context__.SourceCodeLine = 247;
        // ONLINE_FB and CONNECTED are separate signals: CONNECTED records that an update arrived,
        // while ONLINE_FB copies the Online flag carried inside that update.
        ONLINE_FB . Value = (ushort) ( __event__.Online ) ; 
        
        
        }
        finally { ObjectFinallyHandler( ); }
    }
    
    /// <summary>
    /// Runs when the wait that FunctionMain created expires. It takes the Wait from stateInfo,
    /// calls RemoveFromList on it, then sets READY to 1.
    /// </summary>
    public void __SPLS_TMPVAR__WAITLABEL_8___CallbackFn( object stateInfo )
    {
    
        try
        {
            Wait __LocalWait__ = (Wait)stateInfo;
            SplusExecutionContext __context__ = SplusThreadStartCode(__LocalWait__);
            __LocalWait__.RemoveFromList();
            
            __context__.SourceCodeLine = 259;
            READY = (ushort) ( 1 ) ; 
            
        
        
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( ); }
        
    }
    
    /// <summary>
    /// Startup sequence: READY is cleared, the address is copied, a delayed wait is started, and
    /// the method then blocks until initialization completes. Only after that does it subscribe to
    /// updates and trace. Because the subscription comes after ADDR is set, ONATRUPDATE never
    /// compares incoming hosts against a value that has not yet been copied from the parameter.
    /// </summary>
    public override object FunctionMain (  object __obj__ ) 
        { 
        try
        {
            SplusExecutionContext __context__ = SplusFunctionMainStartCode();
            
            __context__.SourceCodeLine = 257;
            READY = (ushort) ( 0 ) ; 
            __context__.SourceCodeLine = 258;
            // Must come before the subscription further down, because ONATRUPDATE filters every
            // incoming message against ADDR.
            ADDR  .UpdateValue ( IP_ADDRESS  ) ; 
            __context__.SourceCodeLine = 259;
            // SIMPL+ waits count in hundredths of a second, so the callback runs roughly 0.3 s
            // later.
            CreateWait ( "__SPLS_TMPVAR__WAITLABEL_8__" , 30 , __SPLS_TMPVAR__WAITLABEL_8___Callback ) ;
            
            __context__.SourceCodeLine = 261;
            // Blocks until the runtime reports initialization complete; the subscription and the
            // trace below run only after that.
            WaitForInitializationComplete ( ) ; 
            __context__.SourceCodeLine = 262;
            try
            { 
                // The static lock guards the static event, whose handler list all instances share.
                // The finally block releases the lock even if the += throws.
                g_criticalSection.Enter();
                
                PELSABEX_N_Command_Device.AtrUpdate  += ONATRUPDATE;
                
            }
            finally
            { 
                g_criticalSection.Leave();
                
            }
            
            __context__.SourceCodeLine = 264;
            INIT (  __context__  ) ; 
            
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( ); }
        return __obj__;
        }
        
    /// <summary>
    /// Allocates every string and signal object and registers each one in the base class's lists,
    /// keyed by the index constants further down. It then attaches one handler per input and
    /// installs an NVRAM structure that declares no fields of its own.
    /// </summary>
    public override void LogosSplusInitialize()
    {
        _SplusNVRAM = new SplusNVRAM( this );
        
        // ADDR is sized for one dotted IPv4 address. The CURRENT_ strings are given 255 characters
        // each.
        ADDR  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 16, this );
        CURRENT_MODEL  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 255, this );
        CURRENT_DEVICE_NAME  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 255, this );
        CURRENT_MAC  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 255, this );
        CURRENT_WEBVERSION  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 255, this );
        CURRENT_FIRMWARE  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 255, this );
        CURRENT_INPUT_RESOLUTION  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 255, this );
        VOLUME_UP = new DigitalInput( VOLUME_UP__DigitalInput__, this );
        m_DigitalInputList.Add( VOLUME_UP__DigitalInput__, VOLUME_UP );
        
        VOLUME_DOWN = new DigitalInput( VOLUME_DOWN__DigitalInput__, this );
        m_DigitalInputList.Add( VOLUME_DOWN__DigitalInput__, VOLUME_DOWN );
        
        HEADPHONE_VOLUME_UP = new DigitalInput( HEADPHONE_VOLUME_UP__DigitalInput__, this );
        m_DigitalInputList.Add( HEADPHONE_VOLUME_UP__DigitalInput__, HEADPHONE_VOLUME_UP );
        
        HEADPHONE_VOLUME_DOWN = new DigitalInput( HEADPHONE_VOLUME_DOWN__DigitalInput__, this );
        m_DigitalInputList.Add( HEADPHONE_VOLUME_DOWN__DigitalInput__, HEADPHONE_VOLUME_DOWN );
        
        MUTE_ON = new DigitalInput( MUTE_ON__DigitalInput__, this );
        m_DigitalInputList.Add( MUTE_ON__DigitalInput__, MUTE_ON );
        
        MUTE_OFF = new DigitalInput( MUTE_OFF__DigitalInput__, this );
        m_DigitalInputList.Add( MUTE_OFF__DigitalInput__, MUTE_OFF );
        
        MUTE_TX_ON = new DigitalInput( MUTE_TX_ON__DigitalInput__, this );
        m_DigitalInputList.Add( MUTE_TX_ON__DigitalInput__, MUTE_TX_ON );
        
        MUTE_TX_OFF = new DigitalInput( MUTE_TX_OFF__DigitalInput__, this );
        m_DigitalInputList.Add( MUTE_TX_OFF__DigitalInput__, MUTE_TX_OFF );
        
        RELAY_1_ON = new DigitalInput( RELAY_1_ON__DigitalInput__, this );
        m_DigitalInputList.Add( RELAY_1_ON__DigitalInput__, RELAY_1_ON );
        
        RELAY_1_OFF = new DigitalInput( RELAY_1_OFF__DigitalInput__, this );
        m_DigitalInputList.Add( RELAY_1_OFF__DigitalInput__, RELAY_1_OFF );
        
        RELAY_2_ON = new DigitalInput( RELAY_2_ON__DigitalInput__, this );
        m_DigitalInputList.Add( RELAY_2_ON__DigitalInput__, RELAY_2_ON );
        
        RELAY_2_OFF = new DigitalInput( RELAY_2_OFF__DigitalInput__, this );
        m_DigitalInputList.Add( RELAY_2_OFF__DigitalInput__, RELAY_2_OFF );
        
        CONNECTED = new DigitalOutput( CONNECTED__DigitalOutput__, this );
        m_DigitalOutputList.Add( CONNECTED__DigitalOutput__, CONNECTED );
        
        ONLINE_FB = new DigitalOutput( ONLINE_FB__DigitalOutput__, this );
        m_DigitalOutputList.Add( ONLINE_FB__DigitalOutput__, ONLINE_FB );
        
        RXMUTE = new DigitalOutput( RXMUTE__DigitalOutput__, this );
        m_DigitalOutputList.Add( RXMUTE__DigitalOutput__, RXMUTE );
        
        TXDISABLED = new DigitalOutput( TXDISABLED__DigitalOutput__, this );
        m_DigitalOutputList.Add( TXDISABLED__DigitalOutput__, TXDISABLED );
        
        TXAUDIOSTATE = new DigitalOutput( TXAUDIOSTATE__DigitalOutput__, this );
        m_DigitalOutputList.Add( TXAUDIOSTATE__DigitalOutput__, TXAUDIOSTATE );
        
        RXAUDIOSTATE = new DigitalOutput( RXAUDIOSTATE__DigitalOutput__, this );
        m_DigitalOutputList.Add( RXAUDIOSTATE__DigitalOutput__, RXAUDIOSTATE );
        
        SWITCH_BY_ID = new AnalogInput( SWITCH_BY_ID__AnalogSerialInput__, this );
        m_AnalogInputList.Add( SWITCH_BY_ID__AnalogSerialInput__, SWITCH_BY_ID );
        
        VOLUME = new AnalogInput( VOLUME__AnalogSerialInput__, this );
        m_AnalogInputList.Add( VOLUME__AnalogSerialInput__, VOLUME );
        
        HEADPHONE_VOLUME = new AnalogInput( HEADPHONE_VOLUME__AnalogSerialInput__, this );
        m_AnalogInputList.Add( HEADPHONE_VOLUME__AnalogSerialInput__, HEADPHONE_VOLUME );
        
        TXSTREAM = new AnalogOutput( TXSTREAM__AnalogSerialOutput__, this );
        m_AnalogOutputList.Add( TXSTREAM__AnalogSerialOutput__, TXSTREAM );
        
        RXSTREAM = new AnalogOutput( RXSTREAM__AnalogSerialOutput__, this );
        m_AnalogOutputList.Add( RXSTREAM__AnalogSerialOutput__, RXSTREAM );
        
        LINEOUTVOL = new AnalogOutput( LINEOUTVOL__AnalogSerialOutput__, this );
        m_AnalogOutputList.Add( LINEOUTVOL__AnalogSerialOutput__, LINEOUTVOL );
        
        HEADPHONEVOL = new AnalogOutput( HEADPHONEVOL__AnalogSerialOutput__, this );
        m_AnalogOutputList.Add( HEADPHONEVOL__AnalogSerialOutput__, HEADPHONEVOL );
        
        // The serial input accepts up to 255 characters, and that text is what
        // SWITCH_BY_IP_OnChange_15 forwards.
        SWITCH_BY_IP = new StringInput( SWITCH_BY_IP__AnalogSerialInput__, 255, this );
        m_StringInputList.Add( SWITCH_BY_IP__AnalogSerialInput__, SWITCH_BY_IP );
        
        DEVICE_NAME = new StringOutput( DEVICE_NAME__AnalogSerialOutput__, this );
        m_StringOutputList.Add( DEVICE_NAME__AnalogSerialOutput__, DEVICE_NAME );
        
        RESOLUTION = new StringOutput( RESOLUTION__AnalogSerialOutput__, this );
        m_StringOutputList.Add( RESOLUTION__AnalogSerialOutput__, RESOLUTION );
        
        IP_ADDRESS = new StringParameter( IP_ADDRESS__Parameter__, this );
        m_ParameterList.Add( IP_ADDRESS__Parameter__, IP_ADDRESS );
        
        // The wait delegate must exist before FunctionMain passes it to CreateWait.
        __SPLS_TMPVAR__WAITLABEL_8___Callback = new WaitFunction( __SPLS_TMPVAR__WAITLABEL_8___CallbackFn );
        
        
        
        // Handlers are added only for push on digital inputs and for change on analog and serial
        // inputs, so digital releases never produce a command.
        VOLUME_UP.OnDigitalPush.Add( new InputChangeHandlerWrapper( VOLUME_UP_OnPush_0, false ) );
        VOLUME_DOWN.OnDigitalPush.Add( new InputChangeHandlerWrapper( VOLUME_DOWN_OnPush_1, false ) );
        HEADPHONE_VOLUME_UP.OnDigitalPush.Add( new InputChangeHandlerWrapper( HEADPHONE_VOLUME_UP_OnPush_2, false ) );
        HEADPHONE_VOLUME_DOWN.OnDigitalPush.Add( new InputChangeHandlerWrapper( HEADPHONE_VOLUME_DOWN_OnPush_3, false ) );
        MUTE_ON.OnDigitalPush.Add( new InputChangeHandlerWrapper( MUTE_ON_OnPush_4, false ) );
        MUTE_OFF.OnDigitalPush.Add( new InputChangeHandlerWrapper( MUTE_OFF_OnPush_5, false ) );
        MUTE_TX_ON.OnDigitalPush.Add( new InputChangeHandlerWrapper( MUTE_TX_ON_OnPush_6, false ) );
        MUTE_TX_OFF.OnDigitalPush.Add( new InputChangeHandlerWrapper( MUTE_TX_OFF_OnPush_7, false ) );
        RELAY_1_ON.OnDigitalPush.Add( new InputChangeHandlerWrapper( RELAY_1_ON_OnPush_8, false ) );
        RELAY_1_OFF.OnDigitalPush.Add( new InputChangeHandlerWrapper( RELAY_1_OFF_OnPush_9, false ) );
        RELAY_2_ON.OnDigitalPush.Add( new InputChangeHandlerWrapper( RELAY_2_ON_OnPush_10, false ) );
        RELAY_2_OFF.OnDigitalPush.Add( new InputChangeHandlerWrapper( RELAY_2_OFF_OnPush_11, false ) );
        SWITCH_BY_ID.OnAnalogChange.Add( new InputChangeHandlerWrapper( SWITCH_BY_ID_OnChange_12, false ) );
        VOLUME.OnAnalogChange.Add( new InputChangeHandlerWrapper( VOLUME_OnChange_13, false ) );
        HEADPHONE_VOLUME.OnAnalogChange.Add( new InputChangeHandlerWrapper( HEADPHONE_VOLUME_OnChange_14, false ) );
        SWITCH_BY_IP.OnSerialChange.Add( new InputChangeHandlerWrapper( SWITCH_BY_IP_OnChange_15, false ) );
        
        // Fills in the attribute list for the empty NVRAM structure before it is exposed through
        // the base class's NVRAM member.
        _SplusNVRAM.PopulateCustomAttributeList( true );
        
        NVRAM = _SplusNVRAM;
        
    }
    
    public override void LogosSimplSharpInitialize()
    {
        // The only place DEV is assigned; no other member in this class creates or replaces it.
        DEV  = new DalraNo.PELSABEX_N_Command_Device();
    }
    
    /// <summary>
    /// Passes the instance name, reference ID and string encoding straight to SplusObject; all
    /// setup happens in the initialize overrides instead.
    /// </summary>
    public UserModuleClass_CALLABEX_PELSABEX_AUDIO_TRANSCEIVER ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
    
    
    
    
    /// <summary>
    /// Signal indices: the digital inputs run from 0 to 11 in declaration order. Analog and serial
    /// inputs share one numbering, with analog inputs at 0 to 2 and the serial input at 3. Analog
    /// and string outputs also share one, with analog outputs at 0 to 3 and string outputs at 4 and
    /// 5. Each value is the key under which LogosSplusInitialize registers that signal.
    /// </summary>
    const uint VOLUME_UP__DigitalInput__ = 0;
    const uint VOLUME_DOWN__DigitalInput__ = 1;
    const uint HEADPHONE_VOLUME_UP__DigitalInput__ = 2;
    const uint HEADPHONE_VOLUME_DOWN__DigitalInput__ = 3;
    const uint MUTE_ON__DigitalInput__ = 4;
    const uint MUTE_OFF__DigitalInput__ = 5;
    const uint MUTE_TX_ON__DigitalInput__ = 6;
    const uint MUTE_TX_OFF__DigitalInput__ = 7;
    const uint RELAY_1_ON__DigitalInput__ = 8;
    const uint RELAY_1_OFF__DigitalInput__ = 9;
    const uint RELAY_2_ON__DigitalInput__ = 10;
    const uint RELAY_2_OFF__DigitalInput__ = 11;
    const uint SWITCH_BY_ID__AnalogSerialInput__ = 0;
    const uint VOLUME__AnalogSerialInput__ = 1;
    const uint HEADPHONE_VOLUME__AnalogSerialInput__ = 2;
    const uint SWITCH_BY_IP__AnalogSerialInput__ = 3;
    /// <summary>
    /// Digital outputs have their own numbering, starting again at 0.
    /// </summary>
    const uint CONNECTED__DigitalOutput__ = 0;
    const uint ONLINE_FB__DigitalOutput__ = 1;
    const uint RXMUTE__DigitalOutput__ = 2;
    const uint TXDISABLED__DigitalOutput__ = 3;
    const uint TXAUDIOSTATE__DigitalOutput__ = 4;
    const uint RXAUDIOSTATE__DigitalOutput__ = 5;
    const uint TXSTREAM__AnalogSerialOutput__ = 0;
    const uint RXSTREAM__AnalogSerialOutput__ = 1;
    const uint LINEOUTVOL__AnalogSerialOutput__ = 2;
    const uint HEADPHONEVOL__AnalogSerialOutput__ = 3;
    const uint DEVICE_NAME__AnalogSerialOutput__ = 4;
    const uint RESOLUTION__AnalogSerialOutput__ = 5;
    /// <summary>
    /// The parameter has its own index, 10, separate from the signal numbering above.
    /// </summary>
    const uint IP_ADDRESS__Parameter__ = 10;
    StringParameter IP_ADDRESS;
    private WaitFunction __SPLS_TMPVAR__WAITLABEL_8___Callback;
    
    // Number of analog inputs: 3
    // Number of analog/serial outputs: 6
    // Number of digital inputs: 12
    // Number of digital outputs: 6
    // Number of serial inputs: 1
    // Number of serial outputs: 2
    // Number of timelines: 0
    // Number of Waits: 1
    // Number of StringInputChangeHandlers: 0
    // Number of InputChangeHandlers: 16
    // Number of TimelineChangeHandlers: 0
    // Number of ButtonPushHandlers: 0
    // Number of ButtonHoldHandlers: 0
    // Number of ButtonReleaseHandlers: 0
    // Number of ButtonStateChangeHandlers: 0
    
    [SplusStructAttribute(-1, true, false)]
    public class SplusNVRAM : SplusStructureBase
    {
    public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
    }
    
    /// <summary>
    /// Null until LogosSplusInitialize creates it and assigns it to NVRAM.
    /// </summary>
    SplusNVRAM _SplusNVRAM = null;
    
    /// <summary>
    /// Returns 1 for null and 0 otherwise, giving an int rather than a bool so it fits
    /// integer-style conditions.
    /// </summary>
    public int IsNull( object obj )
        { return (obj == null) ? 1 : 0; }
    
    
    /// <summary>
    /// Thin wrapper over CEvent: its new members hide the base ones and turn each bool result into
    /// 1 or 0, while Close simply passes through.
    /// </summary>
    public class __CEvent__ : CEvent
    {
        public __CEvent__() : base() {}
        
        
        public new void Close()
        {
            base.Close();
        }
        
            
        /// <summary>
        /// 1 when the base Reset reports success, 0 otherwise.
        /// </summary>
        public new int Reset()
        {
            return base.Reset() ? 1 : 0;
        }
        
            
        /// <summary>
        /// 1 when the base Set reports success, 0 otherwise.
        /// </summary>
        public new int Set()
        {
            return base.Set() ? 1 : 0;
        }
        
            
        /// <summary>
        /// Returns 1 if the event was signalled within timeOutInMs milliseconds, otherwise 0.
        /// </summary>
        public new int Wait( int timeOutInMs )
        {
            return base.Wait( timeOutInMs ) ? 1 : 0;
        }
        
    }
    
    /// <summary>
    /// Same int-returning wrapper pattern, applied to CMutex; Close and ReleaseMutex pass straight
    /// through to the base.
    /// </summary>
    public class __CMutex__ : CMutex
    {
        public __CMutex__() : base() {}
        
        
        public new void Close()
        {
            base.Close();
        }
        
            
        public new void ReleaseMutex()
        {
            base.ReleaseMutex();
        }
        
            
        /// <summary>
        /// 1 when the base call acquired the mutex, 0 when it did not.
        /// </summary>
        public new int WaitForMutex()
        {
            return base.WaitForMutex() ? 1 : 0;
        }
        
    }
    
}
}
