/*
 * Wraps one stream in a Latin-1 reader and writer that share it, so each character is one byte
 * each way. Written text stays in the writer's 1024-character buffer until Flush or Dispose.
 */
using System.Text;

namespace TalraTix
{
    /// <summary>
    /// IAMStream over a connection's stream (a TcpClient's NetworkStream, an SslStream): text in and out, one
    /// byte per character.
    /// </summary>
    public class AMStream_ : IAMStream
    {
        readonly System.IO.Stream _stream;
        readonly System.IO.StreamReader _reader;
        readonly System.IO.StreamWriter _writer;
        public bool IsServer { get; }
        public bool IsSSL { get; }

        public AMStream_(System.IO.Stream stream, bool isServer, bool isSSL = false)
        {
            _stream = stream; IsServer = isServer; IsSSL = isSSL;
            // detectEncodingFromByteOrderMarks false keeps Latin-1 for every byte. leaveOpen true
            // leaves the stream for Dispose to close itself, last.
            _reader = new System.IO.StreamReader(stream, Encoding.Latin1, false, 1024, true);
            // Lines are written ending in CR LF on every platform.
            _writer = new System.IO.StreamWriter(stream, Encoding.Latin1, 1024, true) { NewLine = "\r\n" };
        }

        public string ReadLine() => _reader.ReadLine();
        public int Read(char[] buf, int off, int len) => _reader.ReadBlock(buf, off, len);
        public void WriteLine() => _writer.WriteLine();
        public void Write(string val) => _writer.Write(val);
        public void WriteLine(string val) => _writer.WriteLine(val);
        public void Flush() => _writer.Flush();
        public void Close() => Dispose();
        /// <summary>
        /// The writer goes first so its buffered text is flushed while the stream is still open.
        /// </summary>
        public void Dispose() { _writer.Dispose(); _reader.Dispose(); _stream.Dispose(); }
    }
}
