/*
 * Represents one media profile of an ONVIF camera, and reads and writes its stream settings by
 * calling into a native ONVIF library through OnvifNativeApi. The internal constructor stores the
 * profile's tokens and encoder values, then fetches the stream URIs, the snapshot URI and the
 * video options in that order, so a new profile is filled in by the time construction returns.
 * Every native call follows one pattern: strings are encoded with code page 28591 plus a trailing
 * NUL, pinned with GCHandle, passed as pointers and freed, and a finally block frees any handle an
 * exception left pinned. Each operation first tries without credentials unless the owning
 * OnvifDevice already has AuthenticationIsRequired set; a NOTAUTHORIZED reply sets that flag and
 * leads to a retry with the device's UserName and Password. Credentials are written into stream
 * URIs, and updateCredentials rewrites those URIs with a new user name and password.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

using Crestron.Infrastructure;
using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronSockets;
using Crestron.SimplSharp.Net;

namespace Crestron.SimplSharp.Onvif {

    /// <summary>
    /// OnvifProfile class.
    /// </summary>
    public class OnvifProfile {

        /// <summary>
        /// Text returned by ToString. It is built once at the end of the constructor from the
        /// profile name argument, so a later change to Name does not alter it.
        /// </summary>
        private readonly string _ToString;

        /// <summary>
        /// ProfileToken variable.
        /// </summary>
        internal readonly string _ProfileToken;

        /// <summary>
        /// VideoEncoderToken variable.
        /// </summary>
        internal readonly string _VideoEncoderToken;

        /// <summary>
        /// Backing list for VideoOptions. GetVideoOptions clears and refills it in place, so the
        /// read-only wrapper given to callers always shows the current contents.
        /// </summary>
        private List<VideoOption> _VideoOptions;

        /// <summary>
        /// VideoOptions property.
        /// </summary>
        public ReadOnlyCollection<VideoOption> VideoOptions;

        /// <summary>
        /// Backing list for StreamUriList, filled by GetStreamUri. updateCredentials replaces it
        /// with a new list instead of editing it, so a wrapper a caller obtained before that call
        /// keeps showing the old URIs.
        /// </summary>
        private List<Uri> _StreamUriList;

        /// <summary>
        /// Last bit rate the device accepted. It starts as the constructor argument and the BitRate
        /// setter changes it only when the native call returns ONVIF_OK.
        /// </summary>
        private uint _BitRate;

        /// <summary>
        /// Last frame rate the device accepted. It starts as the constructor argument and the
        /// FrameRate setter changes it only when the native call returns ONVIF_OK.
        /// </summary>
        private uint _FrameRate;

        /// <summary>
        /// Stream types GetStreamUri requests, in this order. Each entry adds at most one URI, so
        /// the list holds no more than two.
        /// </summary>
        private static eStreamType[] StreamTypeArray = { eStreamType.unicast, eStreamType.multicast };
        /// <summary>
        /// Transport protocols tried for each stream type, in order. HTTP is requested only when
        /// the RTSP request for that stream type does not return ONVIF_OK.
        /// </summary>
        private static eTransportProtocol[] TransportProtocolArray = { eTransportProtocol.Rtsp, eTransportProtocol.Http };

        /// <summary>
        /// ToString override.
        /// </summary>
        /// <returns></returns>
        public override string ToString() {
            return _ToString;
        }

        /// <summary>
        /// Device property.
        /// </summary>
        public OnvifDevice Device { get; internal set; }

        /// <summary>
        /// PTZ property.
        /// </summary>
        public PTZControl PTZ { get; internal set; }

        /// <summary>
        /// Currently selected video option.
        /// </summary>
        public VideoOption CurrentVideoOption { get; internal set; }

        /// <summary>
        /// StreamsRequireAuthentication property.
        /// </summary>
        public bool StreamsRequireAuthentication { get; internal set; }

        /// <summary>
        /// The parameterless constructor is private, so instances come only from the internal
        /// constructor, which always has a device to work with.
        /// </summary>
        private OnvifProfile() { }
        
        /// <summary>
        /// Builds the profile from values already read from the device; _encoding is cast directly
        /// to VideoEncodingTypes and the tokens are stored as given. The three fetch calls at the
        /// end read Device, the tokens and both backing lists, so these assignments must stay above
        /// them. If any fetch throws OnvifException, the constructor fails and no profile is
        /// returned.
        /// </summary>
        internal OnvifProfile(OnvifDevice _inputDevice, string _profileName, string _profileToken, string _videoEncoderToken, string _ptzConfigToken, uint _encoding, uint _frameRate, uint _interval, uint _bitRate, uint _width, uint _height) {

            Device = _inputDevice;

            Name = _profileName;
            _ProfileToken = _profileToken;
            _VideoEncoderToken = _videoEncoderToken;
            VideoEncoding = (VideoEncodingTypes)_encoding;
            Width = _width;
            Height = _height;
            _BitRate = _bitRate;
            _FrameRate = _frameRate;

            // Each wrapper must be created after its list; the wrapper reads through to that list,
            // so the two stay in step as long as the list object is not replaced.
            _VideoOptions = new List<VideoOption>();
            VideoOptions = new ReadOnlyCollection<VideoOption>(_VideoOptions);

            _StreamUriList = new List<Uri>();
            StreamUriList = new ReadOnlyCollection<Uri>(_StreamUriList);

            // CheckIfStreamUriRequiresAuth, reached from GetStreamUri below, is the only code here
            // that sets this to true.
            StreamsRequireAuthentication = false;

            // PTZControl is created only when the device reports PTZ support; otherwise PTZ stays
            // null and callers must check it before use.
            if (Device.SupportsPTZ) {
                PTZ = new PTZControl(this, _ptzConfigToken);
            }

            // Stream URIs come first because GetStreamUri can set Device.AuthenticationIsRequired,
            // which makes the next two calls skip their unauthenticated attempt. The statuses
            // returned by the next two calls are not checked here, so a failure leaves SnapshotUri
            // null or VideoOptions empty.
            GetStreamUri();
            GetSnapshotUri();
            GetVideoOptions();

            _ToString = "Profile: " + _profileName;
        }

        /// <summary>
        /// Name property.
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// StreamUriList property.
        /// </summary>
        public ReadOnlyCollection<Uri> StreamUriList { get; private set; }

        /// <summary>
        /// SnapshotUri property.
        /// </summary>
        public Uri SnapshotUri { get; private set; }

        /// <summary>
        /// BitRate property.
        /// </summary>
        public uint BitRate {
            get {
                return _BitRate;
            }
            // Sends the new bit rate for this profile's encoder to the device and updates the
            // cached value only on ONVIF_OK; any other status is logged and the getter keeps
            // returning the old value. The status starts at NOTAUTHORIZED, so when the device is
            // already known to need authentication, the unauthenticated block is skipped and
            // control goes straight to the retry with credentials.
            set {
                // A default GCHandle is not allocated, which lets the finally block tell which
                // handles still need freeing.
                GCHandle _gchMediaCapabilitiesUrl = new GCHandle();
                GCHandle _gchProfileToken = new GCHandle();
                GCHandle _gchEncoderToken = new GCHandle();
                GCHandle _gchUsername = new GCHandle();
                GCHandle _gchPassword = new GCHandle();
                GCHandle _gchErrorString = new GCHandle();
                try {

                    OnvifNativeStatus _Status = OnvifNativeStatus.ONVIF_NOTAUTHORIZED;

                    // Unauthenticated attempt. The pinned single-NUL buffer goes into both the
                    // user name and the password positions of the native call.
                    if (!Device.AuthenticationIsRequired) {

                        // Code page 28591 is ISO-8859-1, one byte per character, and the appended
                        // NUL makes each buffer a terminated C string. Pinning stops the array
                        // from moving while the native side holds its address.
                        _gchMediaCapabilitiesUrl = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(Device._MediaCapabilitiesUrl+"\0"), GCHandleType.Pinned);
                        _gchProfileToken = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(_ProfileToken + "\0"), GCHandleType.Pinned);
                        _gchEncoderToken = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(_VideoEncoderToken + "\0"), GCHandleType.Pinned);
                        _gchErrorString = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes("\0"), GCHandleType.Pinned);
                        
                        IntPtr _ipMediaCapabilitiesUrl = _gchMediaCapabilitiesUrl.AddrOfPinnedObject();
                        IntPtr _ipProfileToken = _gchProfileToken.AddrOfPinnedObject();
                        IntPtr _ipEncoderToken = _gchEncoderToken.AddrOfPinnedObject();
                        IntPtr _ipErrorString = _gchErrorString.AddrOfPinnedObject();

                        _Status = OnvifNativeApi.setBitrate(_ipMediaCapabilitiesUrl, _ipProfileToken, _ipEncoderToken, value, _ipErrorString, _ipErrorString);

                        // Each handle is freed right after the call. Free clears the local handle,
                        // so IsAllocated becomes false and the finally block skips it.
                        _gchMediaCapabilitiesUrl.Free();
                        _gchProfileToken.Free();
                        _gchEncoderToken.Free();
                        _gchErrorString.Free();
                    }
                    // Reached after a NOTAUTHORIZED reply, or when the unauthenticated attempt was
                    // skipped. The flag is set on the shared Device, so later calls through that
                    // device go straight to credentials.
                    if (_Status == OnvifNativeStatus.ONVIF_NOTAUTHORIZED) {
                        Device.AuthenticationIsRequired = true;

                        // With no stored user name or password there is nothing to retry with. The
                        // status stays NOTAUTHORIZED and the switch below logs it as a credentials
                        // error.
                        if ((Device.UserName == null) || (Device.Password == null)) {
                            _Status = OnvifNativeStatus.ONVIF_NOTAUTHORIZED;
                        }
                        else {

                            // The buffers are allocated and pinned again because the
                            // unauthenticated block freed its own, and that block may not have run
                            // at all.
                            _gchMediaCapabilitiesUrl = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(Device._MediaCapabilitiesUrl+"\0"), GCHandleType.Pinned);
                            _gchProfileToken = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(_ProfileToken+"\0"), GCHandleType.Pinned);
                            _gchEncoderToken = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(_VideoEncoderToken+"\0"), GCHandleType.Pinned);
                            _gchUsername = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(Device.UserName+"\0"), GCHandleType.Pinned);
                            _gchPassword = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(Device.Password+"\0"), GCHandleType.Pinned);
                            
                            IntPtr _ipMediaCapabilitiesUrl = _gchMediaCapabilitiesUrl.AddrOfPinnedObject();
                            IntPtr _ipProfileToken = _gchProfileToken.AddrOfPinnedObject();
                            IntPtr _ipEncoderToken = _gchEncoderToken.AddrOfPinnedObject();
                            IntPtr _ipUsername = _gchUsername.AddrOfPinnedObject();
                            IntPtr _ipPassword = _gchPassword.AddrOfPinnedObject();

                            _Status = OnvifNativeApi.setBitrate(_ipMediaCapabilitiesUrl, _ipProfileToken, _ipEncoderToken, value, _ipUsername, _ipPassword);

                            // Records on the device that the stored credentials were accepted.
                            if (_Status == OnvifNativeStatus.ONVIF_OK) {
                                Device.AuthenticationSucceeded = true;
                            }

                            _gchMediaCapabilitiesUrl.Free();
                            _gchProfileToken.Free();
                            _gchEncoderToken.Free();
                            _gchUsername.Free();
                            _gchPassword.Free();
                        }
                    }
                    
                    // Only ONVIF_OK changes state. A status not listed here passes through without
                    // a log entry and the cached value is kept.
                    switch (_Status) {
                        case OnvifNativeStatus.ONVIF_OK:
                            _BitRate = value;
                            break;

                        case OnvifNativeStatus.ONVIF_FAIL:
                            Logger.Error("Setting ONVIF bitrate failed.");
                            break;

                        case OnvifNativeStatus.ONVIF_BADPARAMETER:
                            Logger.Error("Setting ONVIF bitrate failed.");
                            break;

                        case OnvifNativeStatus.ONVIF_OUTOFRANGE:
                            Logger.Error("Setting ONVIF bitrate error, value out of range.");
                            break;

                        case OnvifNativeStatus.ONVIF_MEMORYERROR:
                            Logger.Error("Setting ONVIF bitrate memory error.");
                            break;

                        case OnvifNativeStatus.ONVIF_NOTAUTHORIZED:
                            Logger.Error("Setting ONVIF bitrate failed because username/password is wrong.");
                            break;
                    }
                }
                catch (Exception ex) {
                    // Any exception from encoding, pinning or the native call is wrapped in
                    // OnvifException. The finally block still runs first and releases the pinned
                    // buffers.
                    throw new OnvifException(ex);
                }
                finally {
                    // Only handles that are still allocated are freed; that happens when an
                    // exception interrupted a block before its own Free calls.
                    if (_gchMediaCapabilitiesUrl.IsAllocated) { _gchMediaCapabilitiesUrl.Free(); }
                    if (_gchProfileToken.IsAllocated) { _gchProfileToken.Free(); }
                    if (_gchEncoderToken.IsAllocated) { _gchEncoderToken.Free(); }
                    if (_gchUsername.IsAllocated) { _gchUsername.Free(); }
                    if (_gchPassword.IsAllocated) { _gchPassword.Free(); }
                    if (_gchErrorString.IsAllocated) { _gchErrorString.Free(); }
                }
            }
        }

        /// <summary>
        /// FrameRate property.
        /// </summary>
        public uint FrameRate {
            get {
                return _FrameRate;
            }
            // Same flow as the BitRate setter, but it calls setFramerate. _FrameRate changes only
            // on ONVIF_OK, and the other statuses are logged with framerate wording.
            set {
                GCHandle _gchMediaCapabilitiesUrl = new GCHandle();
                GCHandle _gchProfileToken = new GCHandle();
                GCHandle _gchEncoderToken = new GCHandle();
                GCHandle _gchUsername = new GCHandle();
                GCHandle _gchPassword = new GCHandle();
                GCHandle _gchErrorString = new GCHandle();
                try {

                    OnvifNativeStatus _Status = OnvifNativeStatus.ONVIF_NOTAUTHORIZED;

                    // Skipped when the device already requires authentication, because _Status
                    // then starts at NOTAUTHORIZED and goes straight to the credentialed retry.
                    if (!Device.AuthenticationIsRequired) {

                        _gchMediaCapabilitiesUrl = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(Device._MediaCapabilitiesUrl+"\0"), GCHandleType.Pinned);
                        _gchProfileToken = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(_ProfileToken + "\0"), GCHandleType.Pinned);
                        _gchEncoderToken = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(_VideoEncoderToken + "\0"), GCHandleType.Pinned);
                        _gchErrorString = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes("\0"), GCHandleType.Pinned);
                        
                        IntPtr _ipMediaCapabilitiesUrl = _gchMediaCapabilitiesUrl.AddrOfPinnedObject();
                        IntPtr _ipProfileToken = _gchProfileToken.AddrOfPinnedObject();
                        IntPtr _ipEncoderToken = _gchEncoderToken.AddrOfPinnedObject();
                        IntPtr _ipErrorString = _gchErrorString.AddrOfPinnedObject();

                        _Status = OnvifNativeApi.setFramerate(_ipMediaCapabilitiesUrl, _ipProfileToken, _ipEncoderToken, value, _ipErrorString, _ipErrorString);

                        _gchMediaCapabilitiesUrl.Free();
                        _gchProfileToken.Free();
                        _gchEncoderToken.Free();
                        _gchErrorString.Free();
                    }
                    if (_Status == OnvifNativeStatus.ONVIF_NOTAUTHORIZED) {
                        Device.AuthenticationIsRequired = true;

                        // A null user name or password leaves the status at NOTAUTHORIZED, which
                        // the switch below reports as a credentials error.
                        if ((Device.UserName == null) || (Device.Password == null)) {
                            _Status = OnvifNativeStatus.ONVIF_NOTAUTHORIZED;
                        }
                        else {

                            _gchMediaCapabilitiesUrl = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(Device._MediaCapabilitiesUrl + "\0"), GCHandleType.Pinned);
                            _gchProfileToken = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(_ProfileToken + "\0"), GCHandleType.Pinned);
                            _gchEncoderToken = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(_VideoEncoderToken + "\0"), GCHandleType.Pinned);
                            _gchUsername = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(Device.UserName + "\0"), GCHandleType.Pinned);
                            _gchPassword = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(Device.Password + "\0"), GCHandleType.Pinned);
                            
                            IntPtr _ipMediaCapabilitiesUrl = _gchMediaCapabilitiesUrl.AddrOfPinnedObject();
                            IntPtr _ipProfileToken = _gchProfileToken.AddrOfPinnedObject();
                            IntPtr _ipEncoderToken = _gchEncoderToken.AddrOfPinnedObject();
                            IntPtr _ipUsername = _gchUsername.AddrOfPinnedObject();
                            IntPtr _ipPassword = _gchPassword.AddrOfPinnedObject();

                            _Status = OnvifNativeApi.setFramerate(_ipMediaCapabilitiesUrl, _ipProfileToken, _ipEncoderToken, value, _ipUsername, _ipPassword);

                            // Marks the device's stored credentials as accepted.
                            if (_Status == OnvifNativeStatus.ONVIF_OK) {
                                Device.AuthenticationSucceeded = true;
                            }

                            _gchMediaCapabilitiesUrl.Free();
                            _gchProfileToken.Free();
                            _gchEncoderToken.Free();
                            _gchUsername.Free();
                            _gchPassword.Free();
                        }
                    }

                    switch (_Status) {
                        case OnvifNativeStatus.ONVIF_OK:
                            _FrameRate = value;
                            break;

                        case OnvifNativeStatus.ONVIF_FAIL:
                            Logger.Error("Setting ONVIF framerate failed.");
                            break;

                        case OnvifNativeStatus.ONVIF_BADPARAMETER:
                            Logger.Error("Setting ONVIF framerate failed.");
                            break;

                        case OnvifNativeStatus.ONVIF_OUTOFRANGE:
                            Logger.Error("Setting ONVIF framerate error, value out of range.");
                            break;

                        case OnvifNativeStatus.ONVIF_MEMORYERROR:
                            Logger.Error("Setting ONVIF framerate memory error.");
                            break;

                        case OnvifNativeStatus.ONVIF_NOTAUTHORIZED:
                            Logger.Error("Setting ONVIF framerate failed because username/password is wrong.");
                            break;
                    }
                }
                catch (Exception ex) {
                    // Wraps any failure in OnvifException after the finally block has released
                    // every handle still pinned.
                    throw new OnvifException(ex);
                }
                finally {
                    if (_gchMediaCapabilitiesUrl.IsAllocated) { _gchMediaCapabilitiesUrl.Free(); }
                    if (_gchProfileToken.IsAllocated) { _gchProfileToken.Free(); }
                    if (_gchEncoderToken.IsAllocated) { _gchEncoderToken.Free(); }
                    if (_gchUsername.IsAllocated) { _gchUsername.Free(); }
                    if (_gchPassword.IsAllocated) { _gchPassword.Free(); }
                    if (_gchErrorString.IsAllocated) { _gchErrorString.Free(); }
                }
            }
        }

        /// <summary>
        /// VideoEncoding property.
        /// </summary>
        public VideoEncodingTypes VideoEncoding { get; internal set; }

        /// <summary>
        /// Width property.
        /// </summary>
        public uint Width { get; internal set; }

        /// <summary>
        /// Height property.
        /// </summary>
        public uint Height { get; internal set; }

        /// <summary>
        /// Probes one stream URI with a single raw request over a TCP connection. It sets
        /// StreamsRequireAuthentication when the reply text contains "401 unauthorized" in any
        /// letter case, and it never clears the flag, so one protected URI marks the whole profile.
        /// A failed connection or an empty reply leaves the flag unchanged.
        /// </summary>
        private void CheckIfStreamUriRequiresAuth(Uri uri) {

            byte[] _Buffer;

            // HTTP gets a HEAD request built from AbsolutePath, which has no query string, so the
            // user and pw parameters that PutCredentialsIntoUrl places in the query are not part
            // of this request.
            if (uri.Scheme == Uri.UriSchemeHttp) {
                _Buffer = Encoding.ASCII.GetBytes("HEAD " + uri.AbsolutePath + " HTTP/1.1\r\n" +
                    "Host:" + uri.Host + "\r\n" +
                    "Content-Length: 0\r\n\r\n");
            }
            else if (uri.Scheme.ToLower() == "rtsp") {
                // RTSP gets a DESCRIBE for the full URI with CSeq 1. AbsoluteUri keeps any user
                // info embedded in the URL.
                _Buffer = Encoding.ASCII.GetBytes("DESCRIBE " + uri.AbsoluteUri + " RTSP/1.0\r\n" +
                        "CSeq: 1\r\n\r\n");
            }
            else {
                Logger.Warn("Detected an unsupported URL in Onvif");
                return;
            }

            // 4096 is the receive buffer size. Only one ReceiveData call is made, so only the
            // first chunk of the reply is examined.
            TCPClient _TCPClient = new TCPClient(uri.Host, uri.Port, 4096);
            SocketErrorCodes _Status = _TCPClient.ConnectToServer();

            if ((_Status == SocketErrorCodes.SOCKET_OK) || (_Status == SocketErrorCodes.SOCKET_ALREADY_CONNECTED)) {
                _TCPClient.SendData(_Buffer, _Buffer.Length);

                int _Bytes = _TCPClient.ReceiveData();
                if (_Bytes > 0) {
                    // The reply is lowercased before the search, so "RTSP/1.0 401 Unauthorized"
                    // and "HTTP/1.1 401 Unauthorized" both match.
                    string _Output = Encoding.ASCII.GetString(_TCPClient.IncomingDataBuffer, 0, _TCPClient.IncomingDataBuffer.Length);
                    if (_Output.ToLower().Contains("401 unauthorized")) {
                        StreamsRequireAuthentication = true;
                    }
                }
            }

            // Disconnect and Dispose run whether or not the connection succeeded.
            _TCPClient.DisconnectFromServer();
            _TCPClient.Dispose();
        }

        /// <summary>
        /// Returns url with the user name and password embedded: RTSP URLs get them as user info,
        /// and HTTP URLs get them as user and pw query parameters. The input comes back unchanged
        /// if either credential is null or empty, if the URL does not parse as absolute, or if the
        /// scheme is neither rtsp nor http. With replace false, credentials already present are
        /// kept; with replace true, they are overwritten.
        /// </summary>
        private string PutCredentialsIntoUrl(string url, string username, string password, bool replace) {
            Uri _Uri;

            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password)) {
                return url;
            }

            if (Uri.TryCreate(url, UriKind.Absolute, out _Uri)) {
                if (_Uri.Scheme.ToLower() == "rtsp") {
                    // If username and password are not in the RTSP URL
                    if (!new Regex("rtsp://[^:]*:[^@]*@", RegexOptions.IgnoreCase).IsMatch(url)) {
                        Match _Match = new Regex("rtsp://", RegexOptions.IgnoreCase).Match(url);
                        url = url.Replace(_Match.ToString(), _Match + HttpUtility.UrlEncode(username) + ":" + HttpUtility.UrlEncode(password) + "@");
                    }
                    // If we want to replace a wrong username and password
                    else if (replace) {
                        // The URL is rebuilt from the parsed Uri with the credentials inserted as
                        // given, without URL encoding, and with the port written out explicitly.
                        // Any fragment is lost because PathAndQuery excludes it.
                        url = "rtsp://" + username + ":" + password + "@" + _Uri.Host + ":" + _Uri.Port + _Uri.PathAndQuery;
                    }
                }
                else if (_Uri.Scheme == Uri.UriSchemeHttp) {
                    // No HTTP query, let's create one
                    if (string.IsNullOrEmpty(_Uri.Query)) {
                        url += "?user=" + HttpUtility.UrlEncode(username) + "&pw=" + HttpUtility.UrlEncode(password);
                    }
                    // Else let's parse query
                    else {
                        NameValueCollection _Parsed = HttpUtility.ParseQueryString(_Uri.Query);

                        if (replace) {
                            // Replace mode overwrites both values whether or not they were already
                            // present.
                            _Parsed.Set("user", username);
                            _Parsed.Set("pw", password);
                        }
                        else {
                            // Without replace, only missing or empty values are filled. For
                            // example, a query of ?user=guest keeps guest and gains a pw
                            // parameter.
                            if (string.IsNullOrEmpty(_Parsed["user"])) {
                                _Parsed.Set("user", username);
                            }
                            if (string.IsNullOrEmpty(_Parsed["pw"])) {
                                _Parsed.Set("pw", password);
                            }
                        }

                        // Uri.Query includes its leading ?, so the whole old query text is swapped
                        // for the re-serialized collection.
                        url = url.Replace(_Uri.Query, "?" + _Parsed.ToString());
                    }
                }
                else {
                    // Any scheme other than rtsp and http, such as https, is logged and the URL is
                    // returned unchanged.
                    Logger.Warn("Unknown scheme found in PutCredentialsIntoUrl");
                }
            }
            else {
                Logger.Error("Error creating Uri in PutCredentialsIntoUrl.");
            }
            return url;
        }

        /// <summary>
        /// Fills _StreamUriList with at most one URI per entry of StreamTypeArray, trying RTSP
        /// before HTTP for each. A first unauthenticated unicast RTSP request only finds out
        /// whether the device demands authentication; its URI is not kept, because the loop
        /// overwrites streamUri. The loop runs when authentication is not required, or when it is
        /// and both credentials are non-empty; otherwise the list stays empty.
        /// </summary>
        private void GetStreamUri() {
            OnvifNativeStatus _Status = OnvifNativeStatus.ONVIF_OK;

            string streamUri = "";
            GCHandle _gchMediaCapabilitiesUrl, _gchProfileToken, _gchUsername, _gchPassword, _gchErrorString;
            _gchMediaCapabilitiesUrl = new GCHandle();
            _gchProfileToken = new GCHandle();
            _gchUsername = new GCHandle();
            _gchPassword = new GCHandle();
            _gchErrorString = new GCHandle();

            try {

                // Starting at NOTAUTHORIZED keeps the status meaningful when the device already
                // requires authentication and the probe below is skipped.
                _Status = OnvifNativeStatus.ONVIF_NOTAUTHORIZED;

                if (!Device.AuthenticationIsRequired) {

                    _gchMediaCapabilitiesUrl = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(Device._MediaCapabilitiesUrl+"\0"), GCHandleType.Pinned);
                    _gchProfileToken = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(_ProfileToken+"\0"), GCHandleType.Pinned);
                    _gchErrorString = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes("\0"), GCHandleType.Pinned);
                        
                    IntPtr _ipMediaCapabilitiesUrl = _gchMediaCapabilitiesUrl.AddrOfPinnedObject();
                    IntPtr _ipProfileToken = _gchProfileToken.AddrOfPinnedObject();
                    IntPtr _ipErrorString = _gchErrorString.AddrOfPinnedObject();

                    _Status = OnvifNativeApi.getStreamUrl(_ipMediaCapabilitiesUrl, _ipProfileToken, eStreamType.unicast, eTransportProtocol.Rtsp, out streamUri, _ipErrorString, _ipErrorString);

                    _gchMediaCapabilitiesUrl.Free();
                    _gchProfileToken.Free();
                    _gchErrorString.Free();

                    if (_Status == OnvifNativeStatus.ONVIF_NOTAUTHORIZED) {
                        Device.AuthenticationIsRequired = true;
                    }
                }
                // When authentication is not required, the loop still passes Device.UserName and
                // Device.Password. A null value becomes a lone NUL terminator through the string
                // concatenation.
                if ((Device.AuthenticationIsRequired && !String.IsNullOrEmpty(Device.UserName) && !String.IsNullOrEmpty(Device.Password)) || (!Device.AuthenticationIsRequired)) {

                    foreach (eStreamType _StreamType in StreamTypeArray) {

                        foreach (eTransportProtocol _TransportProtocol in TransportProtocolArray) {

                            // The buffers are pinned again on every pass because each pass frees
                            // them after its native call.
                            _gchMediaCapabilitiesUrl = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(Device._MediaCapabilitiesUrl + "\0"), GCHandleType.Pinned);
                            _gchProfileToken = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(_ProfileToken + "\0"), GCHandleType.Pinned);
                            _gchUsername = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(Device.UserName + "\0"), GCHandleType.Pinned);
                            _gchPassword = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(Device.Password + "\0"), GCHandleType.Pinned);
                        
                            IntPtr _ipMediaCapabilitiesUrl = _gchMediaCapabilitiesUrl.AddrOfPinnedObject();
                            IntPtr _ipProfileToken = _gchProfileToken.AddrOfPinnedObject();
                            IntPtr _ipUsername = _gchUsername.AddrOfPinnedObject();
                            IntPtr _ipPassword = _gchPassword.AddrOfPinnedObject();

                            _Status = OnvifNativeApi.getStreamUrl(_ipMediaCapabilitiesUrl, _ipProfileToken, _StreamType, _TransportProtocol, out streamUri, _ipUsername, _ipPassword);

                            _gchMediaCapabilitiesUrl.Free();
                            _gchProfileToken.Free();
                            _gchUsername.Free();
                            _gchPassword.Free();

                            if (_Status == OnvifNativeStatus.ONVIF_OK) {

                                // AuthenticationSucceeded is set only when credentials were
                                // actually required and supplied.
                                if (Device.AuthenticationIsRequired && !String.IsNullOrEmpty(Device.UserName) && !String.IsNullOrEmpty(Device.Password)) {
                                    Device.AuthenticationSucceeded = true;
                                }

                                // Put the device credentials into the URL where it does not already hold them
                                streamUri = PutCredentialsIntoUrl(streamUri, Device.UserName, Device.Password, false);

                                Uri _TmpUri;

                                // An unparsable URI or a duplicate ends the inner loop for this
                                // stream type without trying the next protocol. The duplicate test
                                // compares against the text after credentials were inserted.
                                if (!Uri.TryCreate(streamUri, UriKind.Absolute, out _TmpUri)) {
                                    break;
                                }

                                // Don't add if already exists
                                if (_StreamUriList.Any(StreamUri => StreamUri.OriginalString == streamUri)) {
                                    break;
                                }

                                // The URI is added before the probe, and a probe that only fails
                                // to connect leaves the entry in place.
                                _StreamUriList.Add(_TmpUri);

                                // If at least one causes an authentication issue, they all need it
                                CheckIfStreamUriRequiresAuth(_TmpUri);

                                // Break out of TransportProtocolArray
                                break;
                            }
                        }
                    }
                }                
            }
            catch (Exception ex) {
                // The wrapped exception passes out of the constructor, so no profile is created.
                throw new OnvifException(ex);
            }
            finally {
                if (_gchMediaCapabilitiesUrl.IsAllocated) { _gchMediaCapabilitiesUrl.Free(); }
                if (_gchProfileToken.IsAllocated) { _gchProfileToken.Free(); }
                if (_gchUsername.IsAllocated) { _gchUsername.Free(); }
                if (_gchPassword.IsAllocated) { _gchPassword.Free(); }
                if (_gchErrorString.IsAllocated) { _gchErrorString.Free(); }
            }
        }
        
        /// <summary>
        /// Sets SnapshotUri and maps the native status to eOnvifStatus: Ok for a parsed URI, Ok
        /// with SnapshotUri null for an empty buffer, OutOfMemory, Fail or NeedsCredentials.
        /// Without a media capabilities URL or a profile token, it returns Fail at once and leaves
        /// SnapshotUri untouched. A native status not listed in the switch gives Fail, the initial
        /// value of _Status.
        /// </summary>
        private eOnvifStatus GetSnapshotUri() {
            if (String.IsNullOrEmpty(Device._MediaCapabilitiesUrl) || String.IsNullOrEmpty(_ProfileToken)) {
                Logger.Notice("MediaCapabilitiesUrl or ProfileToken not available to get streaming URI.");
                return eOnvifStatus.Fail;
            }

            Uri _TmpUri;
            eOnvifStatus _Status = eOnvifStatus.Fail;
            string streamUri = "";
            GCHandle _gchMediaCapabilitiesUrl, _gchProfileToken, _gchUsername, _gchPassword, _gchErrorString;
            _gchMediaCapabilitiesUrl = new GCHandle();
            _gchProfileToken = new GCHandle();
            _gchUsername = new GCHandle();
            _gchPassword = new GCHandle();
            _gchErrorString = new GCHandle();
            try {

                // Starts at NOTAUTHORIZED, so a device already known to need authentication skips
                // the first request.
                OnvifNativeStatus _Result = OnvifNativeStatus.ONVIF_NOTAUTHORIZED;

                if (!Device.AuthenticationIsRequired) {

                    _gchMediaCapabilitiesUrl = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(Device._MediaCapabilitiesUrl + "\0"), GCHandleType.Pinned);
                    _gchProfileToken = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(_ProfileToken + "\0"), GCHandleType.Pinned);
                    _gchErrorString = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes("\0"), GCHandleType.Pinned);

                    IntPtr _ipMediaCapabilitiesUrl = _gchMediaCapabilitiesUrl.AddrOfPinnedObject();
                    IntPtr _ipProfileToken = _gchProfileToken.AddrOfPinnedObject();
                    IntPtr _ipErrorString = _gchErrorString.AddrOfPinnedObject();

                    _Result = OnvifNativeApi.getSnapshotUrl(_ipMediaCapabilitiesUrl, _ipProfileToken, out streamUri, _ipErrorString, _ipErrorString);

                    _gchMediaCapabilitiesUrl.Free();
                    _gchProfileToken.Free();
                    _gchErrorString.Free();

                    if (_Result == OnvifNativeStatus.ONVIF_NOTAUTHORIZED) {
                        Device.AuthenticationIsRequired = true;
                    }
                }
                // This second request also runs when authentication is not required, so its result
                // is the one the switch uses. When authentication is required but a credential is
                // empty, _Result stays NOTAUTHORIZED and the method returns NeedsCredentials.
                if ((Device.AuthenticationIsRequired && !String.IsNullOrEmpty(Device.UserName) && !String.IsNullOrEmpty(Device.Password)) || (!Device.AuthenticationIsRequired)) {

                    _gchMediaCapabilitiesUrl = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(Device._MediaCapabilitiesUrl + "\0"), GCHandleType.Pinned);
                    _gchProfileToken = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(_ProfileToken + "\0"), GCHandleType.Pinned);
                    _gchUsername = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(Device.UserName + "\0"), GCHandleType.Pinned);
                    _gchPassword = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(Device.Password + "\0"), GCHandleType.Pinned);

                    IntPtr _ipMediaCapabilitiesUrl = _gchMediaCapabilitiesUrl.AddrOfPinnedObject();
                    IntPtr _ipProfileToken = _gchProfileToken.AddrOfPinnedObject();
                    IntPtr _ipUsername = _gchUsername.AddrOfPinnedObject();
                    IntPtr _ipPassword = _gchPassword.AddrOfPinnedObject();

                    _Result = OnvifNativeApi.getSnapshotUrl(_ipMediaCapabilitiesUrl, _ipProfileToken, out streamUri, _ipUsername, _ipPassword);

                    // Credentials count as accepted only when authentication is required and both
                    // are non-empty.
                    if (_Result == OnvifNativeStatus.ONVIF_OK && Device.AuthenticationIsRequired && !String.IsNullOrEmpty(Device.UserName) && !String.IsNullOrEmpty(Device.Password)) {
                        Device.AuthenticationSucceeded = true;
                    }

                    _gchMediaCapabilitiesUrl.Free();
                    _gchProfileToken.Free();
                    _gchUsername.Free();
                    _gchPassword.Free();
                }

                switch (_Result) {
                    case OnvifNativeStatus.ONVIF_OK:
                        // A URI that does not parse as absolute throws. The catch below wraps it
                        // again, so callers see an OnvifException.
                        if (Uri.TryCreate(streamUri, UriKind.Absolute, out _TmpUri)) {
                            SnapshotUri = _TmpUri;
                            _Status = eOnvifStatus.Ok;
                        }
                        else {
                            throw new OnvifException("Error converting URI from ONVIF device.");
                        }
                        break;

                    case OnvifNativeStatus.ONVIF_EMPTYBUFFER:
                        // Not error, no snapshot URI
                        SnapshotUri = null;
                        _Status = eOnvifStatus.Ok;
                        break;

                    // A memory error from the native side leaves SnapshotUri as it was.
                    case OnvifNativeStatus.ONVIF_MEMORYERROR:
                        _Status = eOnvifStatus.OutOfMemory;
                        break;

                    case OnvifNativeStatus.ONVIF_FAIL:
                    case OnvifNativeStatus.ONVIF_BADPARAMETER:
                        _Status = eOnvifStatus.Fail;
                        break;

                    case OnvifNativeStatus.ONVIF_NOTAUTHORIZED:
                        _Status = eOnvifStatus.NeedsCredentials;
                        break;
                }
            }
            catch (Exception ex) {
                throw new OnvifException(ex);
            }
            finally {
                if (_gchMediaCapabilitiesUrl.IsAllocated) { _gchMediaCapabilitiesUrl.Free(); }
                if (_gchProfileToken.IsAllocated) { _gchProfileToken.Free(); }
                if (_gchUsername.IsAllocated) { _gchUsername.Free(); }
                if (_gchPassword.IsAllocated) { _gchPassword.Free(); }
                if (_gchErrorString.IsAllocated) { _gchErrorString.Free(); }
            }
            return _Status;
        }

        /// <summary>
        /// Reads the encoder's supported options as a single text reply and rebuilds _VideoOptions
        /// from it, returning an eOnvifStatus with the same mapping as GetSnapshotUri. The media
        /// capabilities URL, the profile token and the encoder token must all be non-empty, or it
        /// returns Fail and leaves the list unchanged. The credentialed retry runs only after a
        /// NOTAUTHORIZED reply or when authentication was already required, and a null credential,
        /// though not an empty one, skips it.
        /// </summary>
        private eOnvifStatus GetVideoOptions() {
            if (String.IsNullOrEmpty(Device._MediaCapabilitiesUrl) || String.IsNullOrEmpty(_ProfileToken) || String.IsNullOrEmpty(_VideoEncoderToken)) {
                Logger.Notice("MediaCapabilitiesUrl, ProfileToken, or VideoEncoderToken not available to get video options.");
                return eOnvifStatus.Fail;
            }

            eOnvifStatus _Status = eOnvifStatus.Fail;
            string _VideoOptionString = "";
            GCHandle _gchMediaCapabilitiesUrl, _gchProfileToken, _gchEncoderToken, _gchUsername, _gchPassword, _gchErrorString;
            _gchMediaCapabilitiesUrl = new GCHandle();
            _gchProfileToken = new GCHandle();
            _gchEncoderToken = new GCHandle();
            _gchUsername = new GCHandle();
            _gchPassword = new GCHandle();
            _gchErrorString = new GCHandle();
            try {

                // Starting at NOTAUTHORIZED sends a device already known to need authentication
                // straight to the credentialed request.
                OnvifNativeStatus _NativeStatus = OnvifNativeStatus.ONVIF_NOTAUTHORIZED;

                if (!Device.AuthenticationIsRequired) {

                    _gchMediaCapabilitiesUrl = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(Device._MediaCapabilitiesUrl + "\0"), GCHandleType.Pinned);
                    _gchProfileToken = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(_ProfileToken + "\0"), GCHandleType.Pinned);
                    _gchEncoderToken = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(_VideoEncoderToken + "\0"), GCHandleType.Pinned);
                    _gchErrorString = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes("\0"), GCHandleType.Pinned);
                        
                    IntPtr _ipMediaCapabilitiesUrl = _gchMediaCapabilitiesUrl.AddrOfPinnedObject();
                    IntPtr _ipProfileToken = _gchProfileToken.AddrOfPinnedObject();
                    IntPtr _ipEncoderToken = _gchEncoderToken.AddrOfPinnedObject();
                    IntPtr _ipErrorString = _gchErrorString.AddrOfPinnedObject();

                    _NativeStatus = OnvifNativeApi.getVideoOptions(_ipMediaCapabilitiesUrl, _ipProfileToken, _ipEncoderToken, out _VideoOptionString, _ipErrorString, _ipErrorString);

                    _gchMediaCapabilitiesUrl.Free();
                    _gchProfileToken.Free();
                    _gchEncoderToken.Free();
                    _gchErrorString.Free();
                }
                if (_NativeStatus == OnvifNativeStatus.ONVIF_NOTAUTHORIZED) {
                    Device.AuthenticationIsRequired = true;

                    // A null user name or password leaves the status at NOTAUTHORIZED, which maps
                    // to NeedsCredentials below.
                    if ((Device.UserName == null) || (Device.Password == null)) {
                        _NativeStatus = OnvifNativeStatus.ONVIF_NOTAUTHORIZED;
                    }
                    else {

                        _gchMediaCapabilitiesUrl = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(Device._MediaCapabilitiesUrl + "\0"), GCHandleType.Pinned);
                        _gchProfileToken = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(_ProfileToken + "\0"), GCHandleType.Pinned);
                        _gchEncoderToken = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(_VideoEncoderToken + "\0"), GCHandleType.Pinned);
                        _gchUsername = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(Device.UserName + "\0"), GCHandleType.Pinned);
                        _gchPassword = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(Device.Password + "\0"), GCHandleType.Pinned);
                            
                        IntPtr _ipMediaCapabilitiesUrl = _gchMediaCapabilitiesUrl.AddrOfPinnedObject();
                        IntPtr _ipProfileToken = _gchProfileToken.AddrOfPinnedObject();
                        IntPtr _ipEncoderToken = _gchEncoderToken.AddrOfPinnedObject();
                        IntPtr _ipUsername = _gchUsername.AddrOfPinnedObject();
                        IntPtr _ipPassword = _gchPassword.AddrOfPinnedObject();

                        _NativeStatus = OnvifNativeApi.getVideoOptions(_ipMediaCapabilitiesUrl, _ipProfileToken, _ipEncoderToken, out _VideoOptionString, _ipUsername, _ipPassword);

                        // Marks the device's stored credentials as accepted.
                        if (_NativeStatus == OnvifNativeStatus.ONVIF_OK) {
                            Device.AuthenticationSucceeded = true;
                        }

                        _gchMediaCapabilitiesUrl.Free();
                        _gchProfileToken.Free();
                        _gchEncoderToken.Free();
                        _gchUsername.Free();
                        _gchPassword.Free();
                    }
                }

                switch (_NativeStatus) {
                    case OnvifNativeStatus.ONVIF_OK:
                        // The list is cleared before parsing, so it holds only options from this
                        // reply.
                        _VideoOptions.Clear();
                        if (!String.IsNullOrEmpty(_VideoOptionString)) {
                            // The reply is made of groups separated by semicolons. Each group has
                            // three comma-separated unsigned decimal fields: the first is cast to
                            // VideoEncodingTypes and the other two go to the VideoOption
                            // constructor in order. Example: "1,640,480;1,1280,720;" gives two
                            // options, and the trailing empty group is skipped. A group with fewer
                            // than three fields or a non-numeric field throws, which surfaces as
                            // OnvifException.
                            string[] _VideoOptionGroupArray = _VideoOptionString.Split(';');
                            foreach (string _VideoOptionGroup in _VideoOptionGroupArray) {
                                if (!String.IsNullOrEmpty(_VideoOptionGroup)) {
                                    string[] _VideoOptionArray = _VideoOptionGroup.Split(',');
                                    // A group whose first field is empty, such as ",1,2", is
                                    // skipped without being parsed.
                                    if (!String.IsNullOrEmpty(_VideoOptionArray[0])) {
                                        VideoOption _VideoOption = new VideoOption(this, (VideoEncodingTypes)(Convert.ToUInt32(_VideoOptionArray[0], 10)), Convert.ToUInt32(_VideoOptionArray[1], 10), Convert.ToUInt32(_VideoOptionArray[2], 10));
                                        _VideoOptions.Add(_VideoOption);
                                    }
                                }
                            }
                        }
                        _Status = eOnvifStatus.Ok;
                        break;

                    case OnvifNativeStatus.ONVIF_EMPTYBUFFER:
                        _VideoOptions.Clear(); // Field is empty, clear video options
                        _Status = eOnvifStatus.Ok;
                        break;

                    case OnvifNativeStatus.ONVIF_MEMORYERROR:
                        _Status = eOnvifStatus.OutOfMemory;
                        break;

                    case OnvifNativeStatus.ONVIF_FAIL:
                    case OnvifNativeStatus.ONVIF_BADPARAMETER:
                        _Status = eOnvifStatus.Fail;
                        break;

                    // Reached when credentials were missing or the device rejected them. The list
                    // is left as it was.
                    case OnvifNativeStatus.ONVIF_NOTAUTHORIZED:
                        _Status = eOnvifStatus.NeedsCredentials;
                        break;
                }
            }
            catch (Exception ex) {
                throw new OnvifException(ex);
            }
            finally {
                if (_gchMediaCapabilitiesUrl.IsAllocated) { _gchMediaCapabilitiesUrl.Free(); }
                if (_gchProfileToken.IsAllocated) { _gchProfileToken.Free(); }
                if (_gchEncoderToken.IsAllocated) { _gchEncoderToken.Free(); }
                if (_gchUsername.IsAllocated) { _gchUsername.Free(); }
                if (_gchPassword.IsAllocated) { _gchPassword.Free(); }
                if (_gchErrorString.IsAllocated) { _gchErrorString.Free(); }
            }
            return _Status;
        }

        /// <summary>
        /// Rewrites every stored stream URI with the new credentials, replacing any already
        /// embedded, then swaps in a new list and wrapper. A rewritten URL that no longer parses as
        /// absolute is dropped from the list. If either new credential is null or empty, each URI
        /// is re-added unchanged. SnapshotUri and StreamsRequireAuthentication are not changed
        /// here.
        /// </summary>
        internal void updateCredentials(string _UserName, string _Password) {
            Uri _TmpUriUpdatePassword;
            List<Uri> _TmpUriList = new List<Uri>();
            foreach (Uri uri in this._StreamUriList) {

                var streamUri = PutCredentialsIntoUrl(uri.OriginalString, _UserName, _Password, true);

                if (Uri.TryCreate(streamUri, UriKind.Absolute, out _TmpUriUpdatePassword)) {
                    _TmpUriList.Add(_TmpUriUpdatePassword);
                }
            }
            // Both the list and the wrapper are replaced, so StreamUriList must be read again
            // after this call to see the new URIs.
            _StreamUriList = _TmpUriList;
            StreamUriList = new ReadOnlyCollection<Uri>(_StreamUriList);
        }
    }
}
