/*
 * Declares the entry points into the native CrestronOnvif library and wraps the ones that return
 * data in a native buffer. Each private unsafe import hands back a byte pointer and a size through
 * pointer parameters. The same-named internal wrapper passes the addresses of locals and checks
 * the status. On ONVIF_OK it turns the buffer into a string through NativeBufferToString, which
 * also frees the native memory. The discovery mutex pair, the device listener and the calls that
 * return only a status are exposed directly. URLs, tokens and credentials go in as IntPtr, so
 * callers must put them in native memory before calling.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Crestron.SimplSharp.Onvif
{
    /// <summary>
    /// Internal, so only this assembly reaches the native library through it. The private
    /// pointer-based imports are reached only through the wrapper overloads below, which take an
    /// out string instead of buffer pointers.
    /// </summary>
    internal class OnvifNativeApi
    {
        public const int ONVIF_MAXURLSIZE = 1024;

        /// <summary>
        /// Library name shared by every import here; the runtime loader resolves it to the
        /// platform's shared-library file.
        /// </summary>
        private const string OnvifLib = "CrestronOnvif";

        #region Native API Imports

        /// <summary>
        /// Releases a buffer the native side allocated. It is called only from NativeBufferToString
        /// after the bytes are copied, so the pointer must not be used after this call.
        /// </summary>
        [DllImport(OnvifLib)]
        private static extern unsafe void FreeNativeMemory(byte* NativeBuffer);

        /// <summary>
        /// Returns true when the caller now holds the shared discovery lock. Each true result must
        /// be paired with one ReleaseDiscoveryMutex call; OnvifDiscovery does this in finally
        /// blocks or just before an early return.
        /// </summary>
        [DllImport(OnvifLib, SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern bool GrabDiscoveryMutex();

        [DllImport(OnvifLib, SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern void ReleaseDiscoveryMutex();

        /// <summary>
        /// Writes a pointer to a native-allocated buffer and its byte count through the two pointer
        /// arguments; the wrapper of the same name is the only caller.
        /// </summary>
        [DllImport(OnvifLib, SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern unsafe OnvifNativeStatus DiscoveryQuery(uint TimeoutInSeconds, byte** NativeBuffer, uint* NativeBufferSize);

        /// <summary>
        /// The delegate is marshaled as a function pointer that native code keeps calling after
        /// this returns. The caller must keep the delegate reachable, as OnvifDiscovery does with
        /// its GCHandle.
        /// </summary>
        [DllImport(OnvifLib, SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern OnvifNativeStatus StartDeviceListener([MarshalAs(UnmanagedType.FunctionPtr)] OnvifDiscoveryReceiveMessageCallBack onvifDiscoveryCallbackFunction);

        [DllImport(OnvifLib, SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern OnvifNativeStatus StopDeviceListener();


        [DllImport(OnvifLib, SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern unsafe OnvifNativeStatus getCapabilities(IntPtr deviceUrl, byte** NativeBuffer, uint* NativeBufferSize, IntPtr username, IntPtr password);

        /// <summary>
        /// Writes its answer through the bool pointer rather than a buffer, so it needs no wrapper;
        /// the caller must pass the address of valid bool storage.
        /// </summary>
        [DllImport(OnvifLib, SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern unsafe OnvifNativeStatus checkForPtzService(IntPtr deviceUrl, bool* hasPtzService, IntPtr username, IntPtr password);

        [DllImport(OnvifLib, SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern unsafe OnvifNativeStatus getDeviceInfo(IntPtr deviceUrl, byte** NativeBuffer, uint* NativeBufferSize, IntPtr username, IntPtr password);

        [DllImport(OnvifLib, SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern unsafe OnvifNativeStatus getNetworkInterfaces(IntPtr deviceUrl, byte** NativeBuffer, uint* NativeBufferSize, IntPtr username, IntPtr password);
        
        [DllImport(OnvifLib, SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern unsafe OnvifNativeStatus getHostname(IntPtr deviceUrl, byte** NativeBuffer, uint* NativeBufferSize, IntPtr username, IntPtr password);
    

        [DllImport(OnvifLib, SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern unsafe OnvifNativeStatus getProfiles(IntPtr mediaURL, byte** NativeBuffer, uint* NativeBufferSize, IntPtr username, IntPtr password);
        [DllImport(OnvifLib, SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern unsafe OnvifNativeStatus getVideoOptions(IntPtr mediaURL, IntPtr profileToken, IntPtr videoEncoderToken, byte** NativeBuffer, uint* NativeBufferSize, IntPtr username, IntPtr password);
        [DllImport(OnvifLib, SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern unsafe OnvifNativeStatus getStreamUrl(IntPtr mediaUrl, IntPtr profileToken, uint StreamType, uint TransportProtocol, byte** NativeBuffer, uint* NativeBufferSize, IntPtr username, IntPtr password);
        [DllImport(OnvifLib, SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern unsafe OnvifNativeStatus getSnapshotUrl(IntPtr mediaUrl, IntPtr profileToken, byte** NativeBuffer, uint* NativeBufferSize, IntPtr username, IntPtr password);
        /// <summary>
        /// The setters and PTZ move commands below return only a status, so they are public imports
        /// with no buffer to convert.
        /// </summary>
        [DllImport(OnvifLib, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern OnvifNativeStatus setBitrate(IntPtr mediaURL, IntPtr profileToken, IntPtr videoEncoderToken, uint newBitrate, IntPtr username, IntPtr password);
        [DllImport(OnvifLib, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern OnvifNativeStatus setFramerate(IntPtr mediaURL, IntPtr profileToken, IntPtr videoEncoderToken, uint newFramerate, IntPtr username, IntPtr password);
        [DllImport(OnvifLib, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern OnvifNativeStatus setVideoEncoderConfig(IntPtr mediaURL, IntPtr videoEncoderToken, uint encoding, uint width, uint height, IntPtr username, IntPtr password);
        [DllImport(OnvifLib, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern OnvifNativeStatus PTZAbsoluteMove(IntPtr ptzURL, IntPtr profileToken, float xPosition, float yPosition, float zPosition, float PanSpeed, float TiltSpeed, float ZoomSpeed, IntPtr username, IntPtr password);
        [DllImport(OnvifLib, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern OnvifNativeStatus PTZRelativeMove(IntPtr ptzURL, IntPtr profileToken, float xPosition, float yPosition, float zPosition, float PanSpeed, float TiltSpeed, float ZoomSpeed, IntPtr username, IntPtr password);
        [DllImport(OnvifLib, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern OnvifNativeStatus PTZContinuousMove(IntPtr ptzURL, IntPtr profileToken, float x, float y, float z, IntPtr username, IntPtr password);
        [DllImport(OnvifLib, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern OnvifNativeStatus PTZStop(IntPtr ptzURL, IntPtr profileToken, bool pantilt, bool zoom, IntPtr username, IntPtr password);
        /// <summary>
        /// Mixes a text buffer with scalar outputs written through pointers; the wrapper below
        /// converts only the buffer and passes the other pointers straight through.
        /// </summary>
        [DllImport(OnvifLib, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern unsafe OnvifNativeStatus PTZGetStatus(IntPtr ptzURL, IntPtr profileToken, byte** NativeBuffer, uint *NativeBufferSize, bool *supportsPanTilt, bool*supportsZoom, float*x, float*y, float*z, uint *MoveStatusPanTilt, uint *MoveStatusZoom, long *UtcDateTime, IntPtr username, IntPtr password);

        #endregion

        #region Helper methods

        /// <summary>
        /// Copies a native buffer into managed memory, frees it and decodes it. Returns an empty
        /// string when the size is 0 or 1, or when any step throws.
        /// </summary>
        internal static unsafe string NativeBufferToString(byte* NativeBuffer, uint NativeBufferSize)
        {
            string sData = string.Empty;

            try
            {
                // A size of 0 or 1 skips the copy, the free and the decode, and leaves sData
                // empty.
                if (NativeBufferSize > 1)
                {
                    uint size = NativeBufferSize;
                    byte[] TempByteArray = new byte[size];
                    // The copy must come before FreeNativeMemory, since the bytes are gone once
                    // the native side releases them. For example, a size of 5 copies 5 bytes into
                    // a 5-element array.
                    Marshal.Copy(new IntPtr(NativeBuffer), TempByteArray, 0, (int)size);
                    FreeNativeMemory(NativeBuffer);
                    // Decodes with code page 28591 over the full size. Any trailing zero bytes in
                    // the buffer stay in the string as '\0' characters, because nothing here trims
                    // them.
                    sData = Encoding.GetEncoding(28591).GetString(TempByteArray, 0, (int)size);
                }
            }
            catch (Exception ex)
            {
                // A failure is logged and reported as empty data instead of being thrown, so the
                // wrapper's caller still sees ONVIF_OK, just with an empty string.
                Crestron.Infrastructure.Logger.Exception("NativeBufferToString exception", ex);
                return string.Empty;
            }

            return sData;
        }

        #endregion

        #region Wrapper Methods for calling library functions

        /// <summary>
        /// On ONVIF_OK the discovery text is converted from the native buffer. For any other status
        /// the buffer is never read and discoveryData is the empty string. OnvifDiscovery.Query
        /// maps the status itself, so ONVIF_EMPTYBUFFER reaches it with an empty string.
        /// </summary>
        internal static unsafe OnvifNativeStatus DiscoveryQuery(uint timeoutInSeconds, out string discoveryData)
        {
            OnvifNativeStatus status;
            byte* NativeBuffer;
            uint NativeBufferSize;
            // The addresses of the locals are passed because the native call fills them. The
            // locals have no value until then, which is why the buffer is touched only on success.
            status = DiscoveryQuery(timeoutInSeconds, &NativeBuffer, &NativeBufferSize);
            if (status == OnvifNativeStatus.ONVIF_OK)
                discoveryData = NativeBufferToString(NativeBuffer, NativeBufferSize);
            else
                discoveryData = "";
            return status;
        }

        /// <summary>
        /// Follows the DiscoveryQuery pattern: convert and free on ONVIF_OK, otherwise return an
        /// empty string with the native status unchanged. The getters after it have the same shape
        /// with different native entry points.
        /// </summary>
        internal static unsafe OnvifNativeStatus getCapabilities(IntPtr deviceUrl, out string capabilitiesData, IntPtr username, IntPtr password)
        {
            byte* NativeBuffer;
            uint NativeBufferSize;
            OnvifNativeStatus status = getCapabilities(deviceUrl, &NativeBuffer, &NativeBufferSize, username, password);
            if (status == OnvifNativeStatus.ONVIF_OK)
                capabilitiesData = NativeBufferToString(NativeBuffer, NativeBufferSize);
            else
                capabilitiesData = "";
            return status;
        }

        internal static unsafe OnvifNativeStatus getDeviceInfo(IntPtr deviceUrl, out string deviceInfoData, IntPtr username, IntPtr password)
        {
            byte* NativeBuffer;
            uint NativeBufferSize;
            OnvifNativeStatus status = getDeviceInfo(deviceUrl, &NativeBuffer, &NativeBufferSize, username, password);
            if (status == OnvifNativeStatus.ONVIF_OK)
                deviceInfoData = NativeBufferToString(NativeBuffer, NativeBufferSize);
            else
                deviceInfoData = "";
            return status;
        }

        internal static unsafe OnvifNativeStatus getNetworkInterfaces(IntPtr deviceUrl, out string networkInterfacesData, IntPtr username, IntPtr password)
        {
            byte* NativeBuffer;
            uint NativeBufferSize;
            OnvifNativeStatus status = getNetworkInterfaces(deviceUrl, &NativeBuffer, &NativeBufferSize, username, password);
            if (status == OnvifNativeStatus.ONVIF_OK)
                networkInterfacesData = NativeBufferToString(NativeBuffer, NativeBufferSize);
            else
                networkInterfacesData = "";
            return status;
        }

        internal static unsafe OnvifNativeStatus getHostname(IntPtr deviceUrl, out string HostnameInfo, IntPtr username, IntPtr password)
        {
            byte* NativeBuffer;
            uint NativeBufferSize;
            OnvifNativeStatus status = getHostname(deviceUrl, &NativeBuffer, &NativeBufferSize, username, password);
            if (status == OnvifNativeStatus.ONVIF_OK)
                HostnameInfo = NativeBufferToString(NativeBuffer, NativeBufferSize);
            else
                HostnameInfo = "";
            return status;
        }

        internal static unsafe OnvifNativeStatus getProfiles(IntPtr mediaUrl, out string profilesData, IntPtr username, IntPtr password)
        {
            OnvifNativeStatus status;
            byte* NativeBuffer;
            uint NativeBufferSize;
            status = getProfiles(mediaUrl, &NativeBuffer, &NativeBufferSize, username, password);
            if (status == OnvifNativeStatus.ONVIF_OK)
                profilesData = NativeBufferToString(NativeBuffer, NativeBufferSize);
            else
                profilesData = "";
            return status;
        }

        internal static unsafe OnvifNativeStatus getVideoOptions(IntPtr mediaUrl, IntPtr profileToken, IntPtr videoEncoderToken, out string videoOptionsData, IntPtr username, IntPtr password)
        {
            OnvifNativeStatus status;
            byte* NativeBuffer;
            uint NativeBufferSize;
            status = getVideoOptions(mediaUrl, profileToken, videoEncoderToken, &NativeBuffer, &NativeBufferSize, username, password);
            if (status == OnvifNativeStatus.ONVIF_OK)
                videoOptionsData = NativeBufferToString(NativeBuffer, NativeBufferSize);
            else
                videoOptionsData = "";
            return status;
        }

        /// <summary>
        /// The enum arguments are cast to uint, so their numeric values must match what the native
        /// library expects.
        /// </summary>
        internal static unsafe OnvifNativeStatus getStreamUrl(IntPtr mediaUrl, IntPtr profileToken, eStreamType streamType, eTransportProtocol transportProtocol, out string streamUrl, IntPtr username, IntPtr password)
        {
            OnvifNativeStatus status;
            byte* NativeBuffer;
            uint NativeBufferSize;
            status = getStreamUrl(mediaUrl, profileToken, (uint)streamType, (uint)transportProtocol, &NativeBuffer, &NativeBufferSize, username, password);
            if (status == OnvifNativeStatus.ONVIF_OK)
                streamUrl = NativeBufferToString(NativeBuffer, NativeBufferSize);
            else
                streamUrl = "";
            return status;
        }

        internal static unsafe OnvifNativeStatus getSnapshotUrl(IntPtr mediaUrl, IntPtr profileToken, out string snapshotUrl, IntPtr username, IntPtr password)
        {
            OnvifNativeStatus status;
            byte* NativeBuffer;
            uint NativeBufferSize;
            status = getSnapshotUrl(mediaUrl, profileToken, &NativeBuffer, &NativeBufferSize, username, password);
            if (status == OnvifNativeStatus.ONVIF_OK)
                snapshotUrl = NativeBufferToString(NativeBuffer, NativeBufferSize);
            else
                snapshotUrl = "";
            return status;
        }

        /// <summary>
        /// Converts only the status text. Native code writes the scalar outputs into the caller's
        /// pointers, which must point to valid storage for the whole call.
        /// </summary>
        internal static unsafe OnvifNativeStatus PTZGetStatus(IntPtr ptzURL, IntPtr profiletoken, out string statusData, bool* supportsPanTilt, bool* supportsZoom, float* x, float* y, float* z, uint* MoveStatusPanTilt, uint* MoveStatusZoom, long* UtcDateTime, IntPtr username, IntPtr password)
        {
            OnvifNativeStatus status;
            byte* NativeBuffer;
            uint NativeBufferSize;
            status = PTZGetStatus(ptzURL, profiletoken, &NativeBuffer, &NativeBufferSize, supportsPanTilt, supportsZoom, x, y, z, MoveStatusPanTilt, MoveStatusZoom, UtcDateTime, username, password);
            if (status == OnvifNativeStatus.ONVIF_OK)
                statusData = NativeBufferToString(NativeBuffer, NativeBufferSize);
            else
                statusData = "";
            return status;
        }

        #endregion
    }
}
