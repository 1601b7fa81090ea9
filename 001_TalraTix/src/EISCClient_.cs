/*
 * Client side of an EISCServer_ device: it registers over IP with the server's register ID and
 * takes the server's ID and name with ".cl" appended, e.g. server ID "E1" becomes "E1.cl". Srv
 * keeps the server it was built from.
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
	public class EISCClient_ : Device2 {
		public const string DTYPE = "EISCClient";
		public EISCServer_ Srv;
		/// <summary>
		/// Appended to both ID and Name so the client is told apart from its server.
		/// </summary>
		public const string Client_suffix = ".cl";

		public TriListConsumer Pro;
		public EISCClient_(EISCServer_ srv, IProcIXF proc) : base(srv.ID + Client_suffix, srv.Name + Client_suffix, EISCClient_.DTYPE, RegisterType_e.IP, srv.RegisterID, proc) {
			try {
				Srv = srv;
			}
			catch (Exception ex) {
				AM.Ex(ex, this + "()");
			}
		}
		public override string ToString() => $"{GetType().Name}[{ID}]";
	}
}
