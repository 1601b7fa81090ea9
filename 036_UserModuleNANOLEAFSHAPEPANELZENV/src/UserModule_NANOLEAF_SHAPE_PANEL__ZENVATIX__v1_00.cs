/*
 * Connects a control system's signals to one NanoleafShapePanel object held in G_NANOLEAFPANEL.
 * Pushes and analog changes on the module's inputs become method calls on that object, and
 * callbacks the object raises drive the module's feedback outputs. LogosSplusInitialize builds and
 * registers the inputs, outputs and parameters and attaches the input handlers,
 * LogosSimplSharpInitialize creates the panel object, and FunctionMain waits for initialisation
 * and then gives the panel ten callback delegates. The panel object receives the module-ID
 * parameter and the MACADDRESS string only when CONNECT is pushed. Scene recall depends on shared
 * state: the scene-list callback fills the 50 SCENENAME outputs, and a push on RECALLSCENE n
 * recalls the name that SCENENAME n holds at that moment.
 */
using System;
using Crestron.SimplSharp;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;
using Zenvatix.SimplSharp.Nanoleaf;
using Zenvatix.SimplSharp.Nanoleaf.Common;

namespace UserModule_NANOLEAF_SHAPE_PANEL__ZENVATIX__V1_00
{
	/// <summary>
	/// Each instance owns one panel object. Input handlers turn signal events into panel calls, and
	/// the public ON... methods are the delegate targets that the panel object invokes to update
	/// outputs.
	/// </summary>
	public class UserModuleClass_NANOLEAF_SHAPE_PANEL__ZENVATIX__V1_00 : Crestron.Logos.SplusObjects.SplusObject
	{
		/// <summary>
		/// Returns an integer, 1 for null and 0 otherwise, instead of a bool, which fits the 1/0
		/// truth values that the wrapper classes below also use.
		/// </summary>
		public int IsNull( object obj )
		{ return (obj == null) ? 1 : 0; }
		
		/// <summary>
		/// Because it is static, a single lock object is shared by every instance of this module
		/// class in the process, not one per instance.
		/// </summary>
		private static CCriticalSection g_criticalSection = new CCriticalSection();
		
		/// <summary>
		/// Passes calls through to CEvent but turns its bool results into 1 or 0. For example, a
		/// Wait that returns false yields 0, and a successful Set yields 1.
		/// </summary>
		public class __CEvent__ : CEvent
	    {
	        public __CEvent__() {}

	        public void Close() { base.Close(); }

	        public int Reset()
	        { return base.Reset() ? 1 : 0; }

	        public int Set()
	        { return base.Set() ? 1 : 0; }

	        public int Wait( int timeOutInMs )
	        { return base.Wait( timeOutInMs ) ? 1 : 0; }
	    }

	    /// <summary>
	    /// Passes calls through to CMutex and turns the bool result of WaitForMutex into 1 or 0,
	    /// the same way the event wrapper does.
	    /// </summary>
	    public class __CMutex__ : CMutex
	    {
	        public __CMutex__() {}

	        public void Close() { base.Close(); }

	        public void ReleaseMutex() { base.ReleaseMutex(); }

	        public int WaitForMutex()
	        { return base.WaitForMutex() ? 1 : 0; }
	    }

	    /// <summary>
	    /// CONNECT, SETON and SETOFF respond only to pushes. Their handlers are attached to
	    /// OnDigitalPush and nothing is attached for releases.
	    /// </summary>
	    Crestron.Logos.SplusObjects.DigitalInput CONNECT;
	    Crestron.Logos.SplusObjects.DigitalInput SETON;
	    Crestron.Logos.SplusObjects.DigitalInput SETOFF;
	    /// <summary>
	    /// These five analog inputs are forwarded unchanged. Each change handler casts UshortValue
	    /// to ushort and passes it on, with no scaling or limiting done here.
	    /// </summary>
	    Crestron.Logos.SplusObjects.AnalogInput BRIGHTNESS__POUND__;
	    Crestron.Logos.SplusObjects.AnalogInput BRIGHTNESSFADESECS__POUND__;
	    Crestron.Logos.SplusObjects.AnalogInput COLOURTEMPK__POUND__;
	    Crestron.Logos.SplusObjects.AnalogInput HUE__POUND__;
	    Crestron.Logos.SplusObjects.AnalogInput SATURATION__POUND__;
	    /// <summary>
	    /// Fifty scene-recall inputs addressed from 1 to 50. Input n is paired with SCENENAME n by
	    /// index in RECALLSCENE_OnPush_8.
	    /// </summary>
	    InOutArray<DigitalInput> RECALLSCENE;
	    /// <summary>
	    /// ISON and ISOFF are written as a complementary pair by ONPANELSTATUS, so they never show
	    /// the same value after that method runs.
	    /// </summary>
	    Crestron.Logos.SplusObjects.DigitalOutput ISCONNECTED;
	    Crestron.Logos.SplusObjects.DigitalOutput ISON;
	    Crestron.Logos.SplusObjects.DigitalOutput ISOFF;
	    /// <summary>
	    /// The six gesture outputs idle at 0 and are pulsed to 1 and back to 0 by ONPANELGESTURE,
	    /// one output per gesture code.
	    /// </summary>
	    Crestron.Logos.SplusObjects.DigitalOutput GESTURESINGLETAP;
	    Crestron.Logos.SplusObjects.DigitalOutput GESTUREDOUBLETAP;
	    Crestron.Logos.SplusObjects.DigitalOutput GESTURESWIPEUP;
	    Crestron.Logos.SplusObjects.DigitalOutput GESTURESWIPEDOWN;
	    Crestron.Logos.SplusObjects.DigitalOutput GESTURESWIPELEFT;
	    Crestron.Logos.SplusObjects.DigitalOutput GESTURESWIPERIGHT;
	    /// <summary>
	    /// These analog feedback outputs each mirror a single value that the panel object delivers
	    /// through its matching update callback.
	    /// </summary>
	    Crestron.Logos.SplusObjects.AnalogOutput BRIGHTNESSFB__POUND__;
	    Crestron.Logos.SplusObjects.AnalogOutput COLOURTEMPKFB__POUND__;
	    Crestron.Logos.SplusObjects.AnalogOutput HUEFB__POUND__;
	    Crestron.Logos.SplusObjects.AnalogOutput SATURATIONFB__POUND__;
	    /// <summary>
	    /// These outputs change only in ONTEMPRANGEUPDATE, which reads them from the panel object
	    /// and does not take them as callback arguments.
	    /// </summary>
	    Crestron.Logos.SplusObjects.AnalogOutput MINCOLOURTEMP__POUND__;
	    Crestron.Logos.SplusObjects.AnalogOutput MAXCOLOURTEMP__POUND__;
	    Crestron.Logos.SplusObjects.StringOutput CURRENTSCENE;
	    /// <summary>
	    /// Fifty scene-name outputs addressed from 1 to 50. ONSCENELISTUPDATE writes them, and
	    /// RECALLSCENE_OnPush_8 reads them back as the name to recall.
	    /// </summary>
	    InOutArray<StringOutput> SCENENAME;
	    /// <summary>
	    /// Both parameters are read only in the CONNECT handler, where they are passed to
	    /// Initialise.
	    /// </summary>
	    UShortParameter ACCOUNTMODULEID;
	    StringParameter MACADDRESS;
	    /// <summary>
	    /// This object is created in LogosSimplSharpInitialize and shared by every handler and
	    /// callback in this class.
	    /// </summary>
	    Zenvatix.SimplSharp.Nanoleaf.NanoleafShapePanel G_NANOLEAFPANEL;

	    /// <summary>
	    /// Each push calls Initialise again with the current parameter values, so pushing CONNECT a
	    /// second time repeats the initialisation. An exception is routed to ObjectCatchHandler,
	    /// and ObjectFinallyHandler runs in every case.
	    /// </summary>
	    private object CONNECT_OnPush_0( Object __EventInfo__ )
	    
	        { 
	        Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
	        try
	        {
	            SplusExecutionContext __context__ = SplusThreadStartCode( __SignalEventArg__ );
	            __context__.SourceCodeLine = 103;
	            // The module-ID parameter is cast to ushort and the MACADDRESS parameter is passed
	            // in its string form.
	            G_NANOLEAFPANEL.Initialise( (ushort)( ACCOUNTMODULEID  .Value ) , MACADDRESS.ToString() ) ; 
	            
	        
	        }
	        catch ( Exception __Exception__ ) { ObjectCatchHandler ( __Exception__ ) ; }
	        finally { ObjectFinallyHandler( __SignalEventArg__ ); }
	        // The handler wrapper needs an object result, so the handler returns the module
	        // instance itself.
	        return this;
	        
	    }
	    
	
	    /// <summary>
	    /// Calls SetOn on the panel object with no arguments. ISON and ISOFF are not changed here;
	    /// they move only when the panel object reports status through ONPANELSTATUS.
	    /// </summary>
	    private object SETON_OnPush_1( Object __EventInfo__ )
	    
	        { 
	        Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
	        try
	        {
	            SplusExecutionContext __context__ = SplusThreadStartCode( __SignalEventArg__ );
	            __context__.SourceCodeLine = 108;
	            G_NANOLEAFPANEL.SetOn ( ) ; 
	            
	        
	        }
	        catch ( Exception __Exception__ ) { ObjectCatchHandler ( __Exception__ ) ; }
	        finally { ObjectFinallyHandler( __SignalEventArg__ ); }
	        return this;
	        
	    }
	    
	
	    /// <summary>
	    /// Mirrors the SETON handler by calling SetOff. ISOFF feedback comes later, from
	    /// ONPANELSTATUS.
	    /// </summary>
	    private object SETOFF_OnPush_2( Object __EventInfo__ )
	    
	        { 
	        Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
	        try
	        {
	            SplusExecutionContext __context__ = SplusThreadStartCode( __SignalEventArg__ );
	            __context__.SourceCodeLine = 113;
	            G_NANOLEAFPANEL.SetOff ( ) ; 
	            
	        
	        }
	        catch ( Exception __Exception__ ) { ObjectCatchHandler ( __Exception__ ) ; }
	        finally { ObjectFinallyHandler( __SignalEventArg__ ); }
	        return this;
	        
	    }
	    
	
	    /// <summary>
	    /// Sends the new analog value to Brightness unchanged, so a value of 75 arrives as 75.
	    /// BRIGHTNESSFB__POUND__ changes only when ONBRIGHTNESSUPDATE is called.
	    /// </summary>
	    private object BRIGHTNESS__POUND___OnChange_3( Object __EventInfo__ )
	    
	        { 
	        Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
	        try
	        {
	            SplusExecutionContext __context__ = SplusThreadStartCode( __SignalEventArg__ );
	            __context__.SourceCodeLine = 118;
	            G_NANOLEAFPANEL.Brightness ( (ushort)( BRIGHTNESS__POUND__  .UshortValue ) ) ; 
	            
	        
	        }
	        catch ( Exception __Exception__ ) { ObjectCatchHandler ( __Exception__ ) ; }
	        finally { ObjectFinallyHandler( __SignalEventArg__ ); }
	        return this;
	        
	    }
	    
	
	    /// <summary>
	    /// Passes the fade value to BrightnessFadeSecs unchanged. No feedback output exists for
	    /// this value.
	    /// </summary>
	    private object BRIGHTNESSFADESECS__POUND___OnChange_4( Object __EventInfo__ )
	    
	        { 
	        Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
	        try
	        {
	            SplusExecutionContext __context__ = SplusThreadStartCode( __SignalEventArg__ );
	            __context__.SourceCodeLine = 123;
	            G_NANOLEAFPANEL.BrightnessFadeSecs ( (ushort)( BRIGHTNESSFADESECS__POUND__  .UshortValue ) ) ; 
	            
	        
	        }
	        catch ( Exception __Exception__ ) { ObjectCatchHandler ( __Exception__ ) ; }
	        finally { ObjectFinallyHandler( __SignalEventArg__ ); }
	        return this;
	        
	    }
	    
	
	    /// <summary>
	    /// Sends the value to Temperature unchanged. MINCOLOURTEMP__POUND__ and
	    /// MAXCOLOURTEMP__POUND__ are not consulted here, so nothing holds the value inside the
	    /// reported range at this point.
	    /// </summary>
	    private object COLOURTEMPK__POUND___OnChange_5( Object __EventInfo__ )
	    
	        { 
	        Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
	        try
	        {
	            SplusExecutionContext __context__ = SplusThreadStartCode( __SignalEventArg__ );
	            __context__.SourceCodeLine = 128;
	            G_NANOLEAFPANEL.Temperature ( (ushort)( COLOURTEMPK__POUND__  .UshortValue ) ) ; 
	            
	        
	        }
	        catch ( Exception __Exception__ ) { ObjectCatchHandler ( __Exception__ ) ; }
	        finally { ObjectFinallyHandler( __SignalEventArg__ ); }
	        return this;
	        
	    }
	    
	
	    /// <summary>
	    /// Sends the value to Hue unchanged. HUEFB__POUND__ is updated only by ONHUEUPDATE.
	    /// </summary>
	    private object HUE__POUND___OnChange_6( Object __EventInfo__ )
	    
	        { 
	        Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
	        try
	        {
	            SplusExecutionContext __context__ = SplusThreadStartCode( __SignalEventArg__ );
	            __context__.SourceCodeLine = 133;
	            G_NANOLEAFPANEL.Hue ( (ushort)( HUE__POUND__  .UshortValue ) ) ; 
	            
	        
	        }
	        catch ( Exception __Exception__ ) { ObjectCatchHandler ( __Exception__ ) ; }
	        finally { ObjectFinallyHandler( __SignalEventArg__ ); }
	        return this;
	        
	    }
	    
	
	    /// <summary>
	    /// Sends the value to Saturation unchanged. SATURATIONFB__POUND__ is updated only by
	    /// ONSATURATIONUPDATE.
	    /// </summary>
	    private object SATURATION__POUND___OnChange_7( Object __EventInfo__ )
	    
	        { 
	        Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
	        try
	        {
	            SplusExecutionContext __context__ = SplusThreadStartCode( __SignalEventArg__ );
	            __context__.SourceCodeLine = 138;
	            G_NANOLEAFPANEL.Saturation ( (ushort)( SATURATION__POUND__  .UshortValue ) ) ; 
	            
	        
	        }
	        catch ( Exception __Exception__ ) { ObjectCatchHandler ( __Exception__ ) ; }
	        finally { ObjectFinallyHandler( __SignalEventArg__ ); }
	        return this;
	        
	    }
	    
	
	    /// <summary>
	    /// All 50 RECALLSCENE inputs share this one handler, so the handler has to work out which
	    /// input fired before it can choose a scene.
	    /// </summary>
	    private object RECALLSCENE_OnPush_8( Object __EventInfo__ )
	    
	        { 
	        Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
	        try
	        {
	            SplusExecutionContext __context__ = SplusThreadStartCode( __SignalEventArg__ );
	            ushort IDX = 0;
	            
	            __context__.SourceCodeLine = 144;
	            // Gets the 1-based position of the input that raised this event. For example, a
	            // push on the fourth recall input gives IDX = 4.
	            IDX = (ushort) ( Functions.GetLastModifiedArrayIndex( __SignalEventArg__ ) ) ; 
	            __context__.SourceCodeLine = 145;
	            // Reads the text currently held by the SCENENAME output at the same index and
	            // passes it to RecallScene. If that output has not been written yet, whatever it
	            // holds is passed as is.
	            G_NANOLEAFPANEL.RecallScene ( SCENENAME[ IDX ].ToString() ) ; 
	            
	            
	        }
	        catch ( Exception __Exception__ ) { ObjectCatchHandler ( __Exception__ ) ; }
	        finally { ObjectFinallyHandler( __SignalEventArg__ ); }
	        return this;
	        
	    }
	    
	
	/// <summary>
	/// A callback from the panel object. Only a status of exactly 1 counts as on. Every other
	/// value, such as 0 or 2, takes the else branch and reports off.
	/// </summary>
	public void ONPANELSTATUS ( ushort ONSTATUS ) 
        { 
        try
        {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        
        __context__.SourceCodeLine = 153;
        // With ONSTATUS = 1 this sets ISON to 1 and ISOFF to 0. With ONSTATUS = 0 it sets ISON to
        // 0 and ISOFF to 1.
        if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( ONSTATUS == 1 ))  ) ) 
            { 
            __context__.SourceCodeLine = 155;
            ISON  .Value = (ushort) ( 1 ) ; 
            __context__.SourceCodeLine = 156;
            ISOFF  .Value = (ushort) ( 0 ) ; 
            } 
        
        else 
            { 
            __context__.SourceCodeLine = 160;
            ISON  .Value = (ushort) ( 0 ) ; 
            __context__.SourceCodeLine = 161;
            ISOFF  .Value = (ushort) ( 1 ) ; 
            } 
        
        
        }
        finally { ObjectFinallyHandler(); }
        }
        
    /// <summary>
    /// Copies the reported value straight to ISCONNECTED without testing it. Unlike the input
    /// handlers there is no catch block, so an exception raised here passes back to the panel
    /// object that made the call.
    /// </summary>
    public void ONCONNECTIONUPDATE ( ushort CONNECTION ) 
        { 
        try
        {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        
        __context__.SourceCodeLine = 167;
        ISCONNECTED  .Value = (ushort) ( CONNECTION ) ; 
        
        
        }
        finally { ObjectFinallyHandler(); }
        }
        
    /// <summary>
    /// Receives no arguments and works as a notification only. It pulls the current minimum and
    /// maximum colour temperatures from the panel object, so it must run after that object has
    /// those values.
    /// </summary>
    public void ONTEMPRANGEUPDATE ( ) 
        { 
        try
        {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        
        __context__.SourceCodeLine = 172;
        MINCOLOURTEMP__POUND__  .Value = (ushort) ( G_NANOLEAFPANEL.MinColourTemp() ) ; 
        __context__.SourceCodeLine = 173;
        MAXCOLOURTEMP__POUND__  .Value = (ushort) ( G_NANOLEAFPANEL.MaxColourTemp() ) ; 
        
        
        }
        finally { ObjectFinallyHandler(); }
        }
        
    /// <summary>
    /// Turns a gesture code into a pulse on one output. Codes 0 to 5 map to single tap, double tap,
    /// swipe up, swipe down, swipe left and swipe right. Any other code matches no case and changes
    /// no output.
    /// </summary>
    public void ONPANELGESTURE ( ushort GESTURE ) 
        { 
        try
        {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        
        __context__.SourceCodeLine = 178;
        switch ( GESTURE )
    
            { 
            case ( 0 ) :
            
                {
                __context__.SourceCodeLine = 182;
                // Setting the output to 1 and then straight back to 0 makes a momentary pulse, so
                // the output returns to 0 and is ready for the next gesture.
                GESTURESINGLETAP  .Value = (ushort) ( 1 ) ; 
                __context__.SourceCodeLine = 183;
                GESTURESINGLETAP  .Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 184;
                break ; 
                }
            
            case ( 1 ) :
            
                {
                __context__.SourceCodeLine = 188;
                GESTUREDOUBLETAP  .Value = (ushort) ( 1 ) ; 
                __context__.SourceCodeLine = 189;
                GESTUREDOUBLETAP  .Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 190;
                break ; 
                }
            
            case ( 2 ) :
            
                {
                __context__.SourceCodeLine = 194;
                GESTURESWIPEUP  .Value = (ushort) ( 1 ) ; 
                __context__.SourceCodeLine = 195;
                GESTURESWIPEUP  .Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 196;
                break ; 
                }
            
            case ( 3 ) :
            
                {
                __context__.SourceCodeLine = 200;
                GESTURESWIPEDOWN  .Value = (ushort) ( 1 ) ; 
                __context__.SourceCodeLine = 201;
                GESTURESWIPEDOWN  .Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 202;
                break ; 
                }
            
            case ( 4 ) :
            
                {
                __context__.SourceCodeLine = 206;
                GESTURESWIPELEFT  .Value = (ushort) ( 1 ) ; 
                __context__.SourceCodeLine = 207;
                GESTURESWIPELEFT  .Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 208;
                break ; 
                }
            
            case ( 5 ) :
            
                {
                __context__.SourceCodeLine = 212;
                GESTURESWIPERIGHT  .Value = (ushort) ( 1 ) ; 
                __context__.SourceCodeLine = 213;
                GESTURESWIPERIGHT  .Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 214;
                break ; 
                }
            
            } 
            
        
        }
        finally { ObjectFinallyHandler(); }
        }
        
    /// <summary>
    /// IDX is used directly as the 1-based SCENENAME index. For example, IDX = 3 with the scene
    /// "Forest" sets the third scene-name output to "Forest".
    /// </summary>
    public void ONSCENELISTUPDATE ( ushort IDX , SimplSharpString SCENE ) 
        { 
        try
        {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        
        __context__.SourceCodeLine = 221;
        SCENENAME [ IDX]. UpdateValue ( SCENE.ToString() ) ; 
        
        
        }
        finally { ObjectFinallyHandler(); }
        }
        
    /// <summary>
    /// Copies the name of the active scene reported by the panel object to CURRENTSCENE. It does
    /// not match the name against SCENENAME.
    /// </summary>
    public void ONSCENECHANGE ( SimplSharpString SCENE ) 
        { 
        try
        {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        
        __context__.SourceCodeLine = 226;
        CURRENTSCENE  .UpdateValue ( SCENE.ToString() ) ; 
        
        
        }
        finally { ObjectFinallyHandler(); }
        }
        
    /// <summary>
    /// Copies the reported brightness level to BRIGHTNESSFB__POUND__ unchanged.
    /// </summary>
    public void ONBRIGHTNESSUPDATE ( ushort LEVEL ) 
        { 
        try
        {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        
        __context__.SourceCodeLine = 231;
        BRIGHTNESSFB__POUND__  .Value = (ushort) ( LEVEL ) ; 
        
        
        }
        finally { ObjectFinallyHandler(); }
        }
        
    /// <summary>
    /// Copies the reported colour temperature to COLOURTEMPKFB__POUND__ unchanged.
    /// </summary>
    public void ONTEMPERATUREUPDATE ( ushort TEMPERATURE ) 
        { 
        try
        {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        
        __context__.SourceCodeLine = 236;
        COLOURTEMPKFB__POUND__  .Value = (ushort) ( TEMPERATURE ) ; 
        
        
        }
        finally { ObjectFinallyHandler(); }
        }
        
    /// <summary>
    /// Copies the reported hue to HUEFB__POUND__ unchanged.
    /// </summary>
    public void ONHUEUPDATE ( ushort HUE ) 
        { 
        try
        {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        
        __context__.SourceCodeLine = 241;
        HUEFB__POUND__  .Value = (ushort) ( HUE ) ; 
        
        
        }
        finally { ObjectFinallyHandler(); }
        }
        
    /// <summary>
    /// Copies the reported saturation to SATURATIONFB__POUND__ unchanged.
    /// </summary>
    public void ONSATURATIONUPDATE ( ushort SATURATION ) 
        { 
        try
        {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        
        __context__.SourceCodeLine = 246;
        SATURATIONFB__POUND__  .Value = (ushort) ( SATURATION ) ; 
        
        
        }
        finally { ObjectFinallyHandler(); }
        }
        
    /// <summary>
    /// Runs once at startup. It must run after LogosSimplSharpInitialize has created
    /// G_NANOLEAFPANEL, because every statement after the wait dereferences that object.
    /// </summary>
    public override object FunctionMain (  object __obj__ ) 
        { 
        try
        {
        SplusExecutionContext __context__ = SplusFunctionMainStartCode();
        
        __context__.SourceCodeLine = 255;
        // The delegates are assigned only after initialisation is complete. Before these
        // assignments, feedback from the panel object cannot reach any output of this module.
        WaitForInitializationComplete ( ) ; 
        __context__.SourceCodeLine = 256;
        // Each assignment wraps one of this instance's methods in the delegate type the panel
        // object expects. The UShort delegates carry a single ushort, NanoleafDelegate carries
        // nothing, and the scene delegates carry strings.
        G_NANOLEAFPANEL.HandlePanelStatusUpdate = new NanoleafUShortDelegate( ONPANELSTATUS ) ; 
        __context__.SourceCodeLine = 257;
        G_NANOLEAFPANEL.HandleConnectionUpdate = new NanoleafUShortDelegate( ONCONNECTIONUPDATE ) ; 
        __context__.SourceCodeLine = 258;
        G_NANOLEAFPANEL.HandleTempRangeUpdate = new NanoleafDelegate( ONTEMPRANGEUPDATE ) ; 
        __context__.SourceCodeLine = 259;
        G_NANOLEAFPANEL.HandlePanelGesture = new NanoleafUShortDelegate( ONPANELGESTURE ) ; 
        __context__.SourceCodeLine = 260;
        G_NANOLEAFPANEL.HandleSceneListUpdate = new NanoleafSceneDelegate( ONSCENELISTUPDATE ) ; 
        __context__.SourceCodeLine = 261;
        G_NANOLEAFPANEL.HandleCurrentSceneUpdate = new NanoleafSimplSharpStringDelegate( ONSCENECHANGE ) ; 
        __context__.SourceCodeLine = 262;
        G_NANOLEAFPANEL.HandleBrightnessUpdate = new NanoleafUShortDelegate( ONBRIGHTNESSUPDATE ) ; 
        __context__.SourceCodeLine = 263;
        G_NANOLEAFPANEL.HandleColorTemperatureUpdate = new NanoleafUShortDelegate( ONTEMPERATUREUPDATE ) ; 
        __context__.SourceCodeLine = 264;
        G_NANOLEAFPANEL.HandleHueUpdate = new NanoleafUShortDelegate( ONHUEUPDATE ) ; 
        __context__.SourceCodeLine = 265;
        G_NANOLEAFPANEL.HandleSaturationUpdate = new NanoleafUShortDelegate( ONSATURATIONUPDATE ) ; 
        
        
        }
        catch ( Exception __Exception__ ) { ObjectCatchHandler ( __Exception__ ) ; }
        finally { ObjectFinallyHandler( ); }
        // Returns the argument it was given unchanged, as the override requires an object result.
        return __obj__;
        }
        
    
    /// <summary>
    /// Builds each signal object with its index constant and adds it to the list of its kind. The
    /// input handlers are attached only after every signal exists.
    /// </summary>
    public override void LogosSplusInitialize()
    {
        // The NVRAM structure is created first and only assigned to NVRAM at the end, once its
        // attribute list has been populated.
        _SplusNVRAM = new SplusNVRAM( this );
        
        CONNECT = new Crestron.Logos.SplusObjects.DigitalInput( CONNECT__DigitalInput__, this );
        m_DigitalInputList.Add( CONNECT__DigitalInput__, CONNECT );
        
        SETON = new Crestron.Logos.SplusObjects.DigitalInput( SETON__DigitalInput__, this );
        m_DigitalInputList.Add( SETON__DigitalInput__, SETON );
        
        SETOFF = new Crestron.Logos.SplusObjects.DigitalInput( SETOFF__DigitalInput__, this );
        m_DigitalInputList.Add( SETOFF__DigitalInput__, SETOFF );
        
        // The array is 1-based, so the loop fills slots i+1 from 1 to 50 and gives them digital
        // input numbers RECALLSCENE__DigitalInput__ + i, which are 3 to 52, placed after CONNECT,
        // SETON and SETOFF at 0 to 2.
        RECALLSCENE = new InOutArray<DigitalInput>( 50, this );
        for( uint i = 0; i < 50; i++ )
        {
            // This constructor also receives the array's base index, in addition to the element's
            // own number.
            RECALLSCENE[i+1] = new Crestron.Logos.SplusObjects.DigitalInput( RECALLSCENE__DigitalInput__ + i, RECALLSCENE__DigitalInput__, this );
            m_DigitalInputList.Add( RECALLSCENE__DigitalInput__ + i, RECALLSCENE[i+1] );
        }
        
        ISCONNECTED = new Crestron.Logos.SplusObjects.DigitalOutput( ISCONNECTED__DigitalOutput__, this );
        m_DigitalOutputList.Add( ISCONNECTED__DigitalOutput__, ISCONNECTED );
        
        ISON = new Crestron.Logos.SplusObjects.DigitalOutput( ISON__DigitalOutput__, this );
        m_DigitalOutputList.Add( ISON__DigitalOutput__, ISON );
        
        ISOFF = new Crestron.Logos.SplusObjects.DigitalOutput( ISOFF__DigitalOutput__, this );
        m_DigitalOutputList.Add( ISOFF__DigitalOutput__, ISOFF );
        
        GESTURESINGLETAP = new Crestron.Logos.SplusObjects.DigitalOutput( GESTURESINGLETAP__DigitalOutput__, this );
        m_DigitalOutputList.Add( GESTURESINGLETAP__DigitalOutput__, GESTURESINGLETAP );
        
        GESTUREDOUBLETAP = new Crestron.Logos.SplusObjects.DigitalOutput( GESTUREDOUBLETAP__DigitalOutput__, this );
        m_DigitalOutputList.Add( GESTUREDOUBLETAP__DigitalOutput__, GESTUREDOUBLETAP );
        
        GESTURESWIPEUP = new Crestron.Logos.SplusObjects.DigitalOutput( GESTURESWIPEUP__DigitalOutput__, this );
        m_DigitalOutputList.Add( GESTURESWIPEUP__DigitalOutput__, GESTURESWIPEUP );
        
        GESTURESWIPEDOWN = new Crestron.Logos.SplusObjects.DigitalOutput( GESTURESWIPEDOWN__DigitalOutput__, this );
        m_DigitalOutputList.Add( GESTURESWIPEDOWN__DigitalOutput__, GESTURESWIPEDOWN );
        
        GESTURESWIPELEFT = new Crestron.Logos.SplusObjects.DigitalOutput( GESTURESWIPELEFT__DigitalOutput__, this );
        m_DigitalOutputList.Add( GESTURESWIPELEFT__DigitalOutput__, GESTURESWIPELEFT );
        
        GESTURESWIPERIGHT = new Crestron.Logos.SplusObjects.DigitalOutput( GESTURESWIPERIGHT__DigitalOutput__, this );
        m_DigitalOutputList.Add( GESTURESWIPERIGHT__DigitalOutput__, GESTURESWIPERIGHT );
        
        BRIGHTNESS__POUND__ = new Crestron.Logos.SplusObjects.AnalogInput( BRIGHTNESS__POUND____AnalogSerialInput__, this );
        m_AnalogInputList.Add( BRIGHTNESS__POUND____AnalogSerialInput__, BRIGHTNESS__POUND__ );
        
        BRIGHTNESSFADESECS__POUND__ = new Crestron.Logos.SplusObjects.AnalogInput( BRIGHTNESSFADESECS__POUND____AnalogSerialInput__, this );
        m_AnalogInputList.Add( BRIGHTNESSFADESECS__POUND____AnalogSerialInput__, BRIGHTNESSFADESECS__POUND__ );
        
        COLOURTEMPK__POUND__ = new Crestron.Logos.SplusObjects.AnalogInput( COLOURTEMPK__POUND____AnalogSerialInput__, this );
        m_AnalogInputList.Add( COLOURTEMPK__POUND____AnalogSerialInput__, COLOURTEMPK__POUND__ );
        
        HUE__POUND__ = new Crestron.Logos.SplusObjects.AnalogInput( HUE__POUND____AnalogSerialInput__, this );
        m_AnalogInputList.Add( HUE__POUND____AnalogSerialInput__, HUE__POUND__ );
        
        SATURATION__POUND__ = new Crestron.Logos.SplusObjects.AnalogInput( SATURATION__POUND____AnalogSerialInput__, this );
        m_AnalogInputList.Add( SATURATION__POUND____AnalogSerialInput__, SATURATION__POUND__ );
        
        BRIGHTNESSFB__POUND__ = new Crestron.Logos.SplusObjects.AnalogOutput( BRIGHTNESSFB__POUND____AnalogSerialOutput__, this );
        m_AnalogOutputList.Add( BRIGHTNESSFB__POUND____AnalogSerialOutput__, BRIGHTNESSFB__POUND__ );
        
        COLOURTEMPKFB__POUND__ = new Crestron.Logos.SplusObjects.AnalogOutput( COLOURTEMPKFB__POUND____AnalogSerialOutput__, this );
        m_AnalogOutputList.Add( COLOURTEMPKFB__POUND____AnalogSerialOutput__, COLOURTEMPKFB__POUND__ );
        
        HUEFB__POUND__ = new Crestron.Logos.SplusObjects.AnalogOutput( HUEFB__POUND____AnalogSerialOutput__, this );
        m_AnalogOutputList.Add( HUEFB__POUND____AnalogSerialOutput__, HUEFB__POUND__ );
        
        SATURATIONFB__POUND__ = new Crestron.Logos.SplusObjects.AnalogOutput( SATURATIONFB__POUND____AnalogSerialOutput__, this );
        m_AnalogOutputList.Add( SATURATIONFB__POUND____AnalogSerialOutput__, SATURATIONFB__POUND__ );
        
        MINCOLOURTEMP__POUND__ = new Crestron.Logos.SplusObjects.AnalogOutput( MINCOLOURTEMP__POUND____AnalogSerialOutput__, this );
        m_AnalogOutputList.Add( MINCOLOURTEMP__POUND____AnalogSerialOutput__, MINCOLOURTEMP__POUND__ );
        
        MAXCOLOURTEMP__POUND__ = new Crestron.Logos.SplusObjects.AnalogOutput( MAXCOLOURTEMP__POUND____AnalogSerialOutput__, this );
        m_AnalogOutputList.Add( MAXCOLOURTEMP__POUND____AnalogSerialOutput__, MAXCOLOURTEMP__POUND__ );
        
        CURRENTSCENE = new Crestron.Logos.SplusObjects.StringOutput( CURRENTSCENE__AnalogSerialOutput__, this );
        m_StringOutputList.Add( CURRENTSCENE__AnalogSerialOutput__, CURRENTSCENE );
        
        // Scene-name outputs are numbered from SCENENAME__AnalogSerialOutput__ (7), so slots 1 to
        // 50 use numbers 7 to 56, following CURRENTSCENE at 6.
        SCENENAME = new InOutArray<StringOutput>( 50, this );
        for( uint i = 0; i < 50; i++ )
        {
            SCENENAME[i+1] = new Crestron.Logos.SplusObjects.StringOutput( SCENENAME__AnalogSerialOutput__ + i, this );
            m_StringOutputList.Add( SCENENAME__AnalogSerialOutput__ + i, SCENENAME[i+1] );
        }
        
        ACCOUNTMODULEID = new Crestron.Logos.SplusObjects.UShortParameter( ACCOUNTMODULEID__Parameter__, this );
        m_ParameterList.Add( ACCOUNTMODULEID__Parameter__, ACCOUNTMODULEID );
        
        MACADDRESS = new Crestron.Logos.SplusObjects.StringParameter( MACADDRESS__Parameter__, this );
        m_ParameterList.Add( MACADDRESS__Parameter__, MACADDRESS );
        
        
        // Each handler is wrapped with a false flag and added to the signal's push or
        // analog-change list. Pushes on CONNECT, SETON and SETOFF reach only these handlers.
        CONNECT.OnDigitalPush.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( CONNECT_OnPush_0, false ) );
        SETON.OnDigitalPush.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( SETON_OnPush_1, false ) );
        SETOFF.OnDigitalPush.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( SETOFF_OnPush_2, false ) );
        BRIGHTNESS__POUND__.OnAnalogChange.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( BRIGHTNESS__POUND___OnChange_3, false ) );
        BRIGHTNESSFADESECS__POUND__.OnAnalogChange.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( BRIGHTNESSFADESECS__POUND___OnChange_4, false ) );
        COLOURTEMPK__POUND__.OnAnalogChange.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( COLOURTEMPK__POUND___OnChange_5, false ) );
        HUE__POUND__.OnAnalogChange.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( HUE__POUND___OnChange_6, false ) );
        SATURATION__POUND__.OnAnalogChange.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( SATURATION__POUND___OnChange_7, false ) );
        // The same handler is added to each of the 50 recall inputs. It tells them apart with
        // GetLastModifiedArrayIndex.
        for( uint i = 0; i < 50; i++ )
            RECALLSCENE[i+1].OnDigitalPush.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( RECALLSCENE_OnPush_8, false ) );
            
        
        // SplusNVRAM declares no fields, so no values from this module are kept in non-volatile
        // memory.
        _SplusNVRAM.PopulateCustomAttributeList( true );
        
        NVRAM = _SplusNVRAM;
        
    }
    
    /// <summary>
    /// Creates the panel object with no arguments. Its connection details arrive only later, when
    /// CONNECT calls Initialise.
    /// </summary>
    public override void LogosSimplSharpInitialize()
    {
        G_NANOLEAFPANEL  = new Zenvatix.SimplSharp.Nanoleaf.NanoleafShapePanel();
        
        
    }
    
    /// <summary>
    /// Passes the instance name, reference ID and string encoding to the SplusObject base and does
    /// nothing else.
    /// </summary>
    public UserModuleClass_NANOLEAF_SHAPE_PANEL__ZENVATIX__V1_00 ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
    
    
    /// <summary>
    /// Digital inputs, digital outputs, analog/serial inputs, analog/serial outputs and parameters
    /// each have their own numbering from 0, which is why several constants share the same value.
    /// </summary>
    const uint CONNECT__DigitalInput__ = 0;
    const uint SETON__DigitalInput__ = 1;
    const uint SETOFF__DigitalInput__ = 2;
    const uint BRIGHTNESS__POUND____AnalogSerialInput__ = 0;
    const uint BRIGHTNESSFADESECS__POUND____AnalogSerialInput__ = 1;
    const uint COLOURTEMPK__POUND____AnalogSerialInput__ = 2;
    const uint HUE__POUND____AnalogSerialInput__ = 3;
    const uint SATURATION__POUND____AnalogSerialInput__ = 4;
    /// <summary>
    /// Recall inputs start at 3, directly after the three single digital inputs. Changing this
    /// value moves all 50 recall inputs.
    /// </summary>
    const uint RECALLSCENE__DigitalInput__ = 3;
    const uint ISCONNECTED__DigitalOutput__ = 0;
    const uint ISON__DigitalOutput__ = 1;
    const uint ISOFF__DigitalOutput__ = 2;
    const uint GESTURESINGLETAP__DigitalOutput__ = 3;
    const uint GESTUREDOUBLETAP__DigitalOutput__ = 4;
    const uint GESTURESWIPEUP__DigitalOutput__ = 5;
    const uint GESTURESWIPEDOWN__DigitalOutput__ = 6;
    const uint GESTURESWIPELEFT__DigitalOutput__ = 7;
    const uint GESTURESWIPERIGHT__DigitalOutput__ = 8;
    const uint BRIGHTNESSFB__POUND____AnalogSerialOutput__ = 0;
    const uint COLOURTEMPKFB__POUND____AnalogSerialOutput__ = 1;
    const uint HUEFB__POUND____AnalogSerialOutput__ = 2;
    const uint SATURATIONFB__POUND____AnalogSerialOutput__ = 3;
    const uint MINCOLOURTEMP__POUND____AnalogSerialOutput__ = 4;
    const uint MAXCOLOURTEMP__POUND____AnalogSerialOutput__ = 5;
    /// <summary>
    /// Analog and string outputs share one numbering: the six analog feedback outputs take 0 to 5,
    /// CURRENTSCENE takes 6 and SCENENAME starts at 7.
    /// </summary>
    const uint CURRENTSCENE__AnalogSerialOutput__ = 6;
    const uint SCENENAME__AnalogSerialOutput__ = 7;
    /// <summary>
    /// The two parameters are numbered 10 and 11, in a separate numbering from the inputs and
    /// outputs.
    /// </summary>
    const uint ACCOUNTMODULEID__Parameter__ = 10;
    const uint MACADDRESS__Parameter__ = 11;
    
    /// <summary>
    /// An empty structure. Its attribute and base class let the runtime treat it as the module's
    /// NVRAM block, although it holds no members.
    /// </summary>
    [SplusStructAttribute(-1, true, false)]
    public class SplusNVRAM : SplusStructureBase
    {
    
        public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
        
        
    }
    
    /// <summary>
    /// Stays null until LogosSplusInitialize replaces it, and that method also stores it in NVRAM.
    /// </summary>
    SplusNVRAM _SplusNVRAM = null;
    
}

}
