// Stand-in for Crestron.SimplSharp.CrestronIO.FileMode and FileAccess (values as System.IO's).
namespace Crestron.SimplSharp.CrestronIO
{
    public enum FileMode { CreateNew = 1, Create = 2, Open = 3, OpenOrCreate = 4, Truncate = 5, Append = 6 }
    public enum FileAccess { Read = 1, Write = 2, ReadWrite = 3 }
}
