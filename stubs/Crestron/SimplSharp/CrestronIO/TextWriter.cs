// Stand-in for Crestron.SimplSharp.CrestronIO.TextWriter: a writer that hands every call on to the
// System.IO.TextWriter it wraps (InternalWriter).
using System.Text;

namespace Crestron.SimplSharp.CrestronIO
{
    public class TextWriter : System.IO.TextWriter
    {
        public TextWriter(System.IO.TextWriter internalWriter) { InternalWriter = internalWriter; }

        public System.IO.TextWriter InternalWriter { get; protected set; }

        public override Encoding Encoding { get { return InternalWriter.Encoding; } }
        public override void Write(char value) { InternalWriter.Write(value); }
        public override void Write(string value) { InternalWriter.Write(value); }
        public override void Write(char[] buffer, int index, int count) { InternalWriter.Write(buffer, index, count); }
        public override void Flush() { InternalWriter.Flush(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) InternalWriter.Dispose();
            base.Dispose(disposing);
        }
    }
}
