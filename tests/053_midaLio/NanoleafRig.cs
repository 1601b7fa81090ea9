using System;
using System.Collections.Generic;
using System.Threading;
using Devices;
using Zenvatix.SimplSharp.Nanoleaf;

namespace Tests._053_midaLio
{
    /// <summary>A cloud account with one panel (stand-ins on 127.0.0.1, the panel answering mDNS) and the driver's account logged into it.</summary>
    public sealed class NanoleafRig : IDisposable
    {
        public readonly NanoleafCloud Cloud = new NanoleafCloud();
        public readonly NanoleafPanel Panel = new NanoleafPanel();
        public readonly NanoleafAccount Account = new NanoleafAccount();
        public readonly List<string> Calls = new List<string>();

        /// <summary>The driver reads NANOLEAF_MDNS once a run: each rig's panel answers mDNS on the first one's free port.</summary>
        static int mdnsPort;

        public NanoleafRig(int accountId, string mac, string password = "password")
        {
            Panel.Id = mac;
            Panel.Start(0);
            Panel.StartMdns(mdnsPort);
            mdnsPort = Panel.Mdns.Port;
            Cloud.Start(0);
            Cloud.AddPanel(mac, "127.0.0.1", Panel.Port, Panel.Token, mac);
            Environment.SetEnvironmentVariable("NANOLEAF_CLOUD_URL", "http://127.0.0.1:" + Cloud.Port);
            Environment.SetEnvironmentVariable("NANOLEAF_MDNS", "127.0.0.1:" + mdnsPort);
            Account.HandleLoginResponse = v => { lock (Calls) Calls.Add("login " + v); };
            Account.HandleLicenceInfoUpdate = () => { lock (Calls) Calls.Add("licence " + Account.IsLicenceActive()); };
            Account.Initialise("user@example.com", password, "NOT-A-LICENCE", accountId);
        }

        public void Dispose() { Account.Dispose(); Panel.Dispose(); Cloud.Dispose(); }
    }
}
