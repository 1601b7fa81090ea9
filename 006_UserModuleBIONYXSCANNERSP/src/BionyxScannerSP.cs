/*
 * Connects a biometric scanner engine object (`callerioBionyx.EBScan`) to SIMPL+ signals.
 * `FunctionMain` fills the engine's ID, serial and door-function name list from module parameters,
 * then attaches three engine callbacks. A push on `INIT` calls the engine's `Init`, and the
 * `Initialized` callback raises `INIT_FB`. `LastScanTriggered` copies the user name, user ID and
 * finger index to outputs. `ActionTriggered` restarts a short wait whose callback, holding
 * `FNP_SYNC`, reads codes from `GetAction` until it returns 0 and pulses one output per code.
 */
#region Using Statement
using System;
using Crestron.SimplSharp;                          	// For Basic SIMPL# Classes
using Crestron.Logos.SplusObjects;
using callerioBionyx;
using Crestron.Logos.SplusLibrary;
#endregion

namespace UserModule_BIONYXSCANNERSP
{
	public class UserModuleClass_BIONYXSCANNERSP : SplusObject
	{
		#region Contructor
		/// <summary>
		/// Only passes the instance name, reference ID and string encoding to `SplusObject`;
		/// signals and the engine are built later in the two `Logos*Initialize` overrides.
		/// </summary>
		public UserModuleClass_BIONYXSCANNERSP(string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType) : base(InstanceName, ReferenceID, nEncodingType) {}
	#pragma warning restore 109
		#endregion
		
		/// <summary>
		/// Gives a null test as an integer flag: 1 when `obj` is null, otherwise 0.
		/// </summary>
		public int IsNull(Object obj) { return (obj == null) ? 1 : 0;}
		
		public void FNINITIALIZED ( )  // triggered on EBSP on_init()
			{
			try
			{
				SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
				
				__context__.SourceCodeLine = 43;
				// `INIT_FB` is set to 1 here and nowhere in this class is it set back to 0.
				INIT_FB  .Value = (ushort) ( 1 ) ; 
			}
			finally
			{
				ObjectFinallyHandler();
			}
			}
			
		/// <summary>
		/// Runs when the engine reports a completed scan, and moves its three values into the
		/// working fields and then onto the outputs.
		/// </summary>
		public void FNLASTSCANTRIGGERED ( SimplSharpString USERNAME , SimplSharpString USERID , short FINGERIX )  // triggered on EBSCan LastScanTriggered
			{
			try
			{
				SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
				
				__context__.SourceCodeLine = 47;
				// `WLASTUSERNAME` is built with room for 20 ASCII characters and `WLASTUSERID` for
				// 10.
				WLASTUSERNAME = (CrestronString) ( USERNAME.ToString() ) ; 
				__context__.SourceCodeLine = 47;
				LASTUSERNAME  .UpdateValue ( WLASTUSERNAME  ) ; 
				__context__.SourceCodeLine = 48;
				WLASTUSERID = (CrestronString) ( USERID.ToString() ) ; 
				__context__.SourceCodeLine = 48;
				LASTUSERID  .UpdateValue ( WLASTUSERID  ) ; 
				__context__.SourceCodeLine = 49;
				WLASTFINGERIX = (short) ( FINGERIX ) ; 
				__context__.SourceCodeLine = 49;
				// The finger index is a signed short cast to an unsigned analog value, so for
				// example -1 would come out as 65535.
				LASTFINGERIX  .Value = (ushort) ( WLASTFINGERIX ) ; 
			}
			finally
			{
				ObjectFinallyHandler();
			}
			}
			
		/// <summary>
		/// Coalesces bursts: each call cancels any pending wait and starts a new one, so several
		/// triggers that arrive close together lead to a single drain of the action queue.
		/// </summary>
		public void FNACTIONTRIGGERED ( )  // triggered on EBSP ActionTriggered
			{
			try
			{
				SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
				
				__context__.SourceCodeLine = 55;
				CancelAllWait ( ) ; 
				__context__.SourceCodeLine = 56;
				// A SIMPL+ wait time is counted in hundredths of a second, so 10 delays the
				// callback by about 0.1 s.
				CreateWait ( "__SPLS_TMPVAR__WAITLABEL_1__" , 10 , __SPLS_TMPVAR__WAITLABEL_1___Callback ) ;
			}
			finally
			{
				ObjectFinallyHandler();
			}
			}
			
		/// <summary>
		/// Drains pending engine actions. Each nonzero code from `GetAction` turns into an output
		/// pulse, and the loop ends when `GetAction` returns 0.
		/// </summary>
		public void __SPLS_TMPVAR__WAITLABEL_1___CallbackFn( object stateInfo )
		{
		
			try
			{
				Wait __LocalWait__ = (Wait)stateInfo;
				SplusExecutionContext __context__ = SplusThreadStartCode(__LocalWait__);
				// Takes this wait off the module's wait list, since it has now fired.
				__LocalWait__.RemoveFromList();
				
					{
					ushort ACTION = 0;
					
					
					__context__.SourceCodeLine = 59;
					try 
						{ 
						__context__.SourceCodeLine = 61;
						// Holds `FNP_SYNC` so that only one drain loop calls `GetAction` at a
						// time.
						FNP_SYNC . WaitForMutex ( ) ; 
						__context__.SourceCodeLine = 62;
						ACTION = (ushort) ( ENG.GetAction( ) ) ; 
						__context__.SourceCodeLine = 63;
						while ( Functions.TestForTrue  ( ( Functions.BoolToInt (ACTION != 0))  ) ) 
							{
							__context__.SourceCodeLine = 65;
							{ int __SPLS_PRN_VAR__15__ = (int)(ACTION);
							 if ( Functions.TestForTrue  ( Functions.BoolToInt( __SPLS_PRN_VAR__15__ == 1 ) ) ) 
								{
								__context__.SourceCodeLine = 67;
								// Each pulse is set to 1, followed by `ProcessLogic` so the SIMPL
								// logic can see the high level, and then reset to 0.
								SCANOK_OS  .Value = (ushort) ( 1 ) ; 
								__context__.SourceCodeLine = 67;
								Functions.ProcessLogic ( ) ; 
								__context__.SourceCodeLine = 67;
								SCANOK_OS  .Value = (ushort) ( 0 ) ; 
								}
							
							else 
								{ 
								if ( __SPLS_PRN_VAR__15__ == 2 ) 
									{
									__context__.SourceCodeLine = 68;
									SCANFAIL_OS  .Value = (ushort) ( 1 ) ; 
									__context__.SourceCodeLine = 68;
									Functions.ProcessLogic ( ) ; 
									__context__.SourceCodeLine = 68;
									SCANFAIL_OS  .Value = (ushort) ( 0 ) ; 
									}
								
								else 
									{ 
									if ( __SPLS_PRN_VAR__15__ == 3 ) 
										{
										__context__.SourceCodeLine = 69;
										SCANFAILMULTI_OS  .Value = (ushort) ( 1 ) ; 
										__context__.SourceCodeLine = 69;
										Functions.ProcessLogic ( ) ; 
										__context__.SourceCodeLine = 69;
										SCANFAILMULTI_OS  .Value = (ushort) ( 0 ) ; 
										}
									
									else 
										{
										__context__.SourceCodeLine = 72;
										// Codes above 3 select a door function by 1-based
										// position, for example ACTION 5 gives `DOOR_FUN_OS` = 2;
										// the output then returns to 0, so every selection is a
										// pulse that ends at 0.
										DOOR_FUN_OS  .Value = (ushort) ( (ACTION - 3) ) ; 
										__context__.SourceCodeLine = 73;
										Functions.ProcessLogic ( ) ; 
										__context__.SourceCodeLine = 74;
										DOOR_FUN_OS  .Value = (ushort) ( 0 ) ; 
										}
									
									}
								
								}
							
							} 
							
						__context__.SourceCodeLine = 77;
						// Lets the logic run between actions before the next code is read.
						Functions.ProcessLogic ( ) ; 
						__context__.SourceCodeLine = 78;
						ACTION = (ushort) ( ENG.GetAction( ) ) ; 
						__context__.SourceCodeLine = 63;
						} 
						
					} 
					
				
				catch (System.Exception __splus_exception__)
				{
					// Any exception thrown in the loop is wrapped for SIMPL+ reporting, and
					// control then falls through to the mutex release below.
					SimplPlusException __splus__exception_wrapped__ = new SimplPlusException(__splus_exception__, this);
				}
				
					__context__.SourceCodeLine = 81;
					// Placed after the try/catch, so the mutex is released whether the loop ended
					// normally or by an exception.
					FNP_SYNC . ReleaseMutex ( ) ; 
					} 
					
				}
				catch(System.Exception ObjectCatchHandlerException)
				{
					ObjectCatchHandler(ObjectCatchHandlerException);
				}
			finally
			{
				ObjectFinallyHandler();
				}
			
		}
		
	/// <summary>
	/// Runs once at startup. It configures the engine from parameters, clears the last-scan working
	/// fields and attaches the callbacks last, after the engine's properties are filled.
	/// </summary>
	public override object FunctionMain (  object __obj__ ) 
		{
		try
		{
			SplusExecutionContext __context__ = SplusFunctionMainStartCode();
			UInt16 I = 0;
			
			
			__context__.SourceCodeLine = 88;
			// The engine ID parameter is passed as its decimal text, for example 7 becomes "7".
			ENG . EngineID = (string) ( Functions.ItoA( (int) ( ENGINEID  .Value ) ) ) ; 
			__context__.SourceCodeLine = 89;
			ENG  .ID = ( NAMEPRM ) .ToString() ; 
			__context__.SourceCodeLine = 90;
			ENG  .Serial = ( SERIAL ) .ToString() ; 
			__context__.SourceCodeLine = 91;
			ushort __FN_FORSTART_VAL__1 = (ushort) ( 1 ) ;
			ushort __FN_FOREND_VAL__1 = (ushort)100;
			int __FN_FORSTEP_VAL__1 = (int) 1;  
			for ( I  = __FN_FORSTART_VAL__1; (__FN_FORSTEP_VAL__1 > 0)  ? ( (I  >= __FN_FORSTART_VAL__1) && (I  <= __FN_FOREND_VAL__1) ) : ( (I  <= __FN_FORSTART_VAL__1) && (I  >= __FN_FOREND_VAL__1) ) ; I  += (ushort)__FN_FORSTEP_VAL__1) 
				{
				__context__.SourceCodeLine = 93;
				// Copies names in order and stops at the first empty one, so names placed after a
				// gap are ignored.
				if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( Functions.Length( DOORFUNNAME[ I ] ) == 0 ))  ) ) 
					{
					__context__.SourceCodeLine = 94;
					break ; 
					} 
				
				__context__.SourceCodeLine = 95;
				ENG . DoorFunNames [ (I - 1) ]  = ( DOORFUNNAME[ I ] ) .ToString() ; 
				__context__.SourceCodeLine = 91;
				} 
			
			__context__.SourceCodeLine = 97;
			// Gives the count of names copied. If names 1–3 are set and 4 is empty, the loop
			// breaks with I = 4 and the length is 3. If all 100 are set, the loop ends with I =
			// 101 and the length is 100.
			ENG . DoorFunNames_Len = (ushort) ( (I - 1) ) ; 
			__context__.SourceCodeLine = 98;
			// Only the working fields are reset here; the `LASTUSERNAME`, `LASTUSERID` and
			// `LASTFINGERIX` outputs keep their values until the first scan callback.
			WLASTUSERNAME  .UpdateValue ( ""  ) ; 
			__context__.SourceCodeLine = 99;
			WLASTUSERID  .UpdateValue ( ""  ) ; 
			__context__.SourceCodeLine = 100;
			WLASTFINGERIX = (short) ( 0 ) ; 
			__context__.SourceCodeLine = 101;
			// Each delegate points the engine at a method of this module, and those methods run
			// through the SIMPL# delegate thread start.
			ENG .Initialized = new EBSP( FNINITIALIZED ) ;
			__context__.SourceCodeLine = 102;
			ENG .ActionTriggered = new EBSP( FNACTIONTRIGGERED ) ;
			__context__.SourceCodeLine = 103;
			ENG.LastScanTriggered = new LastScan_del( FNLASTSCANTRIGGERED ) ; 
			
			
		}
		catch(Exception e) { ObjectCatchHandler(e); }
		finally { ObjectFinallyHandler(); }
		return __obj__;
		}
		
	/// <summary>
	/// Handles a rising edge on `INIT` by starting the engine's initialization; feedback comes back
	/// only through the `Initialized` callback.
	/// </summary>
	object INIT_OnPush_0 ( Object __EventInfo__ )
	
		{
		Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
		try
		{
			SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
			__context__.SourceCodeLine = 42;
			ENG . Init ( ) ; 
			
			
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
    /// Wraps `CEvent` so that its boolean results come back as 1 or 0 integers.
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
    /// Wraps `CMutex` in the same way: `WaitForMutex` gives 1 when the mutex was acquired and 0
    /// otherwise.
    /// </summary>
    public class __CMutex__ : CMutex
    {
        public __CMutex__() {}
        public void Close() { base.Close(); }
        public void ReleaseMutex() { base.ReleaseMutex(); }
        public int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
    }
          /// <summary>
          /// Creates both mutexes and the engine instance, which `FunctionMain` and the callbacks
          /// then use.
          /// </summary>
          public override void LogosSimplSharpInitialize()
        {
            FNLASTSCANTRIGGERED_SYNC = new __CMutex__( );
            FNP_SYNC = new __CMutex__( );
            ENG = new callerioBionyx.EBScan( );
            
            
        }
        
        /// <summary>
        /// Builds each signal and parameter, registers it under its index constant, and hooks the
        /// wait callback and the `INIT` push handler.
        /// </summary>
        public override void LogosSplusInitialize()
        {
            _SplusNVRAM = new SplusNVRAM( this );
            // These strings hold at most 20 characters for the user name and 10 for the user ID.
            WLASTUSERNAME  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 20, this );
            WLASTUSERID  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 10, this );
            
            INIT = new DigitalInput( INIT__DigitalInput__, this );
            m_DigitalInputList.Add( INIT__DigitalInput__, INIT );
            
            INIT_FB = new DigitalOutput( INIT_FB__DigitalOutput__, this );
            m_DigitalOutputList.Add( INIT_FB__DigitalOutput__, INIT_FB );
            
            SCANOK_OS = new DigitalOutput( SCANOK_OS__DigitalOutput__, this );
            m_DigitalOutputList.Add( SCANOK_OS__DigitalOutput__, SCANOK_OS );
            
            SCANFAIL_OS = new DigitalOutput( SCANFAIL_OS__DigitalOutput__, this );
            m_DigitalOutputList.Add( SCANFAIL_OS__DigitalOutput__, SCANFAIL_OS );
            
            SCANFAILMULTI_OS = new DigitalOutput( SCANFAILMULTI_OS__DigitalOutput__, this );
            m_DigitalOutputList.Add( SCANFAILMULTI_OS__DigitalOutput__, SCANFAILMULTI_OS );
            
            DOOR_FUN_OS = new AnalogOutput( DOOR_FUN_OS__AnalogSerialOutput__, this );
            m_AnalogOutputList.Add( DOOR_FUN_OS__AnalogSerialOutput__, DOOR_FUN_OS );
            
            LASTFINGERIX = new AnalogOutput( LASTFINGERIX__AnalogSerialOutput__, this );
            m_AnalogOutputList.Add( LASTFINGERIX__AnalogSerialOutput__, LASTFINGERIX );
            
            LASTUSERNAME = new StringOutput( LASTUSERNAME__AnalogSerialOutput__, this );
            m_StringOutputList.Add( LASTUSERNAME__AnalogSerialOutput__, LASTUSERNAME );
            
            LASTUSERID = new StringOutput( LASTUSERID__AnalogSerialOutput__, this );
            m_StringOutputList.Add( LASTUSERID__AnalogSerialOutput__, LASTUSERID );
            
            ENGINEID = new UShortParameter( ENGINEID__Parameter__, this );
            m_ParameterList.Add( ENGINEID__Parameter__, ENGINEID );
            
            NAMEPRM = new StringParameter( NAMEPRM__Parameter__, this );
            m_ParameterList.Add( NAMEPRM__Parameter__, NAMEPRM );
            
            SERIAL = new StringParameter( SERIAL__Parameter__, this );
            m_ParameterList.Add( SERIAL__Parameter__, SERIAL );
            
            // A 1-based array of 100 name parameters, which `FunctionMain` reads from index 1
            // upward.
            DOORFUNNAME = new InOutArray<StringParameter>( 100, this );
            for( uint i = 0; i < 100; i++ )
            {
                // Slot i+1 takes parameter index 13 + i, so slot 1 is index 13 and slot 100 is
                // index 112.
                DOORFUNNAME[i+1] = new StringParameter( DOORFUNNAME__Parameter__ + i, DOORFUNNAME__Parameter__, this );
                m_ParameterList.Add( DOORFUNNAME__Parameter__ + i, DOORFUNNAME[i+1] );
            }
            
            
            __SPLS_TMPVAR__WAITLABEL_1___Callback = new WaitFunction( __SPLS_TMPVAR__WAITLABEL_1___CallbackFn );
            INIT.OnDigitalPush.Add( new InputChangeHandlerWrapper( INIT_OnPush_0, false ) );
            _SplusNVRAM.PopulateCustomAttributeList( true );
            NVRAM = _SplusNVRAM;
        }
        
        
        #region FUNCTIONS
        
        #endregion
        
        
        /// <summary>
        /// Holds no fields; it is created and handed to the base class as the module's NVRAM
        /// structure.
        /// </summary>
        [SplusStructAttribute(-1, true, false)]
        public class SplusNVRAM : SplusStructureBase
        {
        
            public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
            
        }
		
		private static CCriticalSection g_criticalSection = new CCriticalSection();
		/// <summary>
		/// Digital inputs and digital outputs are numbered separately from 0.
		/// </summary>
		private const uint INIT__DigitalInput__ = 0;
		private const uint INIT_FB__DigitalOutput__ = 0;
		private const uint SCANOK_OS__DigitalOutput__ = 1;
		private const uint SCANFAIL_OS__DigitalOutput__ = 2;
		private const uint SCANFAILMULTI_OS__DigitalOutput__ = 3;
		/// <summary>
		/// Analog and string outputs share one index sequence from 0 to 3, so these four values
		/// must stay distinct from one another.
		/// </summary>
		private const uint DOOR_FUN_OS__AnalogSerialOutput__ = 0;
		private const uint LASTUSERNAME__AnalogSerialOutput__ = 1;
		private const uint LASTUSERID__AnalogSerialOutput__ = 2;
		private const uint LASTFINGERIX__AnalogSerialOutput__ = 3;
		/// <summary>
		/// Parameter indices start at 10; the door-function names take the range from 13 onward,
		/// one index per name.
		/// </summary>
		private const uint ENGINEID__Parameter__ = 10;
		private const uint NAMEPRM__Parameter__ = 11;
		private const uint SERIAL__Parameter__ = 12;
		private const uint DOORFUNNAME__Parameter__ = 13;
		private CrestronString WLASTUSERNAME;
		private CrestronString WLASTUSERID;
		private callerioBionyx.EBScan ENG;
		private UserModuleClass_BIONYXSCANNERSP.__CMutex__ FNLASTSCANTRIGGERED_SYNC;
		/// <summary>
		/// Together with `WLASTUSERNAME` and `WLASTUSERID`, holds the most recent scan values that
		/// are copied to the outputs.
		/// </summary>
		private short WLASTFINGERIX;
		private UserModuleClass_BIONYXSCANNERSP.__CMutex__ FNP_SYNC;
		private DigitalInput INIT;
		private DigitalOutput INIT_FB;
		private DigitalOutput SCANOK_OS;
		private DigitalOutput SCANFAIL_OS;
		private DigitalOutput SCANFAILMULTI_OS;
		private AnalogOutput DOOR_FUN_OS;
		private StringOutput LASTUSERNAME;
		private StringOutput LASTUSERID;
		private AnalogOutput LASTFINGERIX;
		private UShortParameter ENGINEID;
		private StringParameter NAMEPRM;
		private StringParameter SERIAL;
		private InOutArray<StringParameter> DOORFUNNAME;
		WaitFunction __SPLS_TMPVAR__WAITLABEL_1___Callback;
		
		SplusNVRAM _SplusNVRAM = null;
        
	}
}
