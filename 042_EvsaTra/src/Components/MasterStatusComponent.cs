/*
 * Adds a MAC-address state to the shared status handling and unpacks the master unit's replies.
 * Each response goes first to the base handler, which deals with device status. Firmware/serial
 * and MAC replies are then cast to their model types here and written into component states, whose
 * update callbacks raise the public change events. The MAC state joins the state list that the
 * base constructor has already created.
 */
using System;
using Crestron.SimplSharp;
using ZENLETIX.SimplSharp.Library.Components.Common;
using ZENLETIX.SimplSharp.Library.Components.EventArguments;
using ZENLETIX.SimplSharp.Library.Components.Helpers;
using EvsaTra.Models;
using EvsaTra.Protocol;
using EvsaTra.Utilities;
using EvsaTra.Events;
using EvsaTra.States;

namespace EvsaTra.Components
{
	public class MasterStatusComponent : StatusComponent
	{
		internal GenericComponentState<string> macState;
		public event SerialSigEventHandler OnMacChange;

		public MasterStatusComponent()
		{
			macState = new GenericComponentState<string>();
			macState.OnProcessUpdate += new GenericEventHandler<string>(MacState_OnProcessUpdate);

			// The base constructor has already run and created myStates, so macState can go into
			// the same list as the inherited states.
			myStates.Add(macState);
		}

		#region Configuration

		public override void Configure(ushort commandProcessorID)
		{
			base.Configure(commandProcessorID);
		}

		#endregion

		#region State Managment

		protected void MacState_OnProcessUpdate(object sender, GenericEventArgs<string> args)
		{
			OnMacChange?.Invoke(this, new SerialSigEventArgs(args.Payload));
		}

		#endregion

		#region Public Methods

		protected override void ProcessDeviceStatusData(DanteEnabledLoudspeakersResponse response)
		{
			// If Data is not this model type, the as-cast gives null and the next line throws; the
			// calling ProcessResponse catches and logs that.
			DanteEnabledLoudspeakersResponseModel<GetDeviceStatusModel> model = response.Data as DanteEnabledLoudspeakersResponseModel<GetDeviceStatusModel>;
			// Only the master unit's power-check value is forwarded; the base method stores it in
			// powerCheckState.
			ProcessPowerCheckStatusData(model.Data.MasterPowercheck);
		}

		protected override void ProcessMCUFWVersionData(DanteEnabledLoudspeakersResponse response)
		{
			DanteEnabledLoudspeakersResponseModel<GetMCUFWVersionModel> model = response.Data as DanteEnabledLoudspeakersResponseModel<GetMCUFWVersionModel>;
			string mcuFWVersion = model.Data.MCUFWVersion;
			string serialNumber = model.Data.SerialNumber;
			string assemblyVersion = model.Data.AssemblyVersion;
			// All three values are checked before any state is updated, so a reply missing any
			// field changes nothing, and the exception is logged by ProcessResponse.
			if (mcuFWVersion == null) { throw new Exception("MCU Firmware Version is null."); }
			if (serialNumber == null) { throw new Exception("Serial Number is null."); }
			if (assemblyVersion == null) { throw new Exception("Assembly Version is null."); }
			mcufwVersionState.UpdateState(mcuFWVersion);
			serialNumberState.UpdateState(serialNumber);

            // Both branches set the same 0 to 340 range; an assembly version containing none of
            // "ICC", "IC" or "SA" leaves ScalerUtil unchanged here.
            if (assemblyVersion.Contains("ICC"))
            {
				ScalerUtil.ConfigureDelay(0.0f, 340.0f);
            }
			else if (assemblyVersion.Contains("IC") || assemblyVersion.Contains("SA"))
			{
				ScalerUtil.ConfigureDelay(0.0f, 340.0f);
			}
		}

		protected override void ProcessMacAddressData(DanteEnabledLoudspeakersResponse response)
		{
			DanteEnabledLoudspeakersResponseModel<GetMacAddressModel> model = response.Data as DanteEnabledLoudspeakersResponseModel<GetMacAddressModel>;
			macState.UpdateState(model.Data.MacAddress);
		}

		#endregion

		#region CommandProcessorComponent (Implementation)

		public override void GetInitialized()
		{
		}

		#endregion

		#region ResponseProcessorComponent (Implementation)

		public override void ProcessResponse(DanteEnabledLoudspeakersResponse response, DanteEnabledLoudspeakersRequest request)
		{
			try
			{
				// The base call handles device-status replies and sets Ready. Because it catches
				// its own exceptions, a failure there still lets the checks below run.
				base.ProcessResponse(response, request);

				if (response.IsMCUFWVersionData())
				{
					ProcessMCUFWVersionData(response);
				}
				else if (response.IsMacAddressData())
				{
					ProcessMacAddressData(response);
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
			// Delegate removal matches by target and method, so this new instance detaches the
			// handler attached in the constructor.
			macState.OnProcessUpdate -= new GenericEventHandler<string>(MacState_OnProcessUpdate);

			base.Dispose();
		}

		#endregion
	}
}
