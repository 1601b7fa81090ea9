// Stand-in for Crestron.SimplSharp.CrestronIO.BinaryReader, handed on to System.IO.BinaryReader.
namespace Crestron.SimplSharp.CrestronIO
{
    public class BinaryReader : System.IO.BinaryReader
    {
        public BinaryReader(FileStream stream) : base(stream) { }
    }
}
