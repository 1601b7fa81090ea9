/*
 * Shared base for status components. It keeps firmware version, serial number and power-check
 * states, and turns their update callbacks into public change events. It also sends device-status
 * replies to a hook that subclasses implement. Subclasses unpack the reply models themselves and
 * store values through the states or through ProcessPowerCheckStatusData. Ready shows that a
 * device-status reply has been handled at least once.
 */
using System;
using System.Collections.Generic;
using Crestron.SimplSharp;
using ZENLETIX.SimplSharp.Library.Components.Common;
using ZENLETIX.SimplSharp.Library.Components.EventArguments;
using ZENLETIX.SimplSharp.Library.Components.Helpers;
using EvsaTra.Interfaces;
using EvsaTra.Models;
using EvsaTra.Protocol;
using EvsaTra.Events;
using EvsaTra.States;

namespace EvsaTra.Components
{
	public abstract class StatusComponent : BaseComponent
	{
		internal GenericComponentState<string> mcufwVersionState;
		internal GenericComponentState<string> serialNumberState;
		internal GenericComponentState<PowerCheck> powerCheckState;

		/// <summary>
		/// Only ProcessDeviceStatusData is called from this class; the other two are for subclasses
		/// to call from their own ProcessResponse.
		/// </summary>
		protected abstract void ProcessDeviceStatusData(DanteEnabledLoudspeakersResponse response);
		protected abstract void ProcessMCUFWVersionData(DanteEnabledLoudspeakersResponse response);
		protected abstract void ProcessMacAddressData(DanteEnabledLoudspeakersResponse response);

		#region Public Properties

		/// <summary>
		/// Set to true only after ProcessDeviceStatusData returns without throwing; nothing in this
		/// class sets it back to false.
		/// </summary>
		public bool Ready { get; private set; }

		#endregion

		#region Public Events

		public event SerialSigEventHandler OnMCUFWVersionChange;
		public event SerialSigEventHandler OnSerialNumberChange;
		public event PowerCheckEventArgs.PowerCheckEventHandler OnPowerCheckChange;

		#endregion

		public StatusComponent()
		{
			// The list is created first so that subclass constructors, which run after this one,
			// can add their own states to it.
			myStates = new List<ICustomComponentState>();
			// Each state is created with its update handler, and Dispose detaches the same three
			// handlers.
			mcufwVersionState = InitializeState<string>(MCUFWVersionState_OnProcessUpdate);
			serialNumberState = InitializeState<string>(SerialNumberState_OnProcessUpdate);
			powerCheckState = InitializeState<PowerCheck>(PowerCheckState_OnProcessUpdate);
		}

		#region Configuration

		public override void Configure(ushort commandProcessorID)
		{
			base.Configure(commandProcessorID);
		}

		#endregion

		#region State Managment

		protected void MCUFWVersionState_OnProcessUpdate(object sender, GenericEventArgs<string> args)
		{
			OnMCUFWVersionChange?.Invoke(this, new SerialSigEventArgs(args.Payload));
		}

		protected void SerialNumberState_OnProcessUpdate(object sender, GenericEventArgs<string> args)
		{
			OnSerialNumberChange?.Invoke(this, new SerialSigEventArgs(args.Payload));
		}

		private void PowerCheckState_OnProcessUpdate(object sender, GenericEventArgs<PowerCheck> args)
		{
			OnPowerCheckChange?.Invoke(this, new PowerCheckEventArgs(args.Payload));
		}

		#endregion

		#region CommandProcessorComponent (Implementation)

		public override void GetInitialized()
		{
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Virtual so subclasses can change how a power-check value is stored; by default it
		/// updates powerCheckState, whose callback raises OnPowerCheckChange.
		/// </summary>
		protected virtual void ProcessPowerCheckStatusData(PowerCheck powerCheck)
		{
			powerCheckState.UpdateState(powerCheck);
		}

		#endregion

		#region ResponseProcessorComponent (Implementation)

		public override void ProcessResponse(DanteEnabledLoudspeakersResponse response, DanteEnabledLoudspeakersRequest request)
		{
			try
			{
				if (response.IsDeviceStatusData())
				{
					ProcessDeviceStatusData(response);
					// Comes after the hook, so a hook that throws leaves Ready unchanged and the
					// catch below logs the failure.
					Ready = true;
				}
			}
			catch (Exception e)
			{
				ErrorLog.Exception("GroupComponent.ProcessResponse.Exception", e);
			}
		}

		#endregion

		#region SubscriptionProcessorComponent (Implementation)

		public override void ProcessSubscription(DanteEnabledLoudspeakersResponse response)
		{
			try
			{
			}
			catch (Exception e)
			{
				ErrorLog.Exception("GroupComponent.ProcessSubscription.Exception", e);
			}
		}

		#endregion

		#region IDisposable

		public override void Dispose()
		{
			// Each line detaches a handler attached in the constructor; a new delegate with the
			// same target and method matches the original.
			mcufwVersionState.OnProcessUpdate -= new GenericEventHandler<string>(MCUFWVersionState_OnProcessUpdate);
			serialNumberState.OnProcessUpdate -= new GenericEventHandler<string>(SerialNumberState_OnProcessUpdate);
			powerCheckState.OnProcessUpdate -= new GenericEventHandler<PowerCheck>(PowerCheckState_OnProcessUpdate);

			base.Dispose();
		}

		#endregion
	}
}
