/*
 * Carries one mDNS-announced panel from EventHub's listener to its handlers. The constructor keeps
 * the dictionary reference it is given without copying it, so GetData returns that same dictionary
 * to every handler.
 */
using System;
using System.Collections.Generic;

namespace midaLio
{
    /// <summary>A panel announced on mDNS: its TXT attributes (with "id"), address and port.</summary>
    internal sealed class PanelEventArgs : EventArgs
    {
        private readonly Dictionary<string, string> data;
        private readonly Crestron.SimplSharp.IPAddress address;
        private readonly ushort port;

        public PanelEventArgs(Dictionary<string, string> data, Crestron.SimplSharp.IPAddress address, ushort port)
        {
            this.data = data;
            this.address = address;
            this.port = port;
        }

        public Dictionary<string, string> GetData() => data;
        public Crestron.SimplSharp.IPAddress GetAddress() => address;
        public ushort GetPort() => port;
    }
}
