/*
 * Turns JSON feedback for the internal mic noise gate and the USB input level into values on
 * TcBar, then calls the matching TcBar trigger method. Each handler prints its input when
 * TcBar.Debug is set. Any exception is printed to the console and not rethrown, so that message is
 * dropped.
 */
using System;
using System.Diagnostics;
using Crestron.SimplSharp;

namespace VeldeTia.Connection
{
    public partial class ProcessFeedback
    {

        public void ProcessAudioInputMicNoiseGateKey(dynamic jObj)
        {
            if (TcBar.Debug)
            {
                CrestronConsole.PrintLine("ProcessAudioInputMicNoiseGateKey jObj: {0}\n", jObj);
            }

            try
            {
                //For key /api/audio/inputs/internalMic/noiseGate
                if (jObj["/api/audio/inputs/internalMic/noiseGate"]["enabled"] != null)
                {
                    // A true flag stores 1 and false stores 0, giving an integer on/off state.
                    if ((bool)jObj["/api/audio/inputs/internalMic/noiseGate"]["enabled"])
                    {
                        TcBar.AudioInputMicNoiseGate = 1;
                    }
                    else
                    {
                        TcBar.AudioInputMicNoiseGate = 0;
                    }

                }

                // This runs even when "enabled" is absent, so the trigger sees the value already
                // stored.
                TcBar.TriggerAudioInputMicNoiseGate();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("ProcessAudioInputMicNoiseGateKey e.message: {0}\n", e.Message);
            }
        }

        public void ProcessAudioInputUsbKey(dynamic jObj)
        {
            if (TcBar.Debug)
            {
                CrestronConsole.PrintLine("ProcessAudioInputUsbKey jObj: {0}\n", jObj);
            }

            try
            {
                //For key /api/audio/inputs/usb
                if (jObj["/api/audio/inputs/usb"]["level"] != null)
                {
                    // The level is cast to int, then narrowed to Int16; a level outside
                    // -32768..32767 throws OverflowException, which the catch below prints.
                    TcBar.AudioInputUsbLeveldB = System.Convert.ToInt16((int)jObj["/api/audio/inputs/usb"]["level"]);

                }
                // This runs even without a level, so the previous dB value is kept.
                TcBar.TriggerAudioInputUsbLevel();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("ProcessAudioInputUsbKey e.message: {0}\n", e.Message);
            }

        }
    }
}
