/*
 * Wraps one ONVIF device reached through a device-service URI, querying it through native
 * OnvifNativeApi calls and caching what comes back. Construction checks the URI and then runs
 * RefreshDeviceInfo, which fetches capabilities first, because the media service URL found there
 * is the address GetProfiles queries. It then checks PTZ support and fetches profiles, device
 * information, network interfaces and hostname. Most queries pass strings as pinned,
 * null-terminated Latin-1 buffers, try without credentials until a not-authorized reply sets
 * AuthenticationIsRequired, then retry with UserName and Password, map the native status to
 * eOnvifStatus and parse a delimited text reply into properties. Profiles and interfaces are
 * exposed through read-only wrappers over internal lists that a successful query clears and
 * refills.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Text;
using Crestron.Infrastructure;

namespace Crestron.SimplSharp.Onvif
{
    /// <summary>
    /// Represents an Onvif device.
    /// </summary>
    public class OnvifDevice
    {
        /// <summary>
        /// Built once, at the end of the public constructor, from DeviceUri; RefreshDeviceInfo does
        /// not rebuild it, so ToString keeps the construction-time URI text.
        /// </summary>
        private string _ToString;

        /// <summary>
        /// Backing list for Profiles. It is created in the constructor only after the UserName and
        /// Password setters have already run, so it is null during those first setter calls.
        /// </summary>
        private List<OnvifProfile> _Profiles;

        /// <summary>
        /// Gets a ReadOnlyCollection of the profiles on this device.
        /// </summary>
        public ReadOnlyCollection<OnvifProfile> Profiles;

        /// <summary>
        /// Backing list for NetworkInterfaces; GetNetworkInterfaces clears and refills it in place,
        /// so the read-only wrapper keeps pointing at the same list.
        /// </summary>
        private List<NetworkInterface> _NetworkInterfaces;

        /// <summary>
        /// Gets a ReadOnlyCollection of the network interfaces on this device.
        /// </summary>
        public ReadOnlyCollection<NetworkInterface> NetworkInterfaces;

        /// <summary>
        /// Backing store for UserName. It is read directly when pushing credentials to profiles and
        /// indirectly, through the property, by every native query.
        /// </summary>
        private string _UserName;

        private string _Password;
    
        /// <summary>
        /// Service endpoint URLs copied from the six-line reply of GetCapabilities; an empty entry
        /// means the device reported no such service. GetProfiles sends its query to the media URL,
        /// and RefreshDeviceInfo checks the PTZ URL before calling CheckForPTZService.
        /// </summary>
        internal string _AnalyticsCapabilitiesUrl;
        internal string _DeviceCapabilitiesUrl;
        internal string _EventCapabilitiesUrl;
        internal string _ImagingCapabilitiesUrl;
        internal string _MediaCapabilitiesUrl;
        internal string _PTZCapabilitiesUrl;

        /// <summary>
        /// Returns the string representation of this object.
        /// </summary>
        /// <returns>The string representation of this object.</returns>
        public override string ToString()
        {
            // Returns the cached text from construction, for example "OnvifDevice: " followed by
            // the device-service URI.
            return this._ToString;
        }

        /// <summary>
        /// Gets the Uniform Resource Identifier (URI) of the Onvif device service.
        /// </summary>
        public Uri DeviceUri { get; private set; }

        /// <summary>
        /// Set from whether GetCapabilities received a non-empty analytics URL; false until then.
        /// </summary>
        private bool _SupportsAnalytics { get; set; }

        private bool _SupportsEvent { get; set; }

        private bool _SupportsImaging { get; set; }

        /// <summary>
        /// Gets a value indicating whether the device supports the media service.
        /// </summary>
        public bool SupportsMedia { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the device supports the PTZ service.
        /// </summary>
        public bool SupportsPTZ { get; private set; }

        /// <summary>
        /// Gets or sets the user name for this device.
        /// </summary>
        public string UserName
        {
            get
            {
                return _UserName;
            }
            set
            {
                _UserName = value;
                // Each credential change is pushed at once to every cached profile, passing the
                // current pair, so profiles never hold a user name that is out of step with the
                // device's password.
                updateProfilesCredentials(_UserName, _Password);
            }
        }

        /// <summary>
        /// Gets or sets the password for the specified user name for this device.
        /// </summary>
        public string Password
        {
            get
            {
                return _Password;
            }
            set
            {
                _Password = value;
                // Same push as the UserName setter; setting both properties therefore updates each
                // profile twice, the first time with the old password.
                updateProfilesCredentials(_UserName, _Password);
            }
        }

        /// <summary>
        /// The parameters hide the fields of the same names, but both setters pass the field
        /// values, so the values are the same either way.
        /// </summary>
        private void updateProfilesCredentials(string _UserName, string _Password)
        {
            // The constructor sets UserName and Password before _Profiles is created, so this
            // check is what keeps those first setter calls from throwing.
            if (_Profiles != null)
            {
                foreach (OnvifProfile p in _Profiles)
                {
                    // Each profile gets the pair through its own updateCredentials.
                    p.updateCredentials(_UserName, _Password);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether Capabilites have been received from device.
        /// </summary>
        public bool CapabilitiesReceived { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether DeviceInfo has been received from device.
        /// </summary>
        public bool DeviceInfoReceived { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether Profiles have been received from device.
        /// </summary>
        public bool ProfilesReceived { get; internal set; }

        /// <summary>
        /// Gets the manufacturer of the device.
        /// </summary>
        public string Manufacturer { get; private set; }

        /// <summary>
        /// Gets the model description of the device.
        /// </summary>
        public string Model { get; private set; }

        /// <summary>
        /// Gets the firmware version of the device.
        /// </summary>
        public string FirmwareVersion { get; private set; }

        /// <summary>
        /// Gets the serial number of the device.
        /// </summary>
        public string SerialNumber { get; private set; }

        /// <summary>
        /// Gets the hardware identifies of the device.
        /// </summary>
        public string HardwareId { get; private set; }

        /// <summary>
        /// Gets the hostname of the device.
        /// </summary>
        public string Hostname { get; private set; }

        /// <summary>
        /// Gets a value indicating whether authentication is required to access this device and services.
        /// </summary>
        public bool AuthenticationIsRequired { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether authentication is succeeded to access this device and services.
        /// </summary>
        public bool AuthenticationSucceeded { get; internal set; }

        /// <summary>
        /// Initializes a new instance of the OnvifDevice class.
        /// </summary>
        private OnvifDevice() : this(String.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the OnvifDevice class.
        /// </summary>
        /// <param name="UriString">Uniform Resource Identifier (URI) of the Onvif device service.</param>
        public OnvifDevice(string UriString) : this(UriString, String.Empty, String.Empty)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the OnvifDevice class.
        /// </summary>
        /// <param name="UriString">Uniform Resource Identifier (URI) of the Onvif device service.</param>
        /// <param name="username">User name for this device.</param>
        /// <param name="password">Password for the specified user name for this device.</param>
        public OnvifDevice(string UriString, string username, string password)
        {
            // Goes through the property setters, so updateProfilesCredentials runs here while
            // _Profiles is still null.
            this.UserName = username;
            this.Password = password;

            // Every flag starts false. AuthenticationIsRequired must be false here so that the
            // first query made by RefreshDeviceInfo tries without credentials.
            this._SupportsAnalytics = false;
            this._SupportsEvent = false;
            this._SupportsImaging = false;
            this.SupportsMedia = false;
            this.SupportsPTZ = false;
            this.CapabilitiesReceived = false;
            this.DeviceInfoReceived = false;
            this.ProfilesReceived = false;
            this.AuthenticationIsRequired = false;
            this.AuthenticationSucceeded = false;

            this._Profiles = new List<OnvifProfile>();
            // The ReadOnlyCollection wraps _Profiles rather than copying it, so later Clear and
            // Add calls on the list show through Profiles without reassigning this field.
            this.Profiles = new ReadOnlyCollection<OnvifProfile>(this._Profiles);

            this._NetworkInterfaces = new List<NetworkInterface>();
            this.NetworkInterfaces = new ReadOnlyCollection<NetworkInterface>(this._NetworkInterfaces);

            Uri Uri;
            // RelativeOrAbsolute accepts relative strings as well as absolute ones, so only text
            // that forms no URI of either kind, or a null string, reaches the ArgumentException.
            if (Uri.TryCreate(UriString, UriKind.RelativeOrAbsolute, out Uri))
            {
                // After the public constructors DeviceUri is never null, because the only other
                // branch throws; the null checks in the query methods guard state reached some
                // other way.
                this.DeviceUri = Uri;
            }
            else
            {
                throw new ArgumentException("Invalid Uri string", "UriString");
            }

            // Network queries run inside the constructor. Their eOnvifStatus results are
            // discarded, but any exception surfaces as an OnvifException and the object is not
            // created.
            RefreshDeviceInfo();

            // Set after RefreshDeviceInfo, so if that call throws, this line is never reached.
            this._ToString = "OnvifDevice: " + this.DeviceUri.ToString();
        }

        /// <summary>
        /// Refresh Capabilities, Profiles, DeviceInfo, NetworkInterfaces, and Hostname.
        /// </summary>
        public void RefreshDeviceInfo()
        {
            // Capabilities must come first: GetProfiles needs _MediaCapabilitiesUrl and the PTZ
            // check needs _PTZCapabilitiesUrl, and both are filled only by a successful
            // GetCapabilities. On any other status nothing else is queried.
            eOnvifStatus s = this.GetCapabilities();
            if (s == eOnvifStatus.Ok)
            {
                // CheckForPTZService runs only when the device listed a PTZ endpoint; on success
                // it replaces the SupportsPTZ value that GetCapabilities derived from that URL
                // with the device's own answer.
                if (!string.IsNullOrEmpty(this._PTZCapabilitiesUrl))
                {
                    this.CheckForPTZService();
                }
                // The results of the remaining four queries are ignored, so one failing does not
                // stop the next; callers can inspect ProfilesReceived, DeviceInfoReceived and the
                // other properties instead.
                this.GetProfiles();
                this.GetDeviceInfo();
                this.GetNetworkInterfaces();
                this.GetHostname();
            }
        }

        /// <summary>
        /// Determines whether the specified object is an OnvifDevice with the same
        /// Onvif device service URI.
        /// </summary>
        /// <param name="obj">The Object to compare with the current OnvifDevice.</param>
        /// <returns>true if the specified Object is an OnvifDevice and has the 
        /// same device service URI as the current OnvifDevice; otherwise false.
        /// </returns>
        public override bool Equals(System.Object obj)
        {
            // The as-cast yields null both for a null argument and for objects of other types, so
            // both return false.
            OnvifDevice p = obj as OnvifDevice;
            if (p == null)
            {
                return false;
            }

            // Uri's == operator compares by value, so two separately built devices with equal URIs
            // are equal even if their credentials or cached data differ.
            return (this.DeviceUri == p.DeviceUri);
        }

        /// <summary>
        /// The hash function. The hash code of the Onvif device service URI is returned.
        /// </summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            // Hashes the same URI that Equals compares, keeping equal devices in the same hash
            // bucket; DeviceUri is never null after the public constructors, so this does not
            // throw there.
            return this.DeviceUri.GetHashCode();
        }

        /// <summary>
        /// Retrieve the capabilities supported by this device.
        /// </summary>
        /// <returns>eOnvifStatus::Ok, eOnvifStatus::Fail, eOnvifStatus::OutOfMemory,
        /// eOnvifStatus::NeedsCredentials, eOnvifStatus::BadDeviceUri.
        /// </returns>
        public eOnvifStatus GetCapabilities()
        {
            if (null == this.DeviceUri)
            {
                Logger.Error("DeviceUri not available to get capabilities.");
                return eOnvifStatus.BadDeviceUri;
            }

            // Fail is the fallback result, kept when the native call reports OK but the reply is
            // empty or not exactly six lines, or when it returns a status not listed in the
            // switch.
            eOnvifStatus status = eOnvifStatus.Fail;
            string response = "";
            // Default GCHandle values are unallocated, so the finally block can test IsAllocated
            // on each handle whether or not this call got as far as allocating it.
            GCHandle uriHandle = new GCHandle();
            GCHandle usernameHandle = new GCHandle();
            GCHandle passwordHandle = new GCHandle();
            GCHandle dummyHandle = new GCHandle();
            try
            {
                // Starting at NOTAUTHORIZED means that once AuthenticationIsRequired is true, the
                // anonymous attempt is skipped and control goes straight to the credentialed
                // branch below.
                OnvifNativeStatus nativeStatus = OnvifNativeStatus.ONVIF_NOTAUTHORIZED;

                if (!AuthenticationIsRequired)
                {
                    // Code page 28591 is ISO-8859-1, one byte per character; the appended "\0"
                    // makes the pinned array a null-terminated C string, and pinning stops the
                    // garbage collector from moving it during the native call.
                    uriHandle =
                    GCHandle.Alloc(Encoding.GetEncoding(28591)
                            .GetBytes(this.DeviceUri.ToString() + "\0"), GCHandleType.Pinned);
                    // A single pinned one-byte buffer holding only the terminator serves as both
                    // the empty user name and the empty password for the anonymous attempt.
                    dummyHandle =
                        GCHandle.Alloc(Encoding.GetEncoding(28591)
                            .GetBytes("\0"), GCHandleType.Pinned);
                    IntPtr cUri = uriHandle.AddrOfPinnedObject();
                    IntPtr cDummy = dummyHandle.AddrOfPinnedObject();
                    nativeStatus = OnvifNativeApi.getCapabilities(cUri, out response, cDummy, cDummy);
                    // Freeing right after the call releases the pins early; Free also clears the
                    // handle, so IsAllocated turns false and the finally block will not free it
                    // again.
                    uriHandle.Free();
                    dummyHandle.Free();
                }

                // True either because the anonymous call was refused or because authentication was
                // already known to be required and that call was skipped.
                if (nativeStatus == OnvifNativeStatus.ONVIF_NOTAUTHORIZED)
                {
                    // Once set, this flag makes every later query in this class skip the anonymous
                    // attempt; nothing in this class sets it back to false after the constructor.
                    AuthenticationIsRequired = true;
                    // With no user name there is nothing to retry with, so the status stays
                    // NOTAUTHORIZED and is reported as NeedsCredentials.
                    if (String.IsNullOrEmpty(UserName))
                    {
                        nativeStatus = OnvifNativeStatus.ONVIF_NOTAUTHORIZED;
                    }
                    else
                    {
                        uriHandle =
                        GCHandle.Alloc(Encoding.GetEncoding(28591)
                                .GetBytes(this.DeviceUri.ToString() + "\0"), GCHandleType.Pinned);
                        usernameHandle =
                        GCHandle.Alloc(Encoding.GetEncoding(28591)
                                .GetBytes(this.UserName + "\0"), GCHandleType.Pinned);
                        passwordHandle =
                        GCHandle.Alloc(Encoding.GetEncoding(28591)
                                .GetBytes(this.Password + "\0"), GCHandleType.Pinned);
                        IntPtr cUri = uriHandle.AddrOfPinnedObject();
                        IntPtr cUserName = usernameHandle.AddrOfPinnedObject();
                        IntPtr cPassword = passwordHandle.AddrOfPinnedObject();
                        // The credentialed call uses the same buffer layout as the anonymous one,
                        // with real user name and password strings in place of the shared empty
                        // terminator.
                        nativeStatus = OnvifNativeApi.getCapabilities(cUri, out response, cUserName, cPassword);
                        uriHandle.Free();
                        usernameHandle.Free();
                        passwordHandle.Free();
                    }
                }

                // Maps native results onto the public status. Memory errors become OutOfMemory,
                // failure and bad parameter become Fail, a refusal becomes NeedsCredentials, and
                // anything else keeps the Fail default.
                switch (nativeStatus)
                {
                    case OnvifNativeStatus.ONVIF_OK:
                        if (!string.IsNullOrEmpty(response))
                        {
                            // The reply is expected as six newline-separated URLs in a fixed
                            // order: analytics, device, event, imaging, media, PTZ.
                            string[] capabilitiesUrls = response.Split('\n');
                            // Any other count leaves every URL, flag and CapabilitiesReceived
                            // untouched and the result Fail. For example, "a\nb\n\n\nm\n" splits
                            // into six entries, giving SupportsMedia true and SupportsPTZ false.
                            if (capabilitiesUrls.Length == 6)
                            {
                                this._AnalyticsCapabilitiesUrl = capabilitiesUrls[0];
                                this._DeviceCapabilitiesUrl = capabilitiesUrls[1];
                                this._EventCapabilitiesUrl = capabilitiesUrls[2];
                                this._ImagingCapabilitiesUrl = capabilitiesUrls[3];
                                this._MediaCapabilitiesUrl = capabilitiesUrls[4];
                                this._PTZCapabilitiesUrl = capabilitiesUrls[5];
                                // Each service is treated as supported exactly when its URL entry
                                // is non-empty.
                                this._SupportsAnalytics = !string.IsNullOrEmpty(this._AnalyticsCapabilitiesUrl);
                                this._SupportsEvent = !string.IsNullOrEmpty(this._EventCapabilitiesUrl);
                                this._SupportsImaging = !string.IsNullOrEmpty(this._ImagingCapabilitiesUrl);
                                this.SupportsMedia = !string.IsNullOrEmpty(this._MediaCapabilitiesUrl);
                                this.SupportsPTZ = !string.IsNullOrEmpty(this._PTZCapabilitiesUrl);

                                // Ok and CapabilitiesReceived are set only after all six URLs have
                                // been stored, so a caller seeing Ok can rely on the media and PTZ
                                // URLs being current.
                                status = eOnvifStatus.Ok;
                                this.CapabilitiesReceived = true;
                            }
                        }
                        break;
                    case OnvifNativeStatus.ONVIF_MEMORYERROR:
                        status = eOnvifStatus.OutOfMemory;
                        break;
                    case OnvifNativeStatus.ONVIF_FAIL:
                    case OnvifNativeStatus.ONVIF_BADPARAMETER:
                        status = eOnvifStatus.Fail;
                        break;
                    case OnvifNativeStatus.ONVIF_NOTAUTHORIZED:
                        status = eOnvifStatus.NeedsCredentials;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                // Any exception, including encoding or pinning errors and anything the native
                // wrapper throws, is wrapped in an OnvifException; the finally block still unpins
                // the buffers first.
                throw (new OnvifException(e));
            }
            finally
            {
                // Frees only handles still allocated, which happens only if an exception
                // interrupted the call before the explicit Free lines ran.
                if (uriHandle.IsAllocated)
                {
                    uriHandle.Free();
                }
                if (usernameHandle.IsAllocated)
                {
                    usernameHandle.Free();
                }
                if (passwordHandle.IsAllocated)
                {
                    passwordHandle.Free();
                }
                if (dummyHandle.IsAllocated)
                {
                    dummyHandle.Free();
                }
            }

            return status;
        }

        /// <summary>
        /// Retrieve whether the device supports pan/tilt/zoom.
        /// </summary>
        /// <returns>eOnvifStatus::Ok, eOnvifStatus::Fail, eOnvifStatus::OutOfMemory,
        /// eOnvifStatus::NeedsCredentials.
        /// </returns>
        public unsafe eOnvifStatus CheckForPTZService()
        {
            // Stays Fail for UNKNOWNAUTH, NOTIMPLEMENTED and any unlisted status, since those
            // cases leave it unchanged.
            eOnvifStatus status = eOnvifStatus.Fail;
            // The native function writes its answer through a pointer to this local bool, which is
            // why the method is marked unsafe; the local lives on the stack and cannot be moved by
            // the collector.
            bool response = false;
            GCHandle uriHandle = new GCHandle();
            GCHandle usernameHandle = new GCHandle();
            GCHandle passwordHandle = new GCHandle();
            try
            {
                // Unlike the other queries, this one makes no anonymous attempt: it always sends
                // UserName and Password. A null value concatenated with "\0" becomes just the
                // terminator, so empty credentials are sent when none are set.
                uriHandle =
                GCHandle.Alloc(Encoding.GetEncoding(28591)
                        .GetBytes(this.DeviceUri.ToString() + "\0"), GCHandleType.Pinned);
                usernameHandle =
                GCHandle.Alloc(Encoding.GetEncoding(28591)
                        .GetBytes(this.UserName + "\0"), GCHandleType.Pinned);
                passwordHandle =
                GCHandle.Alloc(Encoding.GetEncoding(28591)
                        .GetBytes(this.Password + "\0"), GCHandleType.Pinned);
                IntPtr cUri = uriHandle.AddrOfPinnedObject();
                IntPtr cUserName = usernameHandle.AddrOfPinnedObject();
                IntPtr cPassword = passwordHandle.AddrOfPinnedObject();

                // The query goes to the device-service URI, not to _PTZCapabilitiesUrl.
                OnvifNativeStatus nativeStatus = OnvifNativeApi.checkForPtzService(cUri, &response, cUserName, cPassword);
                uriHandle.Free();
                usernameHandle.Free();
                passwordHandle.Free();

                switch (nativeStatus)
                {
                    case OnvifNativeStatus.ONVIF_OK:
                        // SupportsPTZ is overwritten only on an OK reply; on any other status the
                        // value from GetCapabilities stays in place.
                        this.SupportsPTZ = response;
                        status = eOnvifStatus.Ok;
                        break;
                    case OnvifNativeStatus.ONVIF_MEMORYERROR:
                        status = eOnvifStatus.OutOfMemory;
                        break;
                    case OnvifNativeStatus.ONVIF_FAIL:
                    case OnvifNativeStatus.ONVIF_BADPARAMETER:
                        status = eOnvifStatus.Fail;
                        break;
                    case OnvifNativeStatus.ONVIF_NOTAUTHORIZED:
                        status = eOnvifStatus.NeedsCredentials;
                        break;
                    case OnvifNativeStatus.ONVIF_UNKNOWNAUTH:
                    case OnvifNativeStatus.ONVIF_NOTIMPLEMENTED:
                    default:
                        break;
                }

            }
            catch (Exception e)
            {
                throw (new OnvifException(e));
            }
            finally
            {
                if (uriHandle.IsAllocated)
                {
                    uriHandle.Free();
                }
                if (usernameHandle.IsAllocated)
                {
                    usernameHandle.Free();
                }
                if (passwordHandle.IsAllocated)
                {
                    passwordHandle.Free();
                }
            }
            return status;
        }

        /// <summary>
        /// Retrieve onvif device information, including Manufacturer, Model, FirmwareVersion,
        /// SerialNumber, and HardwareId.
        /// </summary>
        /// <returns>eOnvifStatus::Ok, eOnvifStatus::Fail, eOnvifStatus::OutOfMemory,
        /// eOnvifStatus::NeedsCredentials, eOnvifStatus::BadDeviceUri.
        /// </returns>
        public eOnvifStatus GetDeviceInfo()
        {
            // Same guard as GetCapabilities; it returns before any buffers are pinned.
            if (null == this.DeviceUri)
            {
                Logger.Error("DeviceUri not available to get device info.");
                return eOnvifStatus.BadDeviceUri;
            }

            // As in GetCapabilities, the result stays Fail when the reply is empty or does not
            // split into exactly five lines.
            eOnvifStatus status = eOnvifStatus.Fail;
            string response = "";
            GCHandle uriHandle = new GCHandle();
            GCHandle usernameHandle = new GCHandle();
            GCHandle passwordHandle = new GCHandle();
            GCHandle dummyHandle = new GCHandle();
            try
            {
                OnvifNativeStatus nativeStatus = OnvifNativeStatus.ONVIF_NOTAUTHORIZED;

                // Follows the same anonymous-then-credentialed pattern as GetCapabilities and
                // shares the AuthenticationIsRequired flag with it, so a refusal seen by any
                // earlier query skips the anonymous call here.
                if (!AuthenticationIsRequired)
                {
                    uriHandle =
                    GCHandle.Alloc(Encoding.GetEncoding(28591)
                            .GetBytes(this.DeviceUri.ToString() + "\0"), GCHandleType.Pinned);
                    dummyHandle =
                        GCHandle.Alloc(Encoding.GetEncoding(28591)
                            .GetBytes("\0"), GCHandleType.Pinned);
                    IntPtr cUri = uriHandle.AddrOfPinnedObject();
                    IntPtr cDummy = dummyHandle.AddrOfPinnedObject();
                    nativeStatus = OnvifNativeApi.getDeviceInfo(cUri, out response, cDummy, cDummy);
                    uriHandle.Free();
                    dummyHandle.Free();
                }

                if (nativeStatus == OnvifNativeStatus.ONVIF_NOTAUTHORIZED)
                {
                    AuthenticationIsRequired = true;
                    if (String.IsNullOrEmpty(UserName))
                    {
                        nativeStatus = OnvifNativeStatus.ONVIF_NOTAUTHORIZED;
                    }
                    else
                    {
                        uriHandle =
                        GCHandle.Alloc(Encoding.GetEncoding(28591)
                                .GetBytes(this.DeviceUri.ToString() + "\0"), GCHandleType.Pinned);
                        usernameHandle =
                        GCHandle.Alloc(Encoding.GetEncoding(28591)
                                .GetBytes(this.UserName + "\0"), GCHandleType.Pinned);
                        passwordHandle =
                        GCHandle.Alloc(Encoding.GetEncoding(28591)
                                .GetBytes(this.Password + "\0"), GCHandleType.Pinned);
                        IntPtr cUri = uriHandle.AddrOfPinnedObject();
                        IntPtr cUserName = usernameHandle.AddrOfPinnedObject();
                        IntPtr cPassword = passwordHandle.AddrOfPinnedObject();
                        nativeStatus = OnvifNativeApi.getDeviceInfo(cUri, out response, cUserName, cPassword);
                        // A credentialed success sets AuthenticationSucceeded; nothing in this
                        // class sets it back to false after the constructor, even if credentials
                        // later change.
                        if (nativeStatus == OnvifNativeStatus.ONVIF_OK)
                        {
                            AuthenticationSucceeded = true;
                        }
                        uriHandle.Free();
                        usernameHandle.Free();
                        passwordHandle.Free();
                    }
                }

                switch (nativeStatus)
                {
                    case OnvifNativeStatus.ONVIF_OK:
                        if (!string.IsNullOrEmpty(response))
                        {
                            // Five newline-separated fields in fixed order: manufacturer, model,
                            // firmware version, serial number, hardware id.
                            string[] deviceInfo = response.Split('\n');
                            // With any other field count, the five properties keep their previous
                            // values and DeviceInfoReceived is not set.
                            if (deviceInfo.Length == 5)
                            {
                                this.Manufacturer = deviceInfo[0];
                                this.Model = deviceInfo[1];
                                this.FirmwareVersion = deviceInfo[2];
                                this.SerialNumber = deviceInfo[3];
                                this.HardwareId = deviceInfo[4];

                                status = eOnvifStatus.Ok;
                                this.DeviceInfoReceived = true;
                            }
                        }
                        break;
                    case OnvifNativeStatus.ONVIF_MEMORYERROR:
                        status = eOnvifStatus.OutOfMemory;
                        break;
                    case OnvifNativeStatus.ONVIF_FAIL:
                    case OnvifNativeStatus.ONVIF_BADPARAMETER:
                        status = eOnvifStatus.Fail;
                        break;
                    case OnvifNativeStatus.ONVIF_NOTAUTHORIZED:
                        status = eOnvifStatus.NeedsCredentials;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                throw (new OnvifException(e));
            }
            finally
            {
                if (uriHandle.IsAllocated)
                {
                    uriHandle.Free();
                }
                if (usernameHandle.IsAllocated)
                {
                    usernameHandle.Free();
                }
                if (passwordHandle.IsAllocated)
                {
                    passwordHandle.Free();
                }
                if (dummyHandle.IsAllocated)
                {
                    dummyHandle.Free();
                }
            }

            return status;
        }

        /// <summary>
        /// Retrieve the device hostname.
        /// </summary>
        /// <returns>eOnvifStatus::Ok, eOnvifStatus::Fail, eOnvifStatus::OutOfMemory,
        /// eOnvifStatus::NeedsCredentials, eOnvifStatus::BadDeviceUri.
        /// </returns>
        public eOnvifStatus GetHostname()
        {
            if (null == this.DeviceUri)
            {
                Logger.Error("DeviceUri not available to get hostname.");
                return eOnvifStatus.BadDeviceUri;
            }

            eOnvifStatus status = eOnvifStatus.Fail;
            string response = "";
            GCHandle uriHandle = new GCHandle();
            GCHandle usernameHandle = new GCHandle();
            GCHandle passwordHandle = new GCHandle();
            GCHandle dummyHandle = new GCHandle();
            try
            {
                // Same pattern as GetCapabilities; a credentialed retry here does not touch
                // AuthenticationSucceeded.
                OnvifNativeStatus nativeStatus = OnvifNativeStatus.ONVIF_NOTAUTHORIZED;
                
                if (!AuthenticationIsRequired)
                {
                    uriHandle =
                    GCHandle.Alloc(Encoding.GetEncoding(28591)
                            .GetBytes(this.DeviceUri.ToString() + "\0"), GCHandleType.Pinned);
                    dummyHandle =
                        GCHandle.Alloc(Encoding.GetEncoding(28591)
                            .GetBytes("\0"), GCHandleType.Pinned);
                    IntPtr cUri = uriHandle.AddrOfPinnedObject();
                    IntPtr cDummy = dummyHandle.AddrOfPinnedObject();
                    nativeStatus = OnvifNativeApi.getHostname(cUri, out response, cDummy, cDummy);
                    uriHandle.Free();
                    dummyHandle.Free();
                }
                if (nativeStatus == OnvifNativeStatus.ONVIF_NOTAUTHORIZED)
                {
                    AuthenticationIsRequired = true;
                    if (String.IsNullOrEmpty(UserName))
                    {
                        nativeStatus = OnvifNativeStatus.ONVIF_NOTAUTHORIZED;
                    }
                    else
                    {
                        uriHandle =
                        GCHandle.Alloc(Encoding.GetEncoding(28591)
                                .GetBytes(this.DeviceUri.ToString() + "\0"), GCHandleType.Pinned);
                        usernameHandle =
                        GCHandle.Alloc(Encoding.GetEncoding(28591)
                                .GetBytes(this.UserName + "\0"), GCHandleType.Pinned);
                        passwordHandle =
                        GCHandle.Alloc(Encoding.GetEncoding(28591)
                                .GetBytes(this.Password + "\0"), GCHandleType.Pinned);
                        IntPtr cUri = uriHandle.AddrOfPinnedObject();
                        IntPtr cUserName = usernameHandle.AddrOfPinnedObject();
                        IntPtr cPassword = passwordHandle.AddrOfPinnedObject();
                        nativeStatus = OnvifNativeApi.getHostname(cUri, out response, cUserName, cPassword);
                        uriHandle.Free();
                        usernameHandle.Free();
                        passwordHandle.Free();
                    }
                }

                switch (nativeStatus)
                {
                    case OnvifNativeStatus.ONVIF_OK:
                        if (!string.IsNullOrEmpty(response))
                        {
                            // The whole reply text is taken as the hostname, with no splitting. An
                            // empty reply with an OK status leaves Hostname unchanged and the
                            // result Fail.
                            this.Hostname = response;

                            status = eOnvifStatus.Ok;
                            this.DeviceInfoReceived = true;
                        }
                        break;
                    case OnvifNativeStatus.ONVIF_MEMORYERROR:
                        status = eOnvifStatus.OutOfMemory;
                        break;
                    case OnvifNativeStatus.ONVIF_FAIL:
                    case OnvifNativeStatus.ONVIF_BADPARAMETER:
                        status = eOnvifStatus.Fail;
                        break;
                    case OnvifNativeStatus.ONVIF_NOTAUTHORIZED:
                        status = eOnvifStatus.NeedsCredentials;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                throw (new OnvifException(e));
            }
            finally
            {
                if (uriHandle.IsAllocated)
                {
                    uriHandle.Free();
                }
                if (usernameHandle.IsAllocated)
                {
                    usernameHandle.Free();
                }
                if (passwordHandle.IsAllocated)
                {
                    passwordHandle.Free();
                }
                if (dummyHandle.IsAllocated)
                {
                    dummyHandle.Free();
                }
            }

            return status;
        }

        /// <summary>
        /// Retrieve the profiles available on this device.
        /// </summary>
        /// <returns>eOnvifStatus::Ok, eOnvifStatus::Fail, eOnvifStatus::OutOfMemory,
        /// eOnvifStatus::NeedsCredentials, eOnvifStatus::BadMediaUri.
        /// </returns>
        /// <seealso cref="GetCapabilities"/>
        public eOnvifStatus GetProfiles()
        {
            // GetProfiles queries the media service URL from GetCapabilities rather than
            // DeviceUri, so it returns BadMediaUri until capabilities have been received with a
            // media entry. This is logged as a notice rather than an error.
            if(string.IsNullOrEmpty(_MediaCapabilitiesUrl))
            {
                Logger.Notice("MediaCapabilitiesUrl not available to get profiles.");
                return eOnvifStatus.BadMediaUri;
            }

            eOnvifStatus status = eOnvifStatus.Fail;
            string response = "";
            GCHandle uriHandle = new GCHandle();
            GCHandle usernameHandle = new GCHandle();
            GCHandle passwordHandle = new GCHandle();
            GCHandle dummyHandle = new GCHandle();
            try
            {
                OnvifNativeStatus nativeStatus = OnvifNativeStatus.ONVIF_NOTAUTHORIZED;

                if (!AuthenticationIsRequired)
                {
                    // The pinned URI here is the media URL; otherwise the buffers, the anonymous
                    // attempt and the credentialed retry follow GetCapabilities.
                    uriHandle =
                    GCHandle.Alloc(Encoding.GetEncoding(28591)
                            .GetBytes(this._MediaCapabilitiesUrl + "\0"), GCHandleType.Pinned);
                    dummyHandle =
                        GCHandle.Alloc(Encoding.GetEncoding(28591)
                            .GetBytes("\0"), GCHandleType.Pinned);
                    IntPtr cUri = uriHandle.AddrOfPinnedObject();
                    IntPtr cDummy = dummyHandle.AddrOfPinnedObject();
                    nativeStatus = OnvifNativeApi.getProfiles(cUri, out response, cDummy, cDummy);
                    uriHandle.Free();
                    dummyHandle.Free();
                }

                if (nativeStatus == OnvifNativeStatus.ONVIF_NOTAUTHORIZED)
                {
                    AuthenticationIsRequired = true;
                    if (String.IsNullOrEmpty(UserName))
                    {
                        nativeStatus = OnvifNativeStatus.ONVIF_NOTAUTHORIZED;
                    }
                    else
                    {
                        uriHandle =
                        GCHandle.Alloc(Encoding.GetEncoding(28591)
                                .GetBytes(this._MediaCapabilitiesUrl + "\0"), GCHandleType.Pinned);
                        usernameHandle =
                        GCHandle.Alloc(Encoding.GetEncoding(28591)
                                .GetBytes(this.UserName + "\0"), GCHandleType.Pinned);
                        passwordHandle =
                        GCHandle.Alloc(Encoding.GetEncoding(28591)
                                .GetBytes(this.Password + "\0"), GCHandleType.Pinned);
                        IntPtr cUri = uriHandle.AddrOfPinnedObject();
                        IntPtr cUserName = usernameHandle.AddrOfPinnedObject();
                        IntPtr cPassword = passwordHandle.AddrOfPinnedObject();
                        nativeStatus = OnvifNativeApi.getProfiles(cUri, out response, cUserName, cPassword);
                        if (nativeStatus == OnvifNativeStatus.ONVIF_OK)
                        {
                            AuthenticationSucceeded = true;
                        }
                        uriHandle.Free();
                        usernameHandle.Free();
                        passwordHandle.Free();
                    }
                }

                switch (nativeStatus)
                {
                    case OnvifNativeStatus.ONVIF_OK:
                        // The list is cleared before parsing, so a reply that fails to parse part
                        // way leaves only the profiles added before the failure.
                        _Profiles.Clear();

                        if (!string.IsNullOrEmpty(response))
                        {
                            // process response
                            // single response = token, name, video source name, UseCount, encoding width,
                            //      encoding height, framerate limit, bitrate limit, 
                            //      interval, IFrame interval
                            // response separator = ';'
                            // member separator = ','
                            string[] responses = response.Split(';');
                            foreach (string r in responses)
                            {
                                if (!string.IsNullOrEmpty(r))
                                {
                                    string[] oneprofile = r.Split(',');
                                    // A profile is skipped when its token field is empty. A
                                    // profile string with fewer than ten fields raises an index
                                    // error, which becomes an OnvifException.
                                    if (!string.IsNullOrEmpty(oneprofile[0]))
                                    {
                                        // Fields four through nine are parsed as base-10 unsigned
                                        // 32-bit values; a non-numeric, negative or too-large
                                        // value makes Convert throw, which the catch turns into an
                                        // OnvifException.
                                        OnvifProfile p =
                                            new OnvifProfile(this, oneprofile[0], oneprofile[1],
                                                oneprofile[2], oneprofile[3],
                                                Convert.ToUInt32(oneprofile[4], 10),
                                                Convert.ToUInt32(oneprofile[5], 10),
                                                Convert.ToUInt32(oneprofile[6], 10),
                                                Convert.ToUInt32(oneprofile[7], 10),
                                                Convert.ToUInt32(oneprofile[8], 10),
                                                Convert.ToUInt32(oneprofile[9], 10));
                                        _Profiles.Add(p);
                                    }
                                }
                            }
                        }

                        // An OK reply counts as success even if it held no profiles, leaving the
                        // list empty but ProfilesReceived true.
                        status = eOnvifStatus.Ok;
                        this.ProfilesReceived = true;
                        break;
                    // An empty-buffer status also empties the list and returns Ok, but
                    // ProfilesReceived is left as it was.
                    case OnvifNativeStatus.ONVIF_EMPTYBUFFER:
                        _Profiles.Clear();
                        status = eOnvifStatus.Ok;
                        break;
                    case OnvifNativeStatus.ONVIF_MEMORYERROR:
                        status = eOnvifStatus.OutOfMemory;
                        break;
                    case OnvifNativeStatus.ONVIF_FAIL:
                    case OnvifNativeStatus.ONVIF_BADPARAMETER:
                        status = eOnvifStatus.Fail;
                        break;
                    case OnvifNativeStatus.ONVIF_NOTAUTHORIZED:
                        status = eOnvifStatus.NeedsCredentials;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                throw (new OnvifException(e));
            }
            finally
            {
                if (uriHandle.IsAllocated)
                {
                    uriHandle.Free();
                }
                if (usernameHandle.IsAllocated)
                {
                    usernameHandle.Free();
                }
                if (passwordHandle.IsAllocated)
                {
                    passwordHandle.Free();
                }
                if (dummyHandle.IsAllocated)
                {
                    dummyHandle.Free();
                }
            }

            return status;
        }

        /// <summary>
        /// Retrieve the network interfaces available on this device.
        /// </summary>
        /// <returns>eOnvifStatus::Ok, eOnvifStatus::Fail, eOnvifStatus::OutOfMemory,
        /// eOnvifStatus::NeedsCredentials, eOnvifStatus::BadDeviceUri.
        /// </returns>
        public eOnvifStatus GetNetworkInterfaces()
        {
            if (null == this.DeviceUri)
            {
                Logger.Error("DeviceUri not available to get network interfaces.");
                return eOnvifStatus.BadDeviceUri;
            }

            eOnvifStatus status = eOnvifStatus.Fail;
            string response = "";
            GCHandle uriHandle = new GCHandle();
            GCHandle usernameHandle = new GCHandle();
            GCHandle passwordHandle = new GCHandle();
            GCHandle dummyHandle = new GCHandle();
            try
            {
                OnvifNativeStatus nativeStatus = OnvifNativeStatus.ONVIF_NOTAUTHORIZED;

                if (!AuthenticationIsRequired)
                {
                    // Same query pattern as GetDeviceInfo, including setting
                    // AuthenticationSucceeded on a credentialed success.
                    uriHandle =
                    GCHandle.Alloc(Encoding.GetEncoding(28591)
                            .GetBytes(this.DeviceUri.ToString() + "\0"), GCHandleType.Pinned);
                    dummyHandle =
                        GCHandle.Alloc(Encoding.GetEncoding(28591)
                            .GetBytes("\0"), GCHandleType.Pinned);
                    IntPtr cUri = uriHandle.AddrOfPinnedObject();
                    IntPtr cDummy = dummyHandle.AddrOfPinnedObject();
                    nativeStatus = OnvifNativeApi.getNetworkInterfaces(cUri, out response, cDummy, cDummy);
                    uriHandle.Free();
                    dummyHandle.Free();
                }

                if (nativeStatus == OnvifNativeStatus.ONVIF_NOTAUTHORIZED)
                {
                    AuthenticationIsRequired = true;
                    if (String.IsNullOrEmpty(UserName))
                    {
                        nativeStatus = OnvifNativeStatus.ONVIF_NOTAUTHORIZED;
                    }
                    else
                    {
                        uriHandle =
                        GCHandle.Alloc(Encoding.GetEncoding(28591)
                                .GetBytes(this.DeviceUri.ToString() + "\0"), GCHandleType.Pinned);
                        usernameHandle =
                        GCHandle.Alloc(Encoding.GetEncoding(28591)
                                .GetBytes(this.UserName + "\0"), GCHandleType.Pinned);
                        passwordHandle =
                        GCHandle.Alloc(Encoding.GetEncoding(28591)
                                .GetBytes(this.Password + "\0"), GCHandleType.Pinned);
                        IntPtr cUri = uriHandle.AddrOfPinnedObject();
                        IntPtr cUserName = usernameHandle.AddrOfPinnedObject();
                        IntPtr cPassword = passwordHandle.AddrOfPinnedObject();
                        nativeStatus = OnvifNativeApi.getNetworkInterfaces(cUri, out response, cUserName, cPassword);
                        if (nativeStatus == OnvifNativeStatus.ONVIF_OK)
                        {
                            AuthenticationSucceeded = true;
                        }
                        uriHandle.Free();
                        usernameHandle.Free();
                        passwordHandle.Free();
                    }
                }

                switch (nativeStatus)
                {
                    case OnvifNativeStatus.ONVIF_OK:
                        // The list is cleared only on an OK status, so failures keep the
                        // interfaces from the last successful call.
                        this._NetworkInterfaces.Clear();
                        if (!string.IsNullOrEmpty(response))
                        {
                            // The reply holds three lines per interface: a status line, the name
                            // and the MAC address. It ends with a newline, so the last split
                            // element is empty and the Length-1 bound leaves it out.
                            string[] interfaceInfo = response.Split('\n');
                            // The body moves i forward twice itself and the loop adds the third
                            // step. For example, "Enabled\neth0\nAA\n" splits into four elements:
                            // i=0 is the status, 1 the name, 2 the MAC, then i becomes 3 and the
                            // loop ends.
                            for (int i=0; i<interfaceInfo.Length-1; i++)
                            {
                                NetworkInterface n = new NetworkInterface();
                                // The match is case-sensitive, so "Disabled" does not contain
                                // "Enabled" and falls through to the second test.
                                if(interfaceInfo[i].Contains("Enabled"))
                                {
                                    n.Enabled = true;
                                }
                                else if(interfaceInfo[i].Contains("Disabled"))
                                {
                                    n.Enabled = false;
                                }
                                else
                                {
                                    // An unrecognised status line is only logged; the interface is
                                    // still added, with Enabled left at its default false.
                                    Logger.Error("Onvif getNetworkInterfaces() returned bad data.");
                                }
                                i++;
                                n.Name = interfaceInfo[i];
                                i++;
                                n.MacAddress = interfaceInfo[i];
                                this._NetworkInterfaces.Add(n);
                            }
                        }
                        // Ok is returned for any OK reply, including an empty one that leaves no
                        // interfaces; no received flag is set for interfaces.
                        status = eOnvifStatus.Ok;
                        break;
                    case OnvifNativeStatus.ONVIF_MEMORYERROR:
                        status = eOnvifStatus.OutOfMemory;
                        break;
                    case OnvifNativeStatus.ONVIF_FAIL:
                    case OnvifNativeStatus.ONVIF_BADPARAMETER:
                        status = eOnvifStatus.Fail;
                        break;
                    case OnvifNativeStatus.ONVIF_NOTAUTHORIZED:
                        status = eOnvifStatus.NeedsCredentials;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                throw (new OnvifException(e));
            }
            finally
            {
                if (uriHandle.IsAllocated)
                {
                    uriHandle.Free();
                }
                if (usernameHandle.IsAllocated)
                {
                    usernameHandle.Free();
                }
                if (passwordHandle.IsAllocated)
                {
                    passwordHandle.Free();
                }
                if (dummyHandle.IsAllocated)
                {
                    dummyHandle.Free();
                }
            }

            return status;
        }
    }

    /// <summary>
    /// Represents the network interface of an Onvif device.
    /// </summary>
    public class NetworkInterface
    {
        /// <summary>
        /// Gets a value indicating whether the interface is enabled.
        /// </summary>
        public bool Enabled;

        /// <summary>
        /// Gets an interface name.
        /// </summary>
        public string Name;

        /// <summary>
        /// Gets the MAC address assigned to the interface.
        /// </summary>
        public string MacAddress;
    }

    /// <summary>
    /// Represents the event message from an Onvif device.
    /// </summary>
    public class QueryEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the eOnvifStatus.
        /// </summary>
        public eOnvifStatus Status { get; private set; }

        /// <summary>
        /// Gets the message associated with this event.
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// Gets the Onvif device object where this event occurred.
        /// </summary>
        public OnvifDevice Device { get; private set; }

        /// <summary>
        /// Initializes a new instance of the QueryEventArgs class.
        /// </summary>
        /// <param name="paramStatus">The eOnvifStatus of the event.</param>
        internal QueryEventArgs(eOnvifStatus paramStatus) : this(paramStatus, String.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the QueryEventArgs class.
        /// </summary>
        /// <param name="paramStatus">The eOnvifStatus of the event.</param>
        /// <param name="paramMessage">The message associated with the event.</param>
        internal QueryEventArgs(eOnvifStatus paramStatus, string paramMessage) : 
            this(paramStatus, paramMessage, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the QueryEventArgs class.
        /// </summary>
        /// <param name="paramStatus">The eOnvifStatus of the event.</param>
        /// <param name="paramMessage">The message associated with the event.</param>
        /// <param name="paramDevice">The Onvif device object where the event occured.</param>
        internal QueryEventArgs(eOnvifStatus paramStatus, string paramMessage, 
            OnvifDevice paramDevice)
        {
            // Status is always set. Message is empty and Device null when the shorter constructors
            // are used, since they chain here with those values.
            this.Status = paramStatus;
            this.Message = paramMessage;
            this.Device = paramDevice;
        }
    }
}
