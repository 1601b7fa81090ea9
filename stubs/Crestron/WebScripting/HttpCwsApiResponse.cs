// Stand-in for Crestron.WebScripting.HttpCwsApiResponse: the reply to a CWS request, buffered and sent through
// System.Net.HttpListenerResponse on Flush, End, or when the handler returns.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;

namespace Crestron.WebScripting
{
    public class HttpCwsApiResponse
    {
        readonly HttpListenerResponse _r;
        readonly MemoryStream _buffer = new MemoryStream();
        bool _started, _ended;

        internal HttpCwsApiResponse(HttpListenerResponse response)
        {
            _r = response;
            Cookies = new HttpCwsApiCookieCollection();
            ContentEncoding = Encoding.UTF8;
            HeaderEncoding = Encoding.UTF8;
            BufferOutput = true;
        }

        public int StatusCode { get { return _r.StatusCode; } set { _r.StatusCode = value; } }
        public string StatusDescription { get { return _r.StatusDescription; } set { _r.StatusDescription = value; } }
        public string ContentType { get { return _r.ContentType; } set { _r.ContentType = value; } }
        public string Charset { get; set; }
        public Encoding ContentEncoding { get; set; }
        public Encoding HeaderEncoding { get; set; }
        public bool BufferOutput { get; set; }
        public bool SuppressContent { get; set; }
        public NameValueCollection Headers { get { return _r.Headers; } }
        public HttpCwsApiCookieCollection Cookies { get; private set; }
        public Stream OutputStream { get { return _buffer; } }
        public bool IsClientConnected { get { return !_ended; } }

        public void AppendHeader(string name, string value) { _r.AppendHeader(name, value); }
        public void ClearHeaders() { _r.Headers.Clear(); }
        public void ClearContent() { _buffer.SetLength(0); }
        public void Clear() { ClearContent(); }

        public void Write(string s, bool final)
        {
            var bytes = ContentEncoding.GetBytes(s ?? "");
            _buffer.Write(bytes, 0, bytes.Length);
            if (final) End();
        }

        public void Write(Stream s, bool final)
        {
            s.CopyTo(_buffer);
            if (final) End();
        }

        public void WriteFile(string filename, bool final)
        {
            var bytes = File.ReadAllBytes(filename);
            _buffer.Write(bytes, 0, bytes.Length);
            if (final) End();
        }

        public void Redirect(string url) { Redirect(url, true); }
        public void Redirect(string url, bool endResponse)
        {
            _r.Redirect(url);
            if (endResponse) End();
        }

        /// <summary>Sends the status, headers and cookies (the first time) and the buffered body so far.</summary>
        public void Flush()
        {
            if (_ended) return;
            try
            {
                if (!_started)
                {
                    _started = true;
                    if (Charset != null && _r.ContentType != null && !_r.ContentType.Contains("charset")) _r.ContentType += "; charset=" + Charset;
                    foreach (string name in Cookies.AllKeys) _r.AppendHeader("Set-Cookie", Cookies[name].ToString());
                }
                if (!SuppressContent && _buffer.Length > 0) _r.OutputStream.Write(_buffer.GetBuffer(), 0, (int)_buffer.Length);
                _r.OutputStream.Flush();
            }
            catch (Exception) { _ended = true; }
            _buffer.SetLength(0);
        }

        /// <summary>Sends what is left and closes the reply.</summary>
        public void End()
        {
            if (_ended) return;
            if (!_started && !SuppressContent) _r.ContentLength64 = _buffer.Length;
            Flush();
            _ended = true;
            try { _r.Close(); } catch (Exception) { }
        }
    }
}
