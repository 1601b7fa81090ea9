// Stand-in for Crestron.SimplSharp.CrestronIO.SeekOrigin (values as System.IO's).
namespace Crestron.SimplSharp.CrestronIO
{
    public enum SeekOrigin { Begin = 0, Current = 1, End = 2 }
}
