/*
 * Connects the signals of a Crestron SIMPL+ user module to a mute-group object held in MODUL.
 * LogosSplusInitialize creates one INIT input, eight MUTEON inputs, an INITCOMPLETE output, eight
 * MUTEON_FB outputs, a MSG string output and a MIXERID parameter, and attaches their event
 * handlers. FunctionMain expects MODUL to have been created by LogosSimplSharpInitialize, since it
 * assigns three callbacks on it. A push on INIT calls Initialize with the parameter value. A push
 * or release on a MUTEON input sends that input's index with 1 or 0 to ChangeModulMutegroup, and
 * the callbacks write results back to INITCOMPLETE, MSG and MUTEON_FB.
 */
using System;
using Crestron.SimplSharp;
using Crestron.Logos.SplusObjects;
using Crestron.Logos.SplusLibrary;
using Amib.Threading.Internal;

namespace UserModule_BRAVELIX_MUTEGROUP_V2_2_0
{
	public class UserModuleClass_BRAVELIX_MUTEGROUP_V2_2_0 : SplusObject
	{
		/// <summary>
		/// Parameters are registered in their own list, so number 10 does not collide with the
		/// input and output numbers below.
		/// </summary>
		private const uint MIXERID__Parameter__ = 10u;
		private const uint INIT__DigitalInput__ = 0u;
		/// <summary>
		/// MUTEON takes input numbers 1 through 8 (1 + i for i = 0..7), directly after INIT at 0.
		/// </summary>
		private const uint MUTEON__DigitalInput__ = 1u;
		private const uint INITCOMPLETE__DigitalOutput__ = 0u;
		/// <summary>
		/// MUTEON_FB likewise takes output numbers 1 through 8, after INITCOMPLETE at 0.
		/// </summary>
		private const uint MUTEON_FB__DigitalOutput__ = 1u;
		private const uint MSG__AnalogSerialOutput__ = 0u;

		private UShortParameter MIXERID;
		private DigitalInput INIT;
		/// <summary>
		/// Both arrays are filled at indexes 1 to 8, so element n matches input or output number n.
		/// </summary>
		private InOutArray<DigitalInput> MUTEON;
		private DigitalOutput INITCOMPLETE;
		private InOutArray<DigitalOutput> MUTEON_FB;
		private StringOutput MSG;

		// Module Instance
		private BraveLix.Modules.MuteGroup MODUL;

		private SplusNVRAM _SplusNVRAM;

		private static CCriticalSection g_criticalSection = new CCriticalSection();

		//##MESSAGES START
		private object INIT_OnPush_0(object __EventInfo__)
		{
			SignalEventArgs eventArgs = (SignalEventArgs)__EventInfo__;
			try
			{
				try
				{
					SplusExecutionContext context = SplusThreadStartCode(eventArgs);
					context.SourceCodeLine = 57;
					// The parameter value is read again on every push, so each push of INIT calls
					// Initialize again.
					MODUL.Initialize(MIXERID.Value);
				}
				catch (Exception ex)
				{
					// Exceptions go to ObjectCatchHandler instead of propagating, and the finally
					// block still calls ObjectFinallyHandler.
					ObjectCatchHandler(ex);
				}
			}
			finally
			{
				ObjectFinallyHandler(eventArgs);
			}
			return this;
		}

		private object MUTEON_OnPush_1(object __EventInfo__)
		{
			SignalEventArgs eventArgs = (SignalEventArgs)__EventInfo__;
			try
			{
				try
				{
					SplusExecutionContext context = SplusThreadStartCode(eventArgs);
					ushort i = 0;
					context.SourceCodeLine = 62;
					// All eight inputs share this handler, so the index is what tells them apart.
					// For example, pushing MUTEON[3] gives 3 and leads to ChangeModulMutegroup(3,
					// 1).
					i = Functions.GetLastModifiedArrayIndex(eventArgs);
					context.SourceCodeLine = 63;
					MODUL.ChangeModulMutegroup(i, 1);
				}
				catch (Exception ex)
				{
					ObjectCatchHandler(ex);
				}
			}
			finally
			{
				ObjectFinallyHandler(eventArgs);
			}
			return this;
		}

		private object MUTEON_OnRelease_2(object __EventInfo__)
		{
			SignalEventArgs eventArgs = (SignalEventArgs)__EventInfo__;
			try
			{
				try
				{
					SplusExecutionContext context = SplusThreadStartCode(eventArgs);
					ushort i = 0;
					context.SourceCodeLine = 68;
					i = Functions.GetLastModifiedArrayIndex(eventArgs);
					context.SourceCodeLine = 69;
					// A release sends 0 where a push sends 1, so the state passed on follows the
					// input level.
					MODUL.ChangeModulMutegroup(i, 0);
				}
				catch (Exception ex)
				{
					ObjectCatchHandler(ex);
				}
			}
			finally
			{
				ObjectFinallyHandler(eventArgs);
			}
			return this;
		}
		//##MESSAGES END

		//##CALLBACKS START
		public void ONINITCOMPLETE(ushort STATE)
		{
			try
			{
				// Callbacks use the delegate start code because they are invoked through the
				// delegates assigned in FunctionMain, not by a signal event.
				SplusExecutionContext context = SplusSimplSharpDelegateThreadStartCode();
				context.SourceCodeLine = 76;
				INITCOMPLETE.Value = STATE;
			}
			finally
			{
				ObjectFinallyHandler();
			}
		}

		public void ONMSG(SimplSharpString STR)
		{
			try
			{
				SplusExecutionContext context = SplusSimplSharpDelegateThreadStartCode();
				context.SourceCodeLine = 81;
				MSG.UpdateValue(STR.ToString());
			}
			finally
			{
				ObjectFinallyHandler();
			}
		}

		public void ONMUTEGROUP(ushort MUTEGROUP, ushort STATE)
		{
			try
			{
				SplusExecutionContext context = SplusSimplSharpDelegateThreadStartCode();
				context.SourceCodeLine = 86;
				// MUTEGROUP is used directly as the 1-based array index, so group n drives
				// feedback output n.
				MUTEON_FB[MUTEGROUP].Value = STATE;
			}
			finally
			{
				ObjectFinallyHandler();
			}
		}
		//##CALLBACKS END

		public override object FunctionMain(object __obj__)
		{
			try
			{
				try
				{
					SplusExecutionContext context = SplusFunctionMainStartCode();
					context.SourceCodeLine = 92;
					// The callbacks are assigned only after this wait returns. OnInitComplete and
					// OnMsg are set through a cast to the Module type.
					base.WaitForInitializationComplete();

					// Assign callback to the function pointers
					context.SourceCodeLine = 93;
					((BraveLix.Modules.Module)MODUL).OnInitComplete = new BraveLix.Main.DelegateUshort(ONINITCOMPLETE);
					context.SourceCodeLine = 94;
					((BraveLix.Modules.Module)MODUL).OnMsg = new BraveLix.Main.DelegateString(ONMSG);
					context.SourceCodeLine = 95;
					MODUL.OnMutegroup = new BraveLix.Main.DelegateDoubleUshort(ONMUTEGROUP);
				}
				catch (Exception ex)
				{
					ObjectCatchHandler(ex);
				}
			}
			finally
			{
				ObjectFinallyHandler();
			}
			return __obj__;
		}

		public override void LogosSplusInitialize()
		{
			_SplusNVRAM = new SplusNVRAM(this);

			INIT = new DigitalInput(INIT__DigitalInput__, this);
			m_DigitalInputList.Add(INIT__DigitalInput__, INIT);

			// The loop stores element i at slot i + 1. The second constructor argument gives every
			// element the array's base input number.
			MUTEON = new InOutArray<DigitalInput>(8u, this);
			for (uint i = 0u; i < 8u; i++)
			{
				MUTEON[i + 1u] = new DigitalInput(MUTEON__DigitalInput__ + i, MUTEON__DigitalInput__, this);
				m_DigitalInputList.Add(MUTEON__DigitalInput__ + i, MUTEON[i + 1u]);
			}

			INITCOMPLETE = new DigitalOutput(INITCOMPLETE__DigitalOutput__, this);
			m_DigitalOutputList.Add(INITCOMPLETE__DigitalOutput__, INITCOMPLETE);

			MUTEON_FB = new InOutArray<DigitalOutput>(8u, this);
			for (uint i = 0u; i < 8u; i++)
			{
				MUTEON_FB[i + 1u] = new DigitalOutput(MUTEON_FB__DigitalOutput__ + i, this);
				m_DigitalOutputList.Add(MUTEON_FB__DigitalOutput__ + i, MUTEON_FB[i + 1u]);
			}

			MSG = new StringOutput(MSG__AnalogSerialOutput__, this);
			m_StringOutputList.Add(MSG__AnalogSerialOutput__, MSG);

			MIXERID = new UShortParameter(MIXERID__Parameter__, this);
			m_ParameterList.Add(MIXERID__Parameter__, MIXERID);

			INIT.OnDigitalPush.Add(new InputChangeHandlerWrapper(new SmartThreadSPLUSGLobalEventHandler(INIT_OnPush_0), false));

			for (uint i = 0u; i < 8u; i++)
			{
				// Every MUTEON input gets the same push handler, and the next loop adds the shared
				// release handler.
				MUTEON[i + 1u].OnDigitalPush.Add(new InputChangeHandlerWrapper(new SmartThreadSPLUSGLobalEventHandler(MUTEON_OnPush_1), false));
			}

			for (uint i = 0u; i < 8u; i++)
			{
				MUTEON[i + 1u].OnDigitalRelease.Add(new InputChangeHandlerWrapper(new SmartThreadSPLUSGLobalEventHandler(MUTEON_OnRelease_2), false));
			}

			// The NVRAM structure has no fields, so it is registered with nothing in it.
			_SplusNVRAM.PopulateCustomAttributeList(true);
			NVRAM = _SplusNVRAM;
		}

		public override void LogosSimplSharpInitialize()
		{
			MODUL = new BraveLix.Modules.MuteGroup();
		}

		public UserModuleClass_BRAVELIX_MUTEGROUP_V2_2_0(string InstanceName, string ReferenceID, CrestronStringEncoding nEncodingType)
			: base(InstanceName, ReferenceID, nEncodingType)
		{
		}

		/// <summary>
		/// Returns 1 for null and 0 otherwise, as an int rather than a bool.
		/// </summary>
		public int IsNull(object obj)
		{
			if (obj != null)
			{
				return 0;
			}

			return 1;
		}

		[SplusStructAttribute(-1, true, false)]
		public class SplusNVRAM : SplusStructureBase
		{
			public SplusNVRAM(SplusObject __caller__) : base(__caller__)
			{
			}
		}

		/// <summary>
		/// The wrapper methods turn the bool results of CEvent into 1 for true and 0 for false.
		/// </summary>
		public class __CEvent__ : CEvent
		{
			public __CEvent__()
			{
			}

			public new void Close()
			{
				base.Close();
			}

			public new int Reset()
			{
				if (!base.Reset())
				{
					return 0;
				}
				return 1;
			}

			public new int Set()
			{
				if (!base.Set())
				{
					return 0;
				}
				return 1;
			}

			public new int Wait(int timeOutInMs)
			{
				if (!base.Wait(timeOutInMs))
				{
					return 0;
				}
				return 1;
			}
		}

		/// <summary>
		/// These wrappers do the same for CMutex: WaitForMutex gives 1 or 0, and Close and
		/// ReleaseMutex just call the base class.
		/// </summary>
		public class __CMutex__ : CMutex
		{
			public __CMutex__()
			{
			}

			public new void Close()
			{
				base.Close();
			}

			public new void ReleaseMutex()
			{
				base.ReleaseMutex();
			}

			public new int WaitForMutex()
			{
				if (!base.WaitForMutex())
				{
					return 0;
				}
				return 1;
			}
		}
	}
}
