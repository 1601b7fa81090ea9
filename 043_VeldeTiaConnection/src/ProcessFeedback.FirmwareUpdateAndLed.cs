/*
 * Handles two device feedback messages. Each method indexes the dynamic message by its API path
 * and copies the firmware version or LED ring brightness onto TcBar when that value is present. It
 * then calls the matching TcBar trigger. Any exception is written to the console, and the trigger
 * is then skipped.
 */
using System;
using Crestron.SimplSharp; // For Basic SIMPL# Classes


namespace VeldeTia.Connection
{
    public partial class ProcessFeedback
    {

        public void ProcessFirmwareUpdateStateKey(object jObj)
        {
            if (TcBar.Debug) { CrestronConsole.PrintLine("ProcessFirmwareUpdateStateKey jObj: {0}\n", (dynamic)jObj); }
            try
            {
                if (((dynamic)jObj)["/api/firmware/update/state"]["deviceVersion"] != null)
                {
                    TcBar.DeviceFirmware = (string)(((dynamic)jObj)["/api/firmware/update/state"]["deviceVersion"].ToString());
                }
                // Runs even when deviceVersion is null, so the update fires with the previously
                // stored firmware value.
                TcBar.TriggerDeviceFirmwareUpdate();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("ProcessFirmwareUpdateStateKey e.message: {0}\n", e.Message);
            }
        }

        public void ProcessDeviceLedKey(object jObj)
        {
            if (TcBar.Debug) { CrestronConsole.PrintLine("ProcessDeviceLedKey jObj: {0}\n", (dynamic)jObj); }
            try
            {
                if(((dynamic)jObj)["/api/device/leds/ring"]["brightness"] != null)
                {
                    // A brightness that cannot convert to short throws here and lands in the
                    // catch, so the LED trigger does not fire.
                    TcBar.LedBrightness = (short)(((dynamic)jObj)["/api/device/leds/ring"]["brightness"]);
                }
                TcBar.TriggerDeviceLedUpdate();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("ProcessDeviceLedKey e.message: {0}\n", e.Message);
            }
        }
    }
}
