// Stand-in for the control system's file enums (Crestron.SimplSharp.CrestronIO FileMode, FileAccess,
// SeekOrigin): the same values as System.IO's, to which they are handed on.
namespace Crestron.SimplSharp.CrestronIO
{
    public enum FileMode { CreateNew = 1, Create = 2, Open = 3, OpenOrCreate = 4, Truncate = 5, Append = 6 }
    public enum FileAccess { Read = 1, Write = 2, ReadWrite = 3 }
    public enum SeekOrigin { Begin = 0, Current = 1, End = 2 }
}
