// Stand-in for Crestron.SimplSharp.CrestronIO.FileInfo (System.IO.FileInfo).
namespace Crestron.SimplSharp.CrestronIO
{
    /// <summary>
    /// Only Name is offered here, unlike the public class, which also gives the file's length and
    /// full name.
    /// </summary>
    public class FileInfo
    {
        readonly System.IO.FileInfo _info;
        public FileInfo(string path) { _info = new System.IO.FileInfo(path); }
        public string Name { get { return _info.Name; } }
    }
}
