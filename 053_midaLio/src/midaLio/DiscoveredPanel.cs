namespace midaLio
{
    /// <summary>A panel found by the cloud discovery: its id, local address, port, access token and MAC.</summary>
    internal sealed class DiscoveredPanel
    {
        private readonly string id;
        private readonly string ip;
        private readonly int port;
        private readonly string token;
        private readonly string mac;

        public DiscoveredPanel(string id, string ip, int port, string token, string mac)
        {
            this.id = id;
            this.ip = ip;
            this.port = port;
            this.token = token;
            this.mac = mac;
        }

        public string GetId() => id;
        public string GetIp() => ip;
        public int GetPort() => port;
        public string GetToken() => token;
        public string GetMac() => mac;
    }
}
