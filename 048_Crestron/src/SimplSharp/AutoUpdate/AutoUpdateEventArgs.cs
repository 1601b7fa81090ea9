using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Crestron.SimplSharp.Scheduler;

namespace Crestron.SimplSharp.AutoUpdate
{
	/// <summary>
	/// An object that stores the information about the TimeToPerformUpdateEventArgs.
	/// </summary>
	public class TimeToPerformUpdateEventArgs : EventArgs
	{
		public ScheduledEventCommon.eWeekDays DayToPerformUpdate { get; internal set; }
		public uint Hour { get; internal set; }
		public uint Minute { get; internal set; }
		/// <summary>
		/// Constructor for TimeToPerformUpdateEventArgs
		/// </summary>
		/// <param name="dayToPerformUpdate">Specifies the day to perform the update</param>
		/// <param name="hour">Specifies hours to perform update</param>
		/// <param name="minute">Specifies minutes to perform update</param>


		internal TimeToPerformUpdateEventArgs(ScheduledEventCommon.eWeekDays dayToPerformUpdate, uint hour, uint minute)
		{
			// Values are stored as given; range checks, if any, belong to the sender.
			this.DayToPerformUpdate = dayToPerformUpdate;
			this.Hour = hour;
			this.Minute = minute;
		}
	}

	#region Events

	/// <summary>
	/// An object that stores the information about the InitialUpdateInfromation event.
	/// </summary>
	public class InitialUpdateInformationEventArgs : EventArgs
	{ 
		/// <summary>
		/// NumberOfFilesToGetFromRemoteServer.
		/// </summary>
		public uint NumberOfFilesToGetFromRemoteServer { get; internal set; }
		/// <summary>
		/// NumberOfFilesToSendFromControlSystemToDevices.
		/// </summary>
		public uint NumberOfFilesToSendFromControlSystemToDevices { get; internal set; }
		/// <summary>
		/// DevicesFound.
		/// </summary>
		public ReadOnlyCollection<string> DevicesFound { get; internal set; }
		/// <summary>
		/// Constructor for InitialUpdateInformationEventArgs
		/// </summary>
		/// <param name="numberOfFilesToGetFromRemoteServer">An unsigned integer number of files that the API will be getting from the remote server.</param>
		/// <param name="numberOfFilesToSendFromControlSystemToDevices">An unsigned integer number of files that the API will be sending from the control system to the devices.</param>
		/// <param name="devicesFound">A list of strings that includes the list of names of the devices that the API has found.</param>

		internal InitialUpdateInformationEventArgs(uint numberOfFilesToGetFromRemoteServer, uint numberOfFilesToSendFromControlSystemToDevices, List<string> devicesFound)
		{
			this.NumberOfFilesToGetFromRemoteServer = numberOfFilesToGetFromRemoteServer;
			this.NumberOfFilesToSendFromControlSystemToDevices = numberOfFilesToSendFromControlSystemToDevices;
			// The buffer starts empty so data appended to it later has a defined start.
			_internalDeviceNameBuffer = "";
			// ReadOnlyCollection wraps the caller's list instead of copying it, so later changes
			// to that list show through, and a null list throws ArgumentNullException.
			this.DevicesFound = new ReadOnlyCollection<string>(devicesFound);
		}

		/// <summary>
		/// Used for the cached InitialUpdateInformation: the read-only view wraps
		/// _internalDeviceNameList, so names added to that list appear in DevicesFound without a
		/// new args object.
		/// </summary>
		internal InitialUpdateInformationEventArgs()
		{
			_internalDeviceNameBuffer = "";
			// The public constructor leaves this list null; only this constructor creates it.
			_internalDeviceNameList = new List<string>();
			DevicesFound = new ReadOnlyCollection<string>(_internalDeviceNameList);
		}

		internal List<string> _internalDeviceNameList;
		internal string _internalDeviceNameBuffer;
	}
	/// <summary>
	/// An object that stores the information about the GeneratedDeviceLists event.
	/// </summary>
	public class GeneratedDeviceListsEventArgs : EventArgs
	{
		/// <summary>
		/// AllDiscoveredDevices.
		/// </summary>
		public ReadOnlyCollection<string> AllDiscoveredDevices { get; internal set; }
		/// <summary>
		/// DiscoveredDevicesFilteredByManifest.
		/// </summary>
		public ReadOnlyCollection<string> DiscoveredDevicesFilteredByManifest { get; internal set; }
		/// <summary>
		/// Constructor for GeneratedDeviceListsEventArgs
		/// </summary>
		/// <param name="allDiscoveredDevices">A list of strings that includes all the names of the devices the API has discovered.</param>
		/// <param name="discoveredDevicesFilteredByManifest">A list of strings that includes only those names of the devices the API has discovered that are in the manifest.</param>

		internal GeneratedDeviceListsEventArgs(List<string> allDiscoveredDevices, List<string> discoveredDevicesFilteredByManifest)
		{
			_internalAllDiscoveredDevicesBuffer = "";
			// Wraps the caller's list without copying; a null list throws ArgumentNullException.
			this.AllDiscoveredDevices = new ReadOnlyCollection<string>(allDiscoveredDevices);
			_internalDiscoveredDevicesBufferFilteredByManifest = "";
			this.DiscoveredDevicesFilteredByManifest = new ReadOnlyCollection<string>(discoveredDevicesFilteredByManifest);
		}

		/// <summary>
		/// Used for the cached GeneratedDeviceLists: both public views wrap the internal lists, so
		/// filling those lists updates the views in place.
		/// </summary>
		internal GeneratedDeviceListsEventArgs()
		{
			_internalAllDiscoveredDevicesBuffer = "";
			// Remains null when the public constructor is used, so only objects made here can be
			// filled through these lists.
			_internalAllDiscoveredDevicesList = new List<string>();
			this.AllDiscoveredDevices = new ReadOnlyCollection<string>(_internalAllDiscoveredDevicesList);
			_internalDiscoveredDevicesBufferFilteredByManifest = "";
			_internalDiscoveredDevicesListFilteredByManifest = new List<string>();
			this.DiscoveredDevicesFilteredByManifest = new ReadOnlyCollection<string>(_internalDiscoveredDevicesListFilteredByManifest);
		}
		internal List<string> _internalAllDiscoveredDevicesList;
		internal string _internalAllDiscoveredDevicesBuffer;
		internal List<string> _internalDiscoveredDevicesListFilteredByManifest;
		internal string _internalDiscoveredDevicesBufferFilteredByManifest;
	}
	/// <summary>
	/// An object that stores the information about the RemoteServerToControlSystemUpdateProgress event.
	/// </summary>
	public class RemoteServerToControlSystemUpdateProgressEventArgs : EventArgs
	{
		/// <summary>
		/// CurrentFileNumberBeingTransferredFromRemoteServer.
		/// </summary>
		public uint CurrentFileNumberBeingTransferredFromRemoteServer { get; internal set; }
		/// <summary>
		/// NumberOfFilesToGetFromRemoteServer.
		/// </summary>
		public uint NumberOfFilesToGetFromRemoteServer { get; internal set; }
		/// <summary>
		/// CurrentFileTransferStatus.
		/// </summary>
		public eCurrentTransferStatus CurrentFileTransferStatus { get; internal set; }
		/// <summary>
		/// CurrentFileNameBeingTransferredFromRemoteServer.
		/// </summary>
		public string CurrentFileNameBeingTransferredFromRemoteServer { get; internal set; }
		/// <summary>
		/// Constructor for RemoteServerToControlSystemUpdateProgressEventArgs
		/// </summary>
		/// <param name="currentFileNumberBeingTransferredFromRemoteServer">An unsigned integer value of the current file number that the AU API is transferring from the remote server.</param>
		/// <param name="numberOfFilesToGetFromRemoteServer">An unsigned integer value of the total number of files that the AU API is transferring from the remote server.</param>
		/// <param name="currentFileTransferStatus">An unsigned integer enumeration value of the current file transfer state of the file the AU API is transferring from the remote server.</param>
		/// <param name="currentFileNameBeingTransferredFromRemoteServer">A string of the name of the current file being transferred from the remote server.</param>

		internal RemoteServerToControlSystemUpdateProgressEventArgs(uint currentFileNumberBeingTransferredFromRemoteServer, uint numberOfFilesToGetFromRemoteServer, eCurrentTransferStatus currentFileTransferStatus, string currentFileNameBeingTransferredFromRemoteServer)
		{
			CurrentFileNumberBeingTransferredFromRemoteServer = currentFileNumberBeingTransferredFromRemoteServer;
			NumberOfFilesToGetFromRemoteServer = numberOfFilesToGetFromRemoteServer;
			CurrentFileTransferStatus = currentFileTransferStatus;
			CurrentFileNameBeingTransferredFromRemoteServer = currentFileNameBeingTransferredFromRemoteServer;
		}
		/// <summary>
		/// Leaves every property at its default: zero counts, null file name and status value zero.
		/// </summary>
		internal RemoteServerToControlSystemUpdateProgressEventArgs()
		{
		}
	}
	/// <summary>
	/// An object that stores the information about the ControlSystemToDeviceUpdateProgress event.
	/// </summary>
	public class ControlSystemToDeviceUpdateProgressEventArgs : EventArgs
	{
		/// <summary>
		/// CurrentDeviceNumberToSendTo.
		/// </summary>
		public uint CurrentDeviceNumberToSendTo { get; internal set; }
		/// <summary>
		/// NumberOfDevicesToSendTo.
		/// </summary>
		public uint NumberOfDevicesToSendTo { get; internal set; }
		/// <summary>
		/// CurrentFileNumberBeingTransferredFromControlSystemToSpecificDevice.
		/// </summary>
		public uint CurrentFileNumberBeingTransferredFromControlSystemToSpecificDevice { get; internal set; }
		/// <summary>
		/// NumberOfFilesToSendFromControlSystemToSpecificDevice.
		/// </summary>
		public uint NumberOfFilesToSendFromControlSystemToSpecificDevice { get; internal set; }
		/// <summary>
		/// CurrentFileSizeBeingTransferredToSpecificDevice.
		/// </summary>
		public uint CurrentFileSizeBeingTransferredToSpecificDevice { get; internal set; }
		/// <summary>
		/// CurrentFileNameBeingTransferredToSpecificDevice.
		/// </summary>
		public string CurrentFileNameBeingTransferredToSpecificDevice { get; internal set; }
		/// <summary>
		/// CurrentNameOfDeviceBeingTransferredTo.
		/// </summary>
		public string CurrentNameOfDeviceBeingTransferredTo { get; internal set; }
		/// <summary>
		/// CurrentFileTransferStatus.
		/// </summary>
		public eCurrentTransferStatus CurrentFileTransferStatus { get; internal set; }
		/// <summary>
		/// CurrentSubcomponentDevicename.
		/// </summary>
		public string CurrentSubcomponentDevicename;
		/// <summary>
		/// CurrentSubcomponentFileTransferStatus
		/// </summary>
		public eCurrentTransferStatus CurrentSubcomponentFileTransferStatus;
		/// <summary>
		/// Constructor for ControlSystemToDeviceUpdateProgressEventArgs
		/// </summary>
		/// <param name="currentDeviceNumber">An unsigned integer that denotes the number of the device the AU API is currently transferring files to..</param>
		/// <param name="numberOfDevices">An unsigned integer that denotes the number of devices the AU API is transferring files to from the control system. This number includes the device the API is currently transferring files to.</param>
		/// <param name="numberOfFilesToSendFromControlSystemToSpecificDevice">An unsigned integer that denotes the number of files the API is transferring to the device specified by the CurrentDeviceNumber argument.</param>
		/// <param name="currentFileNumberBeingTransferredFromControlSystemToSpecificDevice">An unsigned integer that denotes the number of the file the API is currently transferring to the device specified by the CurrentDeviceNumber argument.</param>
		/// <param name="currentFileSizeBeingTransferredToSpecificDevice">An unsigned integer that denotes the size of the file being transferred by the AU API to the device specified by the CurrentDeviceNumber argument.</param>
		/// <param name="currentAutoUpdateStatus">An unsigned integer enumeration value of the current file transfer state of the file being transferred from the control system to the device.</param>
		/// <param name="currentFileNameBeingTransferredToSpecificDevice">A string of the name of the current file being transferred from the control system to the device.</param>
		/// <param name="currentNameOfDeviceBeingTransferredTo">A string of the name of the current device the AU API is transferring to.</param>
		/// <param name="currentSubcomponentDevicename">A string of the currently selected subcomponent of the current device the AU API is transferring to.</param>
		/// <param name="currentSubcomponentFileTransferStatus">An unsigned integer value of the current file transfer state of the file being transferred from the control system to the subcomponent of the device.</param>

		internal ControlSystemToDeviceUpdateProgressEventArgs(uint currentDeviceNumber, uint numberOfDevices,
																uint numberOfFilesToSendFromControlSystemToSpecificDevice,
																uint currentFileNumberBeingTransferredFromControlSystemToSpecificDevice,
																uint currentFileSizeBeingTransferredToSpecificDevice,
																eCurrentTransferStatus currentAutoUpdateStatus, string currentFileNameBeingTransferredToSpecificDevice,
																string currentNameOfDeviceBeingTransferredTo, string currentSubcomponentDevicename, eCurrentTransferStatus currentSubcomponentFileTransferStatus)
		{
			CurrentDeviceNumberToSendTo = currentDeviceNumber;
			NumberOfDevicesToSendTo = numberOfDevices;
			NumberOfFilesToSendFromControlSystemToSpecificDevice = numberOfFilesToSendFromControlSystemToSpecificDevice;
			CurrentFileNumberBeingTransferredFromControlSystemToSpecificDevice = currentFileNumberBeingTransferredFromControlSystemToSpecificDevice;
			CurrentFileSizeBeingTransferredToSpecificDevice = currentFileSizeBeingTransferredToSpecificDevice;
			// The constructor parameter is named currentAutoUpdateStatus but fills
			// CurrentFileTransferStatus.
			CurrentFileTransferStatus = currentAutoUpdateStatus;
			CurrentFileNameBeingTransferredToSpecificDevice = currentFileNameBeingTransferredToSpecificDevice;
			CurrentNameOfDeviceBeingTransferredTo = currentNameOfDeviceBeingTransferredTo;
			CurrentSubcomponentDevicename = currentSubcomponentDevicename;
			CurrentSubcomponentFileTransferStatus = currentSubcomponentFileTransferStatus;
		}
		/// <summary>
		/// Leaves every property at its default: zero numbers, null strings and status value zero.
		/// </summary>
		internal ControlSystemToDeviceUpdateProgressEventArgs()
		{
		}
	}
	/// <summary>
	/// An object that stores the information about the AutoUpdateChange event.
	/// </summary>
	public class AutoUpdateEventArgs : EventArgs
	{
		/// <summary>
		/// EventId.
		/// </summary>
		public int EventId{ get; internal set; }
		/// <summary>
		/// Constructor for AutoUpdateEventArgs.
		/// </summary>
		/// <param name="eventId">An integer that specifies the event performed by the Auto Update API.</param>

		internal AutoUpdateEventArgs(int eventId)
		{
			// The id is passed through unchanged; its meaning is set by the sender.
			EventId = eventId;
		}
	}
	#endregion Events

	/// <summary>
	/// A wrapper Exception for the SystemException class.
	/// </summary>
	public class AutoUpdateException : SystemException
	{
		/// <summary>
		/// Exception for the AutoUpdate class.
		/// </summary>
		/// <param name="message">Message associated with the Auto Update exception.</param>

		public AutoUpdateException(string message) : base(message) {}
	}
}
