/*
 * Handles two JSON feedback messages. Each method reads one field from a dynamic object keyed by
 * an API path and stores it on TcBar. It then fires the matching TcBar trigger. Exceptions from
 * lookups or casts are caught and printed to the console, and the trigger is skipped.
 */
using System;
using Crestron.SimplSharp;

namespace VeldeTia.Connection
{
    public partial class ProcessFeedback
    {

        public void ProcessAudioInputBluetoothKey(dynamic jObj)
        {
            if (TcBar.Debug)
                CrestronConsole.PrintLine("ProcessAudioInputBluetoothKey jObj: {0}\n", jObj);
            try
            {
                if (jObj[@"/api/audio/inputs/bluetooth"]["level"] != null)
                {
                    // Convert.ToInt16 throws for levels outside -32768..32767 (e.g. 40000), so the
                    // catch runs and no trigger fires.
                    TcBar.AudioInputBluetoothLeveldB = Convert.ToInt16((int)jObj[@"/api/audio/inputs/bluetooth"]["level"]);
                }
                // Fires even when "level" was null, so listeners see the previously stored value.
                TcBar.TriggerAudioInputBluetoothLevel();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("ProcessAudioInputBluetoothKey e.message: {0}\n", e.Message);
            }
        }

        public void ProcessVideoInputCameraStatusKey(dynamic jObj)
        {
            if (TcBar.Debug)
                CrestronConsole.PrintLine("ProcessVideoInputCameraStatusKey jObj: {0}\n", jObj);
            try
            {
                if (jObj[@"/api/video/input/internalCamera"]["enabled"] != null)
                {
                    // Maps the boolean to a numeric status: true gives 1, false gives 0.
                    if ((bool)jObj[@"/api/video/input/internalCamera"]["enabled"])
                        TcBar.VideoInputCameraStatus = 1;
                    else
                        TcBar.VideoInputCameraStatus = 0;
                }
                TcBar.TriggerVideoInputCameraStatus();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("ProcessVideoInputCameraStatusKey e.message: {0}\n", e.Message);
            }
        }
    }
}
