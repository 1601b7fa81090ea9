using System.Collections.Generic;
using System;
using Crestron.SimplSharp;

namespace TalraTix
{
	/// <summary>
	/// Device in the range of Crestron Processor 2 hosting
	/// </summary>
	public interface IDevice2 : IReg, IDebug2
	{
		/// <summary>
		/// DType names the device type; DType_pro is the matching type name used by SIMPL Pro.
		/// </summary>
		string Name { get; }
		string DType { get; }
		string DType_pro { get; }
		Sig2Online Online { get; }

		/// <summary>
		/// Each device has a master device for bind messages
		/// Eg Univisitor keypad -> Univisitor
		/// </summary>
		IDevice2 MasterDevice { get; }
		/// <summary>
		/// Flags can be combined, so one device may report more than one way of registering.
		/// </summary>
		RegisterType_e RegisterType { get; }

		/// <summary>
		/// ID for EthernetInterface or Branch if Cresnet or RF enumeration
		/// </summary>
		uint RegisterID { get; }

		/// <summary>
		/// BranchID for Cresnet
		/// </summary>
		uint BranchID { get; set; }

		/// <summary>
		/// Marks that binding has been completed for this device.
		/// </summary>
		bool BindFinished { get; set; }

		/// <summary>
		/// Lightest touch possible for a device.  Allow TalraTix to simply bind the 
		/// device and as much as possible is wired up.  E.g., RMs, keypads, phones
		/// </summary>
		object BindDevice { get; set; }

		/// <summary>
		/// E.g., nd2 = new Keypad2_34C(IPIDx); nd2.BindRegister = () => nd2.AddOrUpdateRegister(CipMan) && RegisterWasSuccessful;
		/// </summary>
		Func<bool> BindRegister { get; set; }

		/// <summary>
		/// Named signals.  Where possible, device types are recognised and the signals added when AddOrUpdateRegister is true
		/// </summary>
		IDictionary<string, ISig2> Signals { get; }

		/// <summary>
		/// Named arrays of Signals masters.  List incorrectly assumes cn.MaxSlots is the amount of devices and not objects.
		/// Hence use a list.
		/// Where possible, device types are recognised and the signals added when AddOrUpdateRegister is true
		/// </summary>
		IDictionary<string, ISig2[]> Buses { get; }

		object UserObject {  get; set; }

		/// <summary>
		/// The processor that hosts this device; it can be replaced after creation.
		/// </summary>
		IProcIXF Proc { get; set; }

		/// <summary>
		/// Stores a bool to determine if a device has successfully bound
		/// </summary>
		object Pro { get; set; }
	}
}
