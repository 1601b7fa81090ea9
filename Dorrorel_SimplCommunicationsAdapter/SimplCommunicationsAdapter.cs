using System;

namespace Dorrorel_SimplCommunicationsAdapter
{
    /// <summary>
    /// 021's SIMPL socket adapter (SimplPelvaTro) with ushort signals: the driver's connect requests and text go out
    /// through ComDriverConnectChanged (1/0) and ComDriverTransmitChanged; the program hands back the connection state
    /// (ComDriverConnectFeedback), the socket status (ComDriverStatus, 0-9) and received text.
    /// </summary>
    public class SimplCommunicationsAdapter : AldeVan.SimplPelvaTro
    {
        public SimplCommunicationsAdapter()
        {
            ExternalConnectChanged += (s, connect) => ComDriverConnectChanged?.Invoke(this, (ushort)(connect ? 1 : 0));
            ExternalTransmitChanged += (s, msg) => ComDriverTransmitChanged?.Invoke(this, msg);
        }

        /// <summary>The kind of link the program gives this driver (as the SIMPL program sets it).</summary>
        public ushort ComDriverCommunicationType { get; set; }

        public event EventHandler<ushort> ComDriverConnectChanged;
        public event EventHandler<string> ComDriverTransmitChanged;

        /// <summary>The program's connection state: any value but 0 is connected.</summary>
        public void ComDriverConnectFeedback(ushort connected) { ExternalConnectFeedback(connected != 0); }

        /// <summary>The SIMPL socket status (0 connected ... 9); other values are ignored.</summary>
        public void ComDriverStatus(ushort status) { ExternalStatus(status); }

        public void ComDriverReceived(string data) { ExternalReceived(data); }
    }
}
