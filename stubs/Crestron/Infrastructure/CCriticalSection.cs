// Stand-in for Crestron.Infrastructure.CCriticalSection (the firmware's own lock): the same lock as Crestron.SimplSharp's.
namespace Crestron.Infrastructure
{
    public class CCriticalSection : Crestron.SimplSharp.CCriticalSection { }
}
