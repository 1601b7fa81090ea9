/*
 * Public ONVIF types: status codes, the query event delegate, pan/tilt/zoom position and motion
 * state, and security and video-encoding kinds.
 */
namespace Crestron.SimplSharp.Onvif
{    
    public enum eOnvifStatus : int
    {
        Ok = 0,
        Fail = 1,
        /// <summary>
        /// Members after Fail are numbered implicitly, so BadParameter is 2 and NeedsCredentials is
        /// 13. From OutOfRange on (5 here, 6 in the internal native enum), the numbers differ from
        /// the native codes.
        /// </summary>
        BadParameter,
        OutOfMemory,
        MutexError,
        OutOfRange,
        BadDeviceUri,
        BadMediaUri,
        QueryStart,
        QueryEnd,
        QueryInProgress,
        DeviceAdded,
        NotAuthorized,
        NeedsCredentials
    }

    public delegate void QueryEventHandler(QueryEventArgs args);

    public enum MoveStatus : uint
    {
        Idle = 0,
        Moving,
        Unknown
    }

    public struct PTZStatus
    {
        public float x;
        public float y;
        public float z;
        public MoveStatus PanTiltMoveStatus;
        public MoveStatus ZoomMoveStatus;
        public string PanTiltSpace;
        public string ZoomSpace;
        public string Error;
        public System.DateTime TimeStamp;
    }

    public enum eSecurityInfo : uint
    {
        NotSecured = 0x00,
        Secured = 0x01,
        SomeSecurity = 0x02
    }

    public enum VideoEncodingTypes : uint
    {
        Jpeg = 0x00,
        Mpeg4 = 0x01,
        H264 = 0x02
    }

}
