using System;
using Crestron.WebScripting;
using Crestron.SimplSharp.CrestronIO;

namespace Crestron.SimplSharp.WebScripting
{
    /// <summary>
    /// HTTP response.
    /// </summary>
    public sealed class HttpCwsResponse
    {
        /// <summary>
        /// The platform response that every member writes through; only the cookie and stream
        /// wrappers are cached here.
        /// </summary>
        internal HttpCwsApiResponse _httpCwsApiResponse;

        private HttpCwsCookieCollection _cookies;

        private Stream _crestronOutputStream;

        internal HttpCwsResponse(HttpCwsApiResponse response)
        {
            _httpCwsApiResponse = response;
        }
 
        /// <summary>
        /// Leaves the platform response null, so every member fails on dereference until it is set.
        /// </summary>
        internal HttpCwsResponse()
        {
            // for internal serialization
        }

        /// <summary>
        /// Conditionally ends processing the response
        /// </summary>
        public void End()
        {
            // Behaves as the platform End does; any later writes depend on that behavior.
            _httpCwsApiResponse.End();
        }

        /// <summary>
        /// Status description string to return to client.
        /// </summary>
        public string StatusDescription
        {
            get { return _httpCwsApiResponse.StatusDescription; }
            set { _httpCwsApiResponse.StatusDescription = value; }
        }

        /// <summary>
        /// Status code to return to client
        /// </summary>
        public int StatusCode
        {
            get { return _httpCwsApiResponse.StatusCode; }
            set { _httpCwsApiResponse.StatusCode = value; }
        }

        /// <summary>
        /// NameValueCollection of HTTP response headers
        /// </summary>
        public System.Collections.Specialized.NameValueCollection Headers
        {
            get { return _httpCwsApiResponse.Headers; }
        }

        /// <summary>
        /// Cookie wrapper collection to be sent to client
        /// </summary>
        public HttpCwsCookieCollection Cookies
        {
            get
            {
                // Lazy and cached, so AppendCookie and SetCookie add to the same collection that
                // is sent back.
                if (_cookies == null && _httpCwsApiResponse.Cookies != null)
                {
                    _cookies = new HttpCwsCookieCollection(_httpCwsApiResponse.Cookies);
                }
                return _cookies;
            }
        }

        /// <summary>
        /// Write file to output buffer
        /// </summary>
        /// <param name="filename">name of the file</param>
        /// <param name="final">true if final response for the connection.  No other responses can be sent on the stream if this is true.</param>
        public void WriteFile(string filename, bool final)
        {
            // With final true, no other response can be sent on this connection afterwards.
            _httpCwsApiResponse.WriteFile(filename, final);
        }

        /// <summary>
        /// Write stream to output buffer
        /// </summary>
        /// <param name="s">stream to be written</param>
        /// <param name="final">true if final response for the connection.  No other responses can be sent on the stream if this is true.</param>
        public void Write(Stream s, bool final)
        {
            // Passes the stream's InternalStream, so the argument must be a CrestronIO Stream with
            // an inner stream; a null argument throws here.
            _httpCwsApiResponse.Write(s.InternalStream, final);
        }

        /// <summary>
        /// Write string to output buffer
        /// </summary>
        /// <param name="s">string to be written</param>
        /// <param name="final">true if final response for the connection.  No other responses can be sent on the stream if this is true.</param>
        public void Write(string s, bool final)
        {
            _httpCwsApiResponse.Write(s, final);
        }

        /// <summary>
        /// The Output Stream.
        /// </summary>
        public Stream OutputStream
        {
            get
            {
                if (_crestronOutputStream == null  && _httpCwsApiResponse.OutputStream != null)
                {
                    // Wrapped once and cached, so every write by the handler goes to the same
                    // stream instance.
                    _crestronOutputStream = new CrestronIO.MemoryStream(_httpCwsApiResponse.OutputStream);
                }
                return _crestronOutputStream;
            }
        }

        /// <summary>
        /// Control whether to buffer response body.
        /// </summary>
        public bool BufferOutput
        {
            get { return _httpCwsApiResponse.BufferOutput; }
            set { _httpCwsApiResponse.BufferOutput = value; }
        }

        /// <summary>
        /// Response content set.
        /// </summary>
        public string Charset
        {
            get { return _httpCwsApiResponse.Charset; }
            set { _httpCwsApiResponse.Charset = value; }
        }

        /// <summary>
        /// Gets or sets the Encoding object that is used to encode the content written to the outgoing Response stream
        /// </summary>
        public System.Text.Encoding ContentEncoding
        {
            get { return _httpCwsApiResponse.ContentEncoding; }
            set { _httpCwsApiResponse.ContentEncoding = value; }
        }

        /// <summary>
        /// Gets or sets the Encoding object used to encode the header value.
        /// </summary>
        public System.Text.Encoding HeaderEncoding
        {
            get { return _httpCwsApiResponse.HeaderEncoding; }
            set { _httpCwsApiResponse.HeaderEncoding = value; }
        }

        /// <summary>
        /// Content MIME Type.
        /// </summary>
        public string ContentType
        {
            get { return _httpCwsApiResponse.ContentType; }
            set { _httpCwsApiResponse.ContentType = value; }
        }

        /// <summary>
        /// True if client connected over HTTP, false if connection was disconnected.
        /// </summary>
        public Boolean IsClientConnected
        {
            get { return _httpCwsApiResponse.IsClientConnected; }
        }

        /// <summary>
        /// Don't send content, just header
        /// </summary>
        public bool SuppressContent
        {
            get { return _httpCwsApiResponse.SuppressContent; }
            set { _httpCwsApiResponse.SuppressContent = value; }
        }

        /// <summary>
        /// Clears all headers from response
        /// </summary>
        public void ClearHeaders()
        {
            _httpCwsApiResponse.ClearHeaders();
        }

        /// <summary>
        /// Clears everything from the response.  Headers and body.
        /// </summary>
        public void Clear()
        {
            _httpCwsApiResponse.Clear();
        }

        /// <summary>
        /// Clears the response body
        /// </summary>
        public void ClearContent()
        {
            _httpCwsApiResponse.ClearContent();
        }

        /// <summary>
        /// Flushes the Http Response output stream
        /// </summary>
        public void Flush()
        {
            _httpCwsApiResponse.Flush();
        }

        /// <summary>
        /// Appends a header with given name and value to the response
        /// </summary>
        /// <param name="name">name of the header to be added</param>
        /// <param name="value">value of the header to be added</param>
        public void AppendHeader(string name, string value)
        {
            _httpCwsApiResponse.AppendHeader(name, value);
        }

        /// <summary>
        /// Adds Cookie wrapper to the collection. Silently ignores duplicates that have the same name
        /// </summary>
        /// <param name="cookie">Cookie wrapper to be added</param>
        public void AppendCookie(HttpCwsCookie cookie)
        {
            // Throws a null reference if the platform response has no cookie collection, because
            // the Cookies getter then returns null.
            Cookies.Add(cookie);
        }

        /// <summary>
        /// Sets Cookie wrapper to the collection. Removes any duplicate with a matching name.
        /// </summary>
        /// <param name="cookie">Cookie wrapper to be added</param>
        public void SetCookie(HttpCwsCookie cookie)
        {
            // Differs from AppendCookie in that an existing cookie of the same name is replaced.
            Cookies.Set(cookie);
        }

        /// <summary>
        /// Redirect to specified URL
        /// </summary>
        /// <param name="url">URL to redirect to</param>
        public void Redirect(string url)
        {
            _httpCwsApiResponse.Redirect(url);
        }
    
        /// <summary>
        /// Redirect to specified URL
        /// </summary>
        /// <param name="url">URL to redirect to</param>
        /// <param name="endResponse">true to end this response</param>
        public void Redirect(string url, bool endResponse)
        {
            // With endResponse false, the handler can keep working on the response after the
            // redirect is set.
            _httpCwsApiResponse.Redirect(url, endResponse);
        }
    }
}
