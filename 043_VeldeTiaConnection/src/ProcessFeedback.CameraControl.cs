/*
 * Copies the internal camera's pan, tilt and zoom positions from a parsed feedback message into
 * TcBar's stored values, then signals TcBar that camera control feedback changed.
 */
using Crestron.SimplSharp;

namespace VeldeTia.Connection
{
    public partial class ProcessFeedback
    {

        public void ProcessVideoInputCameraControlKey(dynamic jObj)
        {
            if (TcBar.Debug)
                CrestronConsole.PrintLine("ProcessVideoInputCameraAiKey jObj: {0}\n", jObj);
            try
            {
                // Each position is written only when present, so a partial update leaves the other
                // stored positions unchanged.
                if (jObj["/api/video/input/internalCamera/movement"]["panPosition"] != null)
                {
                    // If this cast or any lookup throws, the catch skips the remaining fields and
                    // the trigger.
                    TcBar.VideoInputCameraPanPosition =
                        (short) jObj["/api/video/input/internalCamera/movement"]["panPosition"];
                }

                if (jObj["/api/video/input/internalCamera/movement"]["tiltPosition"] != null)
                {
                    TcBar.VideoInputCameraTiltPosition =
                        (short) jObj["/api/video/input/internalCamera/movement"]["tiltPosition"];
                }

                if (jObj["/api/video/input/internalCamera/movement"]["zoomPosition"] != null)
                {
                    TcBar.VideoInputCameraZoomPosition =
                        (short) jObj["/api/video/input/internalCamera/movement"]["zoomPosition"];
                }

                // Fires after all three fields are handled, even when none were present.
                TcBar.TriggerVideoInputCameraControl();
            }
            catch (System.Exception e)
            {
                CrestronConsole.PrintLine("ProcessVideoInputCameraAiKey e.message: {0}\n", e.Message);
            }
        }
    }
}
