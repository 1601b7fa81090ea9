/*
 * Device record for an EISC server registered over IP under the given register ID; it keeps the
 * target IP address and a SigIO signal set, and logs any construction error.
 */
using System;

using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronIO;
using Crestron.SimplSharp.Net;
using Crestron.SimplSharp.Net.Http;
using Crestron.SimplSharp.Net.Https;
using Crestron.SimplSharp.CrestronEthernet;
using Crestron.SimplSharp.CrestronWebSocketClient;
using Crestron.SimplSharp.DeviceSupport;

using Crestron.SimplSharpPro;
using Crestron.SimplSharpPro.CrestronThread;
using Crestron.SimplSharpPro.DeviceSupport;
using Crestron.SimplSharpPro.EthernetCommunication;
using Crestron.SimplSharpPro.Gateways;
using Crestron.SimplSharpPro.UI;
using Crestron.SimplSharp.Reflection;

namespace TalraTix {
	public class EISCServer_ : Device2 {
		public const string DTYPE = "EISCServer";
		public readonly SigIO IO;
		public string IP;

		public TriListConsumer Pro;
		public EISCServer_(string id, string name, uint regID, string ip, IProcIXF proc, SigIO io = null) : base(id, name, EISCServer_.DTYPE, RegisterType_e.IP, regID, proc) {
			try {
				IP = ip;
				// A caller can share an existing SigIO; without one a new empty SigIO is created,
				// so IO is set after normal construction.
				IO = io ?? new SigIO();
			}
			catch (Exception ex) {
				AM.Ex(ex, this + "()");
			}
		}
		public override string ToString() => $"{GetType().Name}[{ID}]";
	}
}
