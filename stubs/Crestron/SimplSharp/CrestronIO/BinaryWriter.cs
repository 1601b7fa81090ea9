// Stand-in for Crestron.SimplSharp.CrestronIO.BinaryWriter, handed on to System.IO.BinaryWriter.
namespace Crestron.SimplSharp.CrestronIO
{
    public class BinaryWriter : System.IO.BinaryWriter
    {
        public BinaryWriter(FileStream stream) : base(stream) { }
    }
}
