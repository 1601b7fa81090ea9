using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Crestron.SimplSharp.Onvif
{
    public static partial class OnvifDiscovery
    {
        /// <summary>
        /// Listens for WS-Discovery Hello messages on UDP port 3702 (shared with other listeners of
        /// the machine); DeviceListenerProcess joins the multicast group and reads them.
        /// </summary>
        private static void StartDeviceListenerCeVc4()
        {
            DeviceListenerClient = new UdpClient();
            DeviceListenerClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            DeviceListenerClient.Client.Bind(new IPEndPoint(IPAddress.Any, 3702));
            oDeviceListenerThread = new Thread(DeviceListenerProcess);
            oDeviceListenerThread.IsBackground = true;
            oDeviceListenerThread.Start();
        }
    }
}
