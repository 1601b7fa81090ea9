/*
 * Wraps an ONVIF camera profile's pan/tilt/zoom operations (absolute, relative and continuous
 * moves, stop, and status query) around calls into OnvifNativeApi. Every operation follows the
 * same path. It checks that the device's PTZ capabilities URL and the profile token are present.
 * It pins NUL-terminated byte copies of the strings and tries the native call without credentials
 * unless the shared Device already knows authentication is required. If that attempt is rejected,
 * or was skipped, it retries with the device's user name and password. It then maps the native
 * status to eOnvifStatus. The authentication flags live on the Device, so they are shared by every
 * PTZControl built on that device's profiles.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using Crestron.Infrastructure;

namespace Crestron.SimplSharp.Onvif
{
    /// <summary>
    /// Instances are created only through the internal constructor, so each one is tied to one
    /// OnvifProfile and its Device for its whole life.
    /// </summary>
    public class PTZControl
    {
        /// <summary>
        /// The three capability flags start as null and are set only by GetStatus. When the camera
        /// reports support they become true; otherwise they go back to null, and the shown code
        /// never assigns false. So null means "not reported as supported", not "unknown yet".
        /// </summary>
        public bool? SupportsPan = null;
        public bool? SupportsTilt = null;
        public bool? SupportsZoom = null;

        /// <summary>
        /// Built once in the constructor and returned unchanged by ToString, so later changes to
        /// the profile's own ToString text are not reflected here.
        /// </summary>
        private string _ToString;
        public override string ToString()
        {
            return _ToString;
        }

        /// <summary>
        /// Blocks parameterless construction, so a PTZControl always has a profile and config
        /// token.
        /// </summary>
        private PTZControl() { }
        private string _PtzConfigToken;
        private OnvifProfile _Profile;
        /// <summary>
        /// Stores the profile and token, then runs one GetStatus so the Supports flags reflect the
        /// camera before the caller sees the object. The returned status and PTZStatus are
        /// discarded. A failed query leaves the flags null, and an exception from GetStatus escapes
        /// the constructor as an OnvifException.
        /// </summary>
        internal PTZControl(OnvifProfile profile, string ptzConfigToken)
        {
            this._Profile = profile;
            this._PtzConfigToken = ptzConfigToken;
            this.SupportsPan = null;
            this.SupportsTilt = null;
            this.SupportsZoom = null;
            PTZStatus ptzStatus;
            this.GetStatus(out ptzStatus);

            // Assigned after the status query, so if GetStatus throws, no object is returned and
            // this text is never needed.
            this._ToString = "PTZControl of " + this._Profile.ToString();
        }


        //----------------------------------------------------------------------------------
        // AbsoluteMove
        //
        // paramPanPosition     - [-1.0, 1.0]
        // paramTiltPosition    - [-1.0, 1.0]
        // paramZoomPosition    - [-1.0, 1.0]
        // paramPanSpeed        - [-1.0, 1.0]
        // paramTiltSpeed       - [-1.0, 1.0]
        // paramZoomSpeed       - [-1.0, 1.0]
        //
        //----------------------------------------------------------------------------------
        public eOnvifStatus AbsoluteMove(float paramPanPosition, float paramTiltPosition, float paramZoomPosition, float paramPanSpeed, float paramTiltSpeed, float paramZoomSpeed)
        {

            // Starting at Fail means any native status the switch below does not list leaves the
            // method returning Fail.
            eOnvifStatus status = eOnvifStatus.Fail;

            // The URL/token precondition is checked before the argument ranges. For example, with
            // pan = 1.5 and an empty capabilities URL, the method returns Fail, not OutOfRange.
            // Nothing is sent to the device in either case.
            if (string.IsNullOrEmpty(this._Profile.Device._PTZCapabilitiesUrl) ||
                string.IsNullOrEmpty(this._Profile._ProfileToken))
            {
                Logger.Error("PTZCapabilitiesUrl, ProfileToken not available to perform absolute move.");
                return eOnvifStatus.Fail;
            }

            // Default GCHandle values report IsAllocated as false, which lets the finally block
            // tell which buffers were actually pinned when an exception interrupts the sequence.
            GCHandle pinnedPtzCapabilitiesUrl = default(GCHandle);
            GCHandle pinnedProfileToken = default(GCHandle);
            GCHandle pinnedUserName = default(GCHandle);
            GCHandle pinnedPassword = default(GCHandle);
            GCHandle pinnedErrorMessage = default(GCHandle);

            //----------------------------------------------------------------------------------
            // Check for proper params range
            //----------------------------------------------------------------------------------
            if ((paramPanPosition < -1.0f || paramPanPosition > 1.0f) || (paramTiltPosition < -1.0f || paramTiltPosition > 1.0f) || (paramZoomPosition < -1.0f || paramZoomPosition > 1.0f))
            {
                // Bounds are inclusive. A position of -1.0 or 1.0 passes, while 1.01 returns
                // OutOfRange before any native call or change to the device's authentication
                // flags.
                Logger.Error("Error in AbsoluteMove.  Parameter out of range.");
                return eOnvifStatus.OutOfRange;
            }
            
            // The speeds get the same inclusive [-1.0, 1.0] check and the same log text as the
            // positions, so the log does not show which group or axis was out of range.
            if ((paramPanSpeed < -1.0f || paramPanSpeed > 1.0f) || (paramTiltSpeed < -1.0f || paramTiltSpeed > 1.0f) || (paramZoomSpeed < -1.0f || paramZoomSpeed > 1.0f))
            {
                Logger.Error("Error in AbsoluteMove.  Parameter out of range.");
                return eOnvifStatus.OutOfRange;
            }

            // All pinning and native calls run inside this try. Any exception is rethrown wrapped,
            // and the finally block frees whatever handles are still pinned at that moment.
            try
            {
                // Seeding NOTAUTHORIZED makes the credential branch run directly when the
                // anonymous attempt is skipped. If Device.AuthenticationIsRequired is already
                // true, the first block is bypassed, nativeStatus is still NOTAUTHORIZED, and
                // control goes straight to the retry with user name and password.
                OnvifNativeStatus nativeStatus = OnvifNativeStatus.ONVIF_NOTAUTHORIZED;

                //----------------------------------------------------------------------------------
                // Try once first assuming no authentication is required
                //----------------------------------------------------------------------------------
                if (!this._Profile.Device.AuthenticationIsRequired)
                {
                    // Each string is encoded with code page 28591 plus a trailing NUL and pinned,
                    // so the native side gets a fixed address to a C-style string that the garbage
                    // collector cannot move during the call.
                    pinnedPtzCapabilitiesUrl = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(this._Profile.Device._PTZCapabilitiesUrl + '\0'), GCHandleType.Pinned);
                    pinnedProfileToken = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(this._Profile._ProfileToken + '\0'), GCHandleType.Pinned);
                    // A buffer holding only the NUL terminator. It is the sole string pinned for
                    // the credential slots of the anonymous attempt.
                    pinnedErrorMessage = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes("\0"), GCHandleType.Pinned);

                    IntPtr ptzCapabilitiesUrl = pinnedPtzCapabilitiesUrl.AddrOfPinnedObject();
                    IntPtr profileToken = pinnedProfileToken.AddrOfPinnedObject();
                    IntPtr errorMessage = pinnedErrorMessage.AddrOfPinnedObject();


                    // The same pinned terminator buffer is passed for both the user name and
                    // password arguments. The four float positions and speeds are passed by value.
                    nativeStatus = OnvifNativeApi.PTZAbsoluteMove(ptzCapabilitiesUrl, profileToken, paramPanPosition, paramTiltPosition, paramZoomPosition, paramPanSpeed, paramTiltSpeed, paramZoomSpeed, errorMessage, errorMessage);

                    // Freeing right after the call resets these local handles, so IsAllocated is
                    // false in the finally block and they are not freed a second time. The retry
                    // below pins fresh copies.
                    pinnedPtzCapabilitiesUrl.Free();
                    pinnedProfileToken.Free();
                    pinnedErrorMessage.Free();
                }

                //----------------------------------------------------------------------------------
                // Native function tells us authentication is required
                //----------------------------------------------------------------------------------
                if (nativeStatus == OnvifNativeStatus.ONVIF_NOTAUTHORIZED)
                {
                    //----------------------------------------------------------------------------------
                    // No username or password
                    //----------------------------------------------------------------------------------
                    this._Profile.Device.AuthenticationIsRequired = true;
                    // The flag set just above is stored on the Device and stays true even if this
                    // call ends with NeedsCredentials, so later calls on any profile of the device
                    // skip the anonymous attempt. Only null is tested here: an empty user name or
                    // password still goes to the native call.
                    if ((this._Profile.Device.UserName == null) || (this._Profile.Device.Password == null))
                    {
                        // Leaves the status at NOTAUTHORIZED without contacting the camera, which
                        // the switch turns into NeedsCredentials so the caller knows to supply a
                        // user name and password.
                        nativeStatus = OnvifNativeStatus.ONVIF_NOTAUTHORIZED;
                    }
                    else
                    {
                        // The first block's handles were already freed, so the URL and token are
                        // encoded and pinned again alongside the credentials. The terminator
                        // buffer is not allocated on this path.
                        pinnedPtzCapabilitiesUrl = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(this._Profile.Device._PTZCapabilitiesUrl + '\0'), GCHandleType.Pinned);
                        pinnedProfileToken = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(this._Profile._ProfileToken + '\0'), GCHandleType.Pinned);
                        pinnedUserName = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(this._Profile.Device.UserName + '\0'), GCHandleType.Pinned);
                        pinnedPassword = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(this._Profile.Device.Password + '\0'), GCHandleType.Pinned);
                        IntPtr ptzCapabilitiesUrl = pinnedPtzCapabilitiesUrl.AddrOfPinnedObject();
                        IntPtr profileToken = pinnedProfileToken.AddrOfPinnedObject();
                        IntPtr userName = pinnedUserName.AddrOfPinnedObject();
                        IntPtr password = pinnedPassword.AddrOfPinnedObject();

                        // Second attempt, with the same positions and speeds as the anonymous one
                        // but with the real credential pointers.
                        nativeStatus = OnvifNativeApi.PTZAbsoluteMove(ptzCapabilitiesUrl, profileToken, paramPanPosition, paramTiltPosition, paramZoomPosition, paramPanSpeed, paramTiltSpeed, paramZoomSpeed, userName, password);

                        // AuthenticationSucceeded is only ever set to true here. A later rejected
                        // call does not clear it in the shown code.
                        if (nativeStatus == OnvifNativeStatus.ONVIF_OK)
                        {
                            this._Profile.Device.AuthenticationSucceeded = true;
                        }

                        pinnedPtzCapabilitiesUrl.Free();
                        pinnedProfileToken.Free();
                        pinnedUserName.Free();
                        pinnedPassword.Free();
                    }
                }

                // Maps native results to the public enum. NOTAUTHORIZED covers two cases:
                // credentials were missing, or the camera rejected the ones supplied. Statuses not
                // listed, such as ONVIF_NOTIMPLEMENTED, keep the initial Fail.
                switch (nativeStatus)
                {
                    case OnvifNativeStatus.ONVIF_OK:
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
                }

            }
            catch (Exception ex)
            {
                // Callers see only OnvifException from this method, with the original exception
                // wrapped inside. The finally block still runs first and releases pinned buffers.
                throw new OnvifException(ex);
            }
            finally
            {
                // Each handle is freed only if it is still allocated. That is the case only when
                // an exception struck between its Alloc and its in-line Free.
                if (pinnedPtzCapabilitiesUrl.IsAllocated)
                {
                    pinnedPtzCapabilitiesUrl.Free();
                }
                if (pinnedProfileToken.IsAllocated)
                {
                    pinnedProfileToken.Free();
                }
                if (pinnedUserName.IsAllocated)
                {
                    pinnedUserName.Free();
                }
                if (pinnedPassword.IsAllocated)
                {
                    pinnedPassword.Free();
                }
                if (pinnedErrorMessage.IsAllocated)
                {
                    pinnedErrorMessage.Free();
                }
            }

            // Returns Ok, OutOfMemory, Fail or NeedsCredentials. OutOfRange is returned only by
            // the early checks above.
            return status;
        }


        //----------------------------------------------------------------------------------
        // RelativeMove
        //
        // paramPanTranslation      - [-1.0, 1.0]
        // paramTiltTranslation     - [-1.0, 1.0]
        // paramZoomTranslation     - [-1.0, 1.0]
        // paramPanSpeed            - [-1.0, 1.0]
        // paramTiltSpeed           - [-1.0, 1.0]
        // paramZoomSpeed           - [-1.0, 1.0]
        //
        //----------------------------------------------------------------------------------
        public eOnvifStatus RelativeMove(float paramPanTranslation, float paramTiltTranslation, float paramZoomTranslation, float paramPanSpeed, float paramTiltSpeed, float paramZoomSpeed)
        {

            // Same flow as AbsoluteMove, except the first three values are signed offsets from the
            // current position instead of target positions, and they are passed to
            // PTZRelativeMove.
            eOnvifStatus status = eOnvifStatus.Fail;

            // As with the absolute move, a missing URL or profile token returns Fail before the
            // translation ranges are looked at.
            if (string.IsNullOrEmpty(this._Profile.Device._PTZCapabilitiesUrl) ||
                string.IsNullOrEmpty(this._Profile._ProfileToken))
            {
                Logger.Error("PTZCapabilitiesUrl, ProfileToken not available to perform relative move.");
                return eOnvifStatus.Fail;
            }

            GCHandle pinnedPtzCapabilitiesUrl = default(GCHandle);
            GCHandle pinnedProfileToken = default(GCHandle);
            GCHandle pinnedUserName = default(GCHandle);
            GCHandle pinnedPassword = default(GCHandle);
            GCHandle pinnedErrorMessage = default(GCHandle);

            //----------------------------------------------------------------------------------
            // Check for proper params range
            //----------------------------------------------------------------------------------
            if ((paramPanTranslation < -1.0f || paramPanTranslation > 1.0f) ||
                (paramTiltTranslation < -1.0f || paramTiltTranslation > 1.0f) ||
                (paramZoomTranslation < -1.0f || paramZoomTranslation > 1.0f))
            {
                // Translations must each lie in [-1.0, 1.0] inclusive. For example, a pan
                // translation of -0.25 passes and -1.5 is rejected with OutOfRange, with no device
                // call.
                Logger.Error("Error in RelativeMove.  Parameter out of range.");
                return eOnvifStatus.OutOfRange;
            }

            if ((paramPanSpeed < -1.0f || paramPanSpeed > 1.0f) || (paramTiltSpeed < -1.0f || paramTiltSpeed > 1.0f) || (paramZoomSpeed < -1.0f || paramZoomSpeed > 1.0f))
            {
                Logger.Error("Error in RelativeMove.  Parameter out of range.");
                return eOnvifStatus.OutOfRange;
            }

            try
            {
                // NOTAUTHORIZED seed again: when the device is already known to need
                // authentication, this method goes straight to the credential attempt.
                OnvifNativeStatus nativeStatus = OnvifNativeStatus.ONVIF_NOTAUTHORIZED;

                //----------------------------------------------------------------------------------
                // Try once first assuming no authentication is required
                //----------------------------------------------------------------------------------
                if (!this._Profile.Device.AuthenticationIsRequired)
                {
                    pinnedPtzCapabilitiesUrl = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(this._Profile.Device._PTZCapabilitiesUrl + '\0'), GCHandleType.Pinned);
                    pinnedProfileToken = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(this._Profile._ProfileToken + '\0'), GCHandleType.Pinned);
                    pinnedErrorMessage = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes("\0"), GCHandleType.Pinned);

                    IntPtr ptzCapabilitiesUrl = pinnedPtzCapabilitiesUrl.AddrOfPinnedObject();
                    IntPtr profileToken = pinnedProfileToken.AddrOfPinnedObject();
                    IntPtr errorMessage = pinnedErrorMessage.AddrOfPinnedObject();


                    // The anonymous attempt reuses the single terminator buffer for both
                    // credential arguments, as the other operations do.
                    nativeStatus = OnvifNativeApi.PTZRelativeMove(ptzCapabilitiesUrl, profileToken, paramPanTranslation, paramTiltTranslation, paramZoomTranslation, paramPanSpeed, paramTiltSpeed, paramZoomSpeed, errorMessage, errorMessage);

                    pinnedPtzCapabilitiesUrl.Free();
                    pinnedProfileToken.Free();
                    pinnedErrorMessage.Free();
                }

                //----------------------------------------------------------------------------------
                // Native function tells us authentication is required
                //----------------------------------------------------------------------------------
                if (nativeStatus == OnvifNativeStatus.ONVIF_NOTAUTHORIZED)
                {
                    //----------------------------------------------------------------------------------
                    // No username or password
                    //----------------------------------------------------------------------------------
                    this._Profile.Device.AuthenticationIsRequired = true;
                    // Only a null user name or password blocks the retry. Any other value,
                    // including an empty string, is encoded and sent.
                    if ((this._Profile.Device.UserName == null) || (this._Profile.Device.Password == null))
                    {
                        nativeStatus = OnvifNativeStatus.ONVIF_NOTAUTHORIZED;
                    }
                    else
                    {
                        pinnedPtzCapabilitiesUrl = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(this._Profile.Device._PTZCapabilitiesUrl + '\0'), GCHandleType.Pinned);
                        pinnedProfileToken = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(this._Profile._ProfileToken + '\0'), GCHandleType.Pinned);
                        pinnedUserName = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(this._Profile.Device.UserName + '\0'), GCHandleType.Pinned);
                        pinnedPassword = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(this._Profile.Device.Password + '\0'), GCHandleType.Pinned);
                        IntPtr ptzCapabilitiesUrl = pinnedPtzCapabilitiesUrl.AddrOfPinnedObject();
                        IntPtr profileToken = pinnedProfileToken.AddrOfPinnedObject();
                        IntPtr userName = pinnedUserName.AddrOfPinnedObject();
                        IntPtr password = pinnedPassword.AddrOfPinnedObject();

                        // The retry sends the identical translations and speeds, so the camera
                        // receives one relative move for each successful call.
                        nativeStatus = OnvifNativeApi.PTZRelativeMove(ptzCapabilitiesUrl, profileToken, paramPanTranslation, paramTiltTranslation, paramZoomTranslation, paramPanSpeed, paramTiltSpeed, paramZoomSpeed, userName, password);

                        if (nativeStatus == OnvifNativeStatus.ONVIF_OK)
                        {
                            this._Profile.Device.AuthenticationSucceeded = true;
                        }

                        pinnedPtzCapabilitiesUrl.Free();
                        pinnedProfileToken.Free();
                        pinnedUserName.Free();
                        pinnedPassword.Free();
                    }
                }

                // ONVIF_NOTIMPLEMENTED is not listed here, so a camera reporting it yields Fail
                // through the initial value.
                switch (nativeStatus)
                {
                    case OnvifNativeStatus.ONVIF_OK:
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
                }

            }
            catch (Exception ex)
            {
                // Wrapping keeps the exception type uniform with the other PTZ operations.
                throw new OnvifException(ex);
            }
            finally
            {
                if (pinnedPtzCapabilitiesUrl.IsAllocated)
                {
                    pinnedPtzCapabilitiesUrl.Free();
                }
                if (pinnedProfileToken.IsAllocated)
                {
                    pinnedProfileToken.Free();
                }
                if (pinnedUserName.IsAllocated)
                {
                    pinnedUserName.Free();
                }
                if (pinnedPassword.IsAllocated)
                {
                    pinnedPassword.Free();
                }
                if (pinnedErrorMessage.IsAllocated)
                {
                    pinnedErrorMessage.Free();
                }
            }

            // The status reflects only the last native attempt made, either the anonymous one or
            // the credentialed retry.
            return status;
        }



        //----------------------------------------------------------------------------------
        // ContinuousMove
        //
        // paramPanSpeed            - [-1.0, 1.0]
        // paramTiltSpeed           - [-1.0, 1.0]
        // paramZoomSpeed           - [-1.0, 1.0]
        //
        //----------------------------------------------------------------------------------
        public eOnvifStatus ContinuousMove(float paramPanSpeed, float paramTiltSpeed, float paramZoomSpeed)
        {

            // Only speeds are sent. Their sign sets direction and their magnitude sets rate on
            // each axis, as the helper methods at the end show.
            eOnvifStatus status = eOnvifStatus.Fail;

            // The preconditions and their order match the other moves: Fail for a missing URL or
            // token comes before the speed range check.
            if (string.IsNullOrEmpty(this._Profile.Device._PTZCapabilitiesUrl) ||
                string.IsNullOrEmpty(this._Profile._ProfileToken))
            {
                Logger.Error("PTZCapabilitiesUrl, ProfileToken not available to perform continuous move.");
                return eOnvifStatus.Fail;
            }


            GCHandle pinnedPtzCapabilitiesUrl = default(GCHandle);
            GCHandle pinnedProfileToken = default(GCHandle);
            GCHandle pinnedUserName = default(GCHandle);
            GCHandle pinnedPassword = default(GCHandle);
            GCHandle pinnedErrorMessage = default(GCHandle);

            //----------------------------------------------------------------------------------
            // Check for proper params range
            //----------------------------------------------------------------------------------
            if ((paramPanSpeed < -1.0f || paramPanSpeed > 1.0f) || (paramTiltSpeed < -1.0f || paramTiltSpeed > 1.0f) || (paramZoomSpeed < -1.0f || paramZoomSpeed > 1.0f))
            {
                // Each speed must lie in [-1.0, 1.0] inclusive. A zero speed on an axis is allowed
                // and is what the direction helpers use for idle axes.
                Logger.Error("Error in ContinuousMove.  Parameter out of range.");
                return eOnvifStatus.OutOfRange;
            }

            try
            {
                // Starting from NOTAUTHORIZED ties the credential branch to both a rejected
                // anonymous call and a skipped one.
                OnvifNativeStatus nativeStatus = OnvifNativeStatus.ONVIF_NOTAUTHORIZED;

                //----------------------------------------------------------------------------------
                // Try once first assuming no authentication is required
                //----------------------------------------------------------------------------------
                if (!this._Profile.Device.AuthenticationIsRequired)
                {
                    pinnedPtzCapabilitiesUrl = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(this._Profile.Device._PTZCapabilitiesUrl + '\0'), GCHandleType.Pinned);
                    pinnedProfileToken = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(this._Profile._ProfileToken + '\0'), GCHandleType.Pinned);
                    pinnedErrorMessage = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes("\0"), GCHandleType.Pinned);

                    IntPtr ptzCapabilitiesUrl = pinnedPtzCapabilitiesUrl.AddrOfPinnedObject();
                    IntPtr profileToken = pinnedProfileToken.AddrOfPinnedObject();
                    IntPtr errorMessage = pinnedErrorMessage.AddrOfPinnedObject();


                    // PTZContinuousMove takes three speeds plus the two credential pointers, which
                    // here are both the terminator buffer.
                    nativeStatus = OnvifNativeApi.PTZContinuousMove(ptzCapabilitiesUrl, profileToken, paramPanSpeed, paramTiltSpeed, paramZoomSpeed, errorMessage, errorMessage);

                    pinnedPtzCapabilitiesUrl.Free();
                    pinnedProfileToken.Free();
                    pinnedErrorMessage.Free();
                }

                //----------------------------------------------------------------------------------
                // Native function tells us authentication is required
                //----------------------------------------------------------------------------------
                if (nativeStatus == OnvifNativeStatus.ONVIF_NOTAUTHORIZED)
                {
                    //----------------------------------------------------------------------------------
                    // No username or password
                    //----------------------------------------------------------------------------------
                    this._Profile.Device.AuthenticationIsRequired = true;
                    if ((this._Profile.Device.UserName == null) || (this._Profile.Device.Password == null))
                    {
                        nativeStatus = OnvifNativeStatus.ONVIF_NOTAUTHORIZED;
                    }
                    else
                    {
                        pinnedPtzCapabilitiesUrl = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(this._Profile.Device._PTZCapabilitiesUrl + '\0'), GCHandleType.Pinned);
                        pinnedProfileToken = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(this._Profile._ProfileToken + '\0'), GCHandleType.Pinned);
                        pinnedUserName = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(this._Profile.Device.UserName + '\0'), GCHandleType.Pinned);
                        pinnedPassword = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(this._Profile.Device.Password + '\0'), GCHandleType.Pinned);
                        IntPtr ptzCapabilitiesUrl = pinnedPtzCapabilitiesUrl.AddrOfPinnedObject();
                        IntPtr profileToken = pinnedProfileToken.AddrOfPinnedObject();
                        IntPtr userName = pinnedUserName.AddrOfPinnedObject();
                        IntPtr password = pinnedPassword.AddrOfPinnedObject();


                        // The credentialed retry passes the same three speeds.
                        nativeStatus = OnvifNativeApi.PTZContinuousMove(ptzCapabilitiesUrl, profileToken, paramPanSpeed, paramTiltSpeed, paramZoomSpeed, userName, password);

                        if (nativeStatus == OnvifNativeStatus.ONVIF_OK)
                        {
                            this._Profile.Device.AuthenticationSucceeded = true;
                        }

                        pinnedPtzCapabilitiesUrl.Free();
                        pinnedProfileToken.Free();
                        pinnedUserName.Free();
                        pinnedPassword.Free();
                    }
                }

                // The mapping is the same as the other move methods. Unlisted native codes fall
                // through to Fail.
                switch (nativeStatus)
                {
                    case OnvifNativeStatus.ONVIF_OK:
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
                }

            }
            catch (Exception ex)
            {
                throw new OnvifException(ex);
            }
            finally
            {
                if (pinnedPtzCapabilitiesUrl.IsAllocated)
                {
                    pinnedPtzCapabilitiesUrl.Free();
                }
                if (pinnedProfileToken.IsAllocated)
                {
                    pinnedProfileToken.Free();
                }
                if (pinnedUserName.IsAllocated)
                {
                    pinnedUserName.Free();
                }
                if (pinnedPassword.IsAllocated)
                {
                    pinnedPassword.Free();
                }
                if (pinnedErrorMessage.IsAllocated)
                {
                    pinnedErrorMessage.Free();
                }
            }

            // Ok here means the camera accepted the command. Stop is the method here that sends a
            // halt for either or both axis groups.
            return status;
        }



        /// <summary>
        /// Convenience overload that asks the camera to halt both pan/tilt and zoom.
        /// </summary>
        public eOnvifStatus Stop()
        {
            return this.Stop(true, true);
        }

        /// <summary>
        /// The two booleans choose which axis groups to halt. There are no numeric arguments, so
        /// there is no range check, only the URL/token precondition.
        /// </summary>
        public eOnvifStatus Stop(bool paramPanTiltStop, bool paramZoomStop)
        {

            eOnvifStatus status = eOnvifStatus.Fail;

            if (string.IsNullOrEmpty(this._Profile.Device._PTZCapabilitiesUrl) ||
                string.IsNullOrEmpty(this._Profile._ProfileToken))
            {
                Logger.Error("PTZCapabilitiesUrl, ProfileToken not available to perform ptz stop.");
                return eOnvifStatus.Fail;
            }

            GCHandle pinnedPtzCapabilitiesUrl = default(GCHandle);
            GCHandle pinnedProfileToken = default(GCHandle);
            GCHandle pinnedUserName = default(GCHandle);
            GCHandle pinnedPassword = default(GCHandle);
            GCHandle pinnedErrorMessage = default(GCHandle);

            try
            {
                OnvifNativeStatus nativeStatus = OnvifNativeStatus.ONVIF_NOTAUTHORIZED;

                //----------------------------------------------------------------------------------
                // Try once first assuming no authentication is required
                //----------------------------------------------------------------------------------
                if (!this._Profile.Device.AuthenticationIsRequired)
                {
                    pinnedPtzCapabilitiesUrl = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(this._Profile.Device._PTZCapabilitiesUrl + '\0'), GCHandleType.Pinned);
                    pinnedProfileToken = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(this._Profile._ProfileToken + '\0'), GCHandleType.Pinned);
                    pinnedErrorMessage = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes("\0"), GCHandleType.Pinned);

                    IntPtr ptzCapabilitiesUrl = pinnedPtzCapabilitiesUrl.AddrOfPinnedObject();
                    IntPtr profileToken = pinnedProfileToken.AddrOfPinnedObject();
                    IntPtr errorMessage = pinnedErrorMessage.AddrOfPinnedObject();


                    // The stop flags are passed by value together with the terminator buffer in
                    // both credential slots.
                    nativeStatus = OnvifNativeApi.PTZStop(ptzCapabilitiesUrl, profileToken, paramPanTiltStop, paramZoomStop, errorMessage, errorMessage);

                    pinnedPtzCapabilitiesUrl.Free();
                    pinnedProfileToken.Free();
                    pinnedErrorMessage.Free();
                }

                //----------------------------------------------------------------------------------
                // Native function tells us authentication is required
                //----------------------------------------------------------------------------------
                if (nativeStatus == OnvifNativeStatus.ONVIF_NOTAUTHORIZED)
                {
                    //----------------------------------------------------------------------------------
                    // No username or password
                    //----------------------------------------------------------------------------------
                    this._Profile.Device.AuthenticationIsRequired = true;
                    if ((this._Profile.Device.UserName == null) || (this._Profile.Device.Password == null))
                    {
                        nativeStatus = OnvifNativeStatus.ONVIF_NOTAUTHORIZED;
                    }
                    else
                    {
                        pinnedPtzCapabilitiesUrl = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(this._Profile.Device._PTZCapabilitiesUrl + '\0'), GCHandleType.Pinned);
                        pinnedProfileToken = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(this._Profile._ProfileToken + '\0'), GCHandleType.Pinned);
                        pinnedUserName = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(this._Profile.Device.UserName + '\0'), GCHandleType.Pinned);
                        pinnedPassword = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(this._Profile.Device.Password + '\0'), GCHandleType.Pinned);
                        IntPtr ptzCapabilitiesUrl = pinnedPtzCapabilitiesUrl.AddrOfPinnedObject();
                        IntPtr profileToken = pinnedProfileToken.AddrOfPinnedObject();
                        IntPtr userName = pinnedUserName.AddrOfPinnedObject();
                        IntPtr password = pinnedPassword.AddrOfPinnedObject();

                        // The credentialed retry sends the same pair of flags.
                        nativeStatus = OnvifNativeApi.PTZStop(ptzCapabilitiesUrl, profileToken, paramPanTiltStop, paramZoomStop, userName, password);

                        if (nativeStatus == OnvifNativeStatus.ONVIF_OK)
                        {
                            this._Profile.Device.AuthenticationSucceeded = true;
                        }

                        pinnedPtzCapabilitiesUrl.Free();
                        pinnedProfileToken.Free();
                        pinnedUserName.Free();
                        pinnedPassword.Free();
                    }
                }

                // Same result mapping as the moves. NOTIMPLEMENTED is unlisted and ends up as
                // Fail.
                switch (nativeStatus)
                {
                    case OnvifNativeStatus.ONVIF_OK:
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
                }

            }
            catch (Exception ex)
            {
                throw new OnvifException(ex);
            }
            finally
            {
                if (pinnedPtzCapabilitiesUrl.IsAllocated)
                {
                    pinnedPtzCapabilitiesUrl.Free();
                }
                if (pinnedProfileToken.IsAllocated)
                {
                    pinnedProfileToken.Free();
                }
                if (pinnedUserName.IsAllocated)
                {
                    pinnedUserName.Free();
                }
                if (pinnedPassword.IsAllocated)
                {
                    pinnedPassword.Free();
                }
                if (pinnedErrorMessage.IsAllocated)
                {
                    pinnedErrorMessage.Free();
                }
            }

            return status;
        }



        /// <summary>
        /// Queries the camera's position, motion state and timestamp, fills a new PTZStatus, and
        /// refreshes the Supports flags. It is also run once by the constructor for that refresh.
        /// </summary>
        public eOnvifStatus GetStatus(out PTZStatus ptzStatus)
        {

            eOnvifStatus status = eOnvifStatus.Fail;

            // These locals are written by the native call through their addresses. They start at
            // false or zero, so a failed call leaves neutral values that are not copied anywhere.
            bool supportsPanTilt = false;
            bool supportsZoom = false;
            float x = 0.0f;
            float y = 0.0f;
            float z = 0.0f;
            uint panTiltMoveStatus = 0;
            uint zoomMoveStatus = 0;
            long timestamp = 0;
            // Receives the native text block holding the pan/tilt space, zoom space and error text
            // separated by newlines. Its starting value matters only if the native call leaves it
            // unchanged.
            string tempBuffer = "";
            // The Unix epoch origin in UTC, used to turn the native seconds count into a DateTime.
            DateTime DateofUnixTimeStampOrigin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            GCHandle pinnedPtzCapabilitiesUrl = default(GCHandle);
            GCHandle pinnedProfileToken = default(GCHandle);
            GCHandle pinnedUserName = default(GCHandle);
            GCHandle pinnedPassword = default(GCHandle);
            GCHandle pinnedErrorMessage = default(GCHandle);

            // The out parameter is assigned before any call, so callers always receive a PTZStatus
            // object. On any result other than Ok, it keeps the defaults PTZStatus gives it.
            ptzStatus = new PTZStatus();

            try
            {
                OnvifNativeStatus nativeStatus = OnvifNativeStatus.ONVIF_NOTAUTHORIZED;

                //----------------------------------------------------------------------------------
                // Try once first assuming no authentication is required
                //----------------------------------------------------------------------------------
                if (!this._Profile.Device.AuthenticationIsRequired)
                {
                    pinnedPtzCapabilitiesUrl = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(this._Profile.Device._PTZCapabilitiesUrl + '\0'), GCHandleType.Pinned);
                    pinnedProfileToken = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(this._Profile._ProfileToken + '\0'), GCHandleType.Pinned);
                    pinnedErrorMessage = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes("\0"), GCHandleType.Pinned);

                    IntPtr ptzCapabilitiesUrl = pinnedPtzCapabilitiesUrl.AddrOfPinnedObject();
                    IntPtr profileToken = pinnedProfileToken.AddrOfPinnedObject();
                    IntPtr errorMessage = pinnedErrorMessage.AddrOfPinnedObject();

                    // The locals live on the stack, so taking their addresses with & in an unsafe
                    // block needs no GCHandle pinning, unlike the strings.
                    unsafe
                    {
                        // Besides the pointers, the text block comes back through an out string
                        // parameter. The anonymous attempt passes the terminator buffer as both
                        // credentials.
                        nativeStatus = OnvifNativeApi.PTZGetStatus(ptzCapabilitiesUrl, profileToken, out tempBuffer, &supportsPanTilt, &supportsZoom, &x, &y, &z, &panTiltMoveStatus, &zoomMoveStatus, &timestamp, errorMessage, errorMessage);
                    }

                    pinnedPtzCapabilitiesUrl.Free();
                    pinnedProfileToken.Free();
                    pinnedErrorMessage.Free();

                }

                //----------------------------------------------------------------------------------
                // Native function tells us authentication is required
                //----------------------------------------------------------------------------------
                if (nativeStatus == OnvifNativeStatus.ONVIF_NOTAUTHORIZED)
                {
                    //----------------------------------------------------------------------------------
                    // No username or password
                    //----------------------------------------------------------------------------------
                    this._Profile.Device.AuthenticationIsRequired = true;
                    if ((this._Profile.Device.UserName == null) || (this._Profile.Device.Password == null))
                    {
                        nativeStatus = OnvifNativeStatus.ONVIF_NOTAUTHORIZED;
                    }
                    else
                    {
                        pinnedPtzCapabilitiesUrl = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(this._Profile.Device._PTZCapabilitiesUrl + '\0'), GCHandleType.Pinned);
                        pinnedProfileToken = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(this._Profile._ProfileToken + '\0'), GCHandleType.Pinned);
                        pinnedUserName = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(this._Profile.Device.UserName + '\0'), GCHandleType.Pinned);
                        pinnedPassword = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(this._Profile.Device.Password + '\0'), GCHandleType.Pinned);
                        IntPtr ptzCapabilitiesUrl = pinnedPtzCapabilitiesUrl.AddrOfPinnedObject();
                        IntPtr profileToken = pinnedProfileToken.AddrOfPinnedObject();
                        IntPtr userName = pinnedUserName.AddrOfPinnedObject();
                        IntPtr password = pinnedPassword.AddrOfPinnedObject();

                        unsafe
                        {
                            // The retry writes into the same locals, so on success the values read
                            // below come from whichever attempt ran last.
                            nativeStatus = OnvifNativeApi.PTZGetStatus(ptzCapabilitiesUrl, profileToken, out tempBuffer, &supportsPanTilt, &supportsZoom, &x, &y, &z, &panTiltMoveStatus, &zoomMoveStatus, &timestamp, userName, password);
                        }

                        if (nativeStatus == OnvifNativeStatus.ONVIF_OK)
                        {
                            this._Profile.Device.AuthenticationSucceeded = true;
                        }

                        pinnedPtzCapabilitiesUrl.Free();
                        pinnedProfileToken.Free();
                        pinnedUserName.Free();
                        pinnedPassword.Free();
                    }
                }

                // Only the Ok branch touches the object's state. Other results leave the Supports
                // flags and the PTZStatus fields as they were.
                switch (nativeStatus)
                {
                    case OnvifNativeStatus.ONVIF_OK:
                        // The camera reports pan and tilt as one capability, so both flags are
                        // always set together, to true or to null.
                        if (supportsPanTilt)
                        {
                            this.SupportsPan = this.SupportsTilt = true;
                        }
                        else
                        {
                            this.SupportsPan = this.SupportsTilt = null;
                        }

                        if (supportsZoom)
                        {
                            this.SupportsZoom = true;
                        }
                        else
                        {
                            this.SupportsZoom = null;
                        }
                        // x, y and z are copied as the native side returned them, with no range
                        // check or scaling here.
                        ptzStatus.x = x;
                        ptzStatus.y = y;
                        ptzStatus.z = z;
                        // The raw unsigned codes are cast straight to MoveStatus. A number with no
                        // named member still converts without error.
                        ptzStatus.PanTiltMoveStatus = (MoveStatus)panTiltMoveStatus;
                        ptzStatus.ZoomMoveStatus = (MoveStatus)zoomMoveStatus;

                        // The native timestamp is treated as seconds since the epoch origin. For
                        // example, 90 gives one minute and thirty seconds past it, with UTC kind.
                        ptzStatus.TimeStamp = DateofUnixTimeStampOrigin.AddSeconds(timestamp);
                        // The three text fields are taken only when the split gives exactly three
                        // parts. "A\nB\nE" fills all three, and "A\nB\n" gives an empty Error.
                        // "A\nB" has two parts and leaves all three fields untouched.
                        string[] tempStrings = tempBuffer.Split('\n');
                        if (tempStrings.Length == 3)
                        {
                            ptzStatus.PanTiltSpace = tempStrings[0];
                            ptzStatus.ZoomSpace = tempStrings[1];
                            ptzStatus.Error = tempStrings[2];
                        }
                        status = eOnvifStatus.Ok;
                        break;
                    case OnvifNativeStatus.ONVIF_MEMORYERROR:
                        status = eOnvifStatus.OutOfMemory;
                        break;
                    case OnvifNativeStatus.ONVIF_FAIL:
                    case OnvifNativeStatus.ONVIF_BADPARAMETER:
                    // Unlike the move methods, NOTIMPLEMENTED is listed explicitly here, though it
                    // maps to the same Fail.
                    case OnvifNativeStatus.ONVIF_NOTIMPLEMENTED:
                        status = eOnvifStatus.Fail;
                        break;
                    case OnvifNativeStatus.ONVIF_NOTAUTHORIZED:
                        status = eOnvifStatus.NeedsCredentials;
                        break;
                }

            }
            catch (Exception ex)
            {
                throw new OnvifException(ex);
            }
            finally
            {
                if (pinnedPtzCapabilitiesUrl.IsAllocated)
                {
                    pinnedPtzCapabilitiesUrl.Free();
                }
                if (pinnedProfileToken.IsAllocated)
                {
                    pinnedProfileToken.Free();
                }
                if (pinnedUserName.IsAllocated)
                {
                    pinnedUserName.Free();
                }
                if (pinnedPassword.IsAllocated)
                {
                    pinnedPassword.Free();
                }
                if (pinnedErrorMessage.IsAllocated)
                {
                    pinnedErrorMessage.Free();
                }
            }

            // A result of Ok means the PTZStatus fields and the Supports flags were refreshed from
            // this query.
            return status;
        }


        /// <summary>
        /// Pans left at half speed with tilt and zoom at zero, through ContinuousMove, so it
        /// returns that method's status.
        /// </summary>
        public eOnvifStatus Left()
        {
            return ContinuousMove(-0.5f, 0.0f, 0.0f);
        }

        /// <summary>
        /// Pans right at half speed. A positive pan speed is the opposite of Left's negative one.
        /// </summary>
        public eOnvifStatus Right()
        {
            return ContinuousMove(0.5f, 0.0f, 0.0f);
        }

        /// <summary>
        /// Tilts up at half speed, using a positive tilt speed with pan and zoom at zero.
        /// </summary>
        public eOnvifStatus Up()
        {
            return ContinuousMove(0.0f, 0.5f, 0.0f);
        }

        /// <summary>
        /// Tilts down at half speed, using a negative tilt speed.
        /// </summary>
        public eOnvifStatus Down()
        {
            return ContinuousMove(0.0f, -0.5f, 0.0f);
        }

        /// <summary>
        /// Zooms in at half speed, using a positive zoom speed with pan and tilt at zero.
        /// </summary>
        public eOnvifStatus ZoomIn()
        {
            return ContinuousMove(0.0f, 0.0f, 0.5f);
        }

        /// <summary>
        /// Zooms out at half speed, using a negative zoom speed.
        /// </summary>
        public eOnvifStatus ZoomOut()
        {
            return ContinuousMove(0.0f, 0.0f, -0.5f);
        }

    }
}
