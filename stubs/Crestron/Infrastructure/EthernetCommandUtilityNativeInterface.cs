// Stand-in for the processor's firewall/port-forwarding calls (Crestron.Infrastructure): nothing to open here.
namespace Crestron.Infrastructure
{
    public static class EthernetCommandUtilityNativeInterface
    {
        public static bool iMXPATAdd(int port, string protocol) { return true; }
        public static bool iMXPATRemove(int port, string protocol) { return true; }
    }
}
