namespace DorrorelRemoteDeviceConfiguration
{
    /// <summary>Where and as whom a network client logs in to a device.</summary>
    public class NetworkConfiguration
    {
        public string IpAddress { get; set; }
        public ushort Port { get; set; } = 22;
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
