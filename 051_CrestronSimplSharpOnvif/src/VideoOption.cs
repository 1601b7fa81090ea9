/*
 * Represents one encoding and resolution choice offered by an ONVIF profile, and applies it to the
 * device through the native setVideoEncoderConfig call. Select copies the media URL, the encoder
 * token and, when needed, the credentials into pinned NUL-terminated byte buffers. It then calls
 * the native API and maps the returned status to eOnvifStatus. On success it writes the chosen
 * width, height and this option back to the owning profile, so the profile reflects the last
 * option selected successfully.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Crestron.SimplSharp.Onvif
{
    public class VideoOption
    {
        /// <summary>
        /// Formatted once in the constructor, so later changes made through the internal property
        /// setters do not show up in ToString.
        /// </summary>
        private string _ToString;
        /// <summary>
        /// Owning profile, which supplies the device URL, the credentials and the encoder token,
        /// and receives the result of a successful selection.
        /// </summary>
        private OnvifProfile _profile;

        public override string ToString()
        {
            return _ToString;
        }

        internal VideoOption(OnvifProfile profile, VideoEncodingTypes encoding, uint width, uint height)
        {
            _profile = profile;
            VideoEncoding = encoding;
            Width = width;
            Height = height;
            _ToString = string.Format("VideoOption: {0}, {1}, {2}", VideoEncoding, width, height);
        }

        public VideoEncodingTypes VideoEncoding { get; internal set; }
        public uint Width { get; internal set; }
        public uint Height { get; internal set; }

        /// <summary>
        /// Both the device media URL and the profile's encoder token are required; if either is
        /// missing, the method logs and returns Fail before any native code runs.
        /// </summary>
        public eOnvifStatus Select()
        {
            if (String.IsNullOrEmpty(_profile.Device._MediaCapabilitiesUrl) || String.IsNullOrEmpty(_profile._VideoEncoderToken))
            {
                Crestron.Infrastructure.Logger.Error("MediaCapabilitiesUrl or VideoEncoderToken not available to select a video option.");
                return eOnvifStatus.Fail;
            }
            eOnvifStatus result = eOnvifStatus.Fail;
            // Every handle starts unallocated so the finally block frees only the ones actually
            // allocated, whichever path ran.
            GCHandle pinnedServerAddress = new GCHandle();
            GCHandle pinnedVideoEncoderToken = new GCHandle();
            GCHandle pinnedUserName = new GCHandle();
            GCHandle pinnedPassword = new GCHandle();
            GCHandle pinnedError = new GCHandle();
            try
            {
                // Starting at NOTAUTHORIZED means that when the device is already known to need
                // authentication, the unauthenticated attempt is skipped and control falls
                // straight into the credentialed attempt below.
                OnvifNativeStatus ret = OnvifNativeStatus.ONVIF_NOTAUTHORIZED;
                IntPtr ptrServerAddress, ptrVideoEncoderToken, ptrError;
                if (!_profile.Device.AuthenticationIsRequired)
                {
                    // Each string is encoded with code page 28591, given a trailing NUL and
                    // pinned, so the native code receives a C-string pointer that the garbage
                    // collector cannot move during the call.
                    pinnedServerAddress = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(_profile.Device._MediaCapabilitiesUrl + "\0"), GCHandleType.Pinned);
                    pinnedVideoEncoderToken = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(_profile._VideoEncoderToken + "\0"), GCHandleType.Pinned);
                    pinnedError = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes("\0"), GCHandleType.Pinned);
                    ptrServerAddress = pinnedServerAddress.AddrOfPinnedObject();
                    ptrVideoEncoderToken = pinnedVideoEncoderToken.AddrOfPinnedObject();
                    ptrError = pinnedError.AddrOfPinnedObject();
                    // The single empty-string buffer is passed as both the user name and the
                    // password argument.
                    ret = OnvifNativeApi.setVideoEncoderConfig(ptrServerAddress, ptrVideoEncoderToken,
                        (uint)VideoEncoding, Width, Height,
                        ptrError, ptrError);
                    // Freed right away so the credentialed attempt can reuse the same handle
                    // variables.
                    pinnedServerAddress.Free();
                    pinnedVideoEncoderToken.Free();
                    pinnedError.Free();
                }
                IntPtr ptrUserName, ptrPassword;
                if (ret == OnvifNativeStatus.ONVIF_NOTAUTHORIZED)
                {
                    //If the first attempt failed because we didn't send the authentication header on the first attempt,
                    // try again with authentication if we have credentials
                    _profile.Device.AuthenticationIsRequired = true;
                    // With no user name or password, the status stays NOTAUTHORIZED and the switch
                    // reports NeedsCredentials, while the device remains marked as requiring
                    // authentication for later calls.
                    if (_profile.Device.UserName == null || _profile.Device.Password == null)
                        ret = OnvifNativeStatus.ONVIF_NOTAUTHORIZED;
                    else
                    {
                        pinnedServerAddress = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(_profile.Device._MediaCapabilitiesUrl + "\0"), GCHandleType.Pinned);
                        pinnedVideoEncoderToken = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(_profile._VideoEncoderToken + "\0"), GCHandleType.Pinned);
                        pinnedUserName = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(_profile.Device.UserName + "\0"), GCHandleType.Pinned);
                        pinnedPassword = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(_profile.Device.Password + "\0"), GCHandleType.Pinned);
                        ptrServerAddress = pinnedServerAddress.AddrOfPinnedObject();
                        ptrVideoEncoderToken = pinnedVideoEncoderToken.AddrOfPinnedObject();
                        ptrUserName = pinnedUserName.AddrOfPinnedObject();
                        ptrPassword = pinnedPassword.AddrOfPinnedObject();
                        ret = OnvifNativeApi.setVideoEncoderConfig(ptrServerAddress, ptrVideoEncoderToken,
                            (uint)VideoEncoding, Width, Height,
                            ptrUserName, ptrPassword);
                        // AuthenticationSucceeded is only ever set here, after a credentialed call
                        // returns OK.
                        if (ret == OnvifNativeStatus.ONVIF_OK)
                        {
                            _profile.Device.AuthenticationSucceeded = true;
                        }
                        pinnedServerAddress.Free();
                        pinnedVideoEncoderToken.Free();
                        pinnedUserName.Free();
                        pinnedPassword.Free();
                    }
                }
                // Any status not listed in the switch leaves result at its initial Fail.
                switch (ret)
                {
                    case OnvifNativeStatus.ONVIF_OK:
                        _profile.Width = Width;
                        _profile.Height = Height;
                        _profile.CurrentVideoOption = this;
                        result = eOnvifStatus.Ok;
                        break;
                    case OnvifNativeStatus.ONVIF_MEMORYERROR:
                        result = eOnvifStatus.OutOfMemory;
                        break;
                    case OnvifNativeStatus.ONVIF_FAIL:
                    case OnvifNativeStatus.ONVIF_BADPARAMETER:
                        result = eOnvifStatus.Fail;
                        break;
                    case OnvifNativeStatus.ONVIF_NOTAUTHORIZED:
                        result = eOnvifStatus.NeedsCredentials;
                        break;
                }
            }
            catch (Exception e)
            {
                // Any exception, including one raised while encoding or pinning, is rethrown
                // wrapped in OnvifException; the finally block still releases whatever buffers are
                // pinned.
                throw new OnvifException(e);
            }
            finally
            {
                if (pinnedServerAddress.IsAllocated)
                    pinnedServerAddress.Free();
                if (pinnedVideoEncoderToken.IsAllocated)
                    pinnedVideoEncoderToken.Free();
                if (pinnedUserName.IsAllocated)
                    pinnedUserName.Free();
                if (pinnedPassword.IsAllocated)
                    pinnedPassword.Free();
                if (pinnedError.IsAllocated)
                    pinnedError.Free();
            }
            return result;
        }
    }
}
