// Stand-in for Crestron.SimplSharp.CrestronIO.BinaryWriter, handed on to System.IO.BinaryWriter.
namespace Crestron.SimplSharp.CrestronIO
{
    public class BinaryWriter : System.IO.BinaryWriter
    {
        public BinaryWriter(System.IO.Stream stream) : base(stream) { }
    }
}
