/*
 * Internal enums for the native ONVIF layer (stream type, transport protocol and native status
 * codes), plus the delegate for discovery callbacks, which receives a raw buffer and its length.
 */
using System;
using System.Security.Cryptography;

namespace Crestron.SimplSharp.Onvif
{
    // ONVIF Discover Callback override delegate
    internal delegate void OnvifDiscoveryReceiveMessageCallBack(IntPtr buffer, int size);

    internal enum eStreamType : uint
    {
        unicast = 0x00,
        multicast = 0x01
    }

    internal enum eTransportProtocol : uint
    {
        Udp = 0x00, Tcp = 0x01, Rtsp = 0x02, Http = 0x03
    }

    internal enum OnvifNativeStatus : int
    {
        /// <summary>
        /// INVALID_VALUE (-1) is the only negative member; every native result code is 0 or above.
        /// </summary>
        INVALID_VALUE = -1,
        ONVIF_OK = 0x00,
        ONVIF_FAIL = 0x01,
        ONVIF_BADPARAMETER = 0x02,
        ONVIF_MEMORYERROR = 0x03,
        ONVIF_MUTEXERROR = 0x04,
        /// <summary>
        /// The public enum has no entry for this code.
        /// </summary>
        ONVIF_EMPTYBUFFER = 0x05,
        ONVIF_OUTOFRANGE = 0x06,
        ONVIF_QUERYINPROGRESS = 0x07,
        ONVIF_NOTAUTHORIZED = 0x08,
        ONVIF_UNKNOWNAUTH = 0x09,
        ONVIF_NOTIMPLEMENTED = 0x0A

    };
}
