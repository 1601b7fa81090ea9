// Stand-in for Crestron.Infrastructure.Linux.MonoSupport: this program runs on .NET, not Mono.
namespace Crestron.Infrastructure.Linux
{
    public static class MonoSupport
    {
        public static bool IsRunningOnMono() { return false; }
    }
}
