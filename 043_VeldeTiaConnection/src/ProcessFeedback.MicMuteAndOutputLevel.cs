/*
 * Two handlers read one value each from a parsed JSON reply keyed by API path: the internal mic
 * mute flag or the speaker volume. Each copies it onto TcBar, then calls TcBar's matching trigger
 * so the new state is sent on.
 */
using System;
using Crestron.SimplSharp;

namespace VeldeTia.Connection
{
    public partial class ProcessFeedback
    {
        public void ProcessAudioInputsMicMuteKey(dynamic jObj)
        {
            if (TcBar.Debug) CrestronConsole.PrintLine("ProcessAudioInputsMicMuteKey jObj: {0}\n", jObj);
            try
            {
                if (jObj["/api/audio/inputs/internalMic/mute"]["enabled"] != null)
                {
                    _micMute = (bool) jObj["/api/audio/inputs/internalMic/mute"]["enabled"];
                    // The flag is stored both as a bool in _micMute and as an integer on TcBar,
                    // with true giving 1 and false giving 0.
                    if ((bool)jObj["/api/audio/inputs/internalMic/mute"]["enabled"])
                        TcBar.AudioInputMicMute = 1;
                    else
                        TcBar.AudioInputMicMute = 0;
                }

                // Runs even when "enabled" is null, so the last stored mute value is sent again.
                TcBar.TriggerAudioInputMicMute();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("ProcessAudioInputsMicMuteKey e.message: {0}\n", e.Message);
            }
        }
        public void ProcessAudioOutputsLevelKey(dynamic jObj)
        {
            if (TcBar.Debug) CrestronConsole.PrintLine("ProcessAudioOutputsLevelKey jObj: {0}\n", jObj);
            try
            {
                if (jObj["/api/audio/outputs/speaker"]["volume"] != null)
                {
                    // Convert.ToInt16 throws OverflowException for volumes above 32767; the catch
                    // below logs it and the trigger is skipped.
                    TcBar.SpeakerOutputLevel = Convert.ToInt16((int)jObj["/api/audio/outputs/speaker"]["volume"]);
                }

                TcBar.TriggerAudioOutputLevel();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("ProcessAudioOutputsLevelKey e.message: {0}\n", e.Message);
            }
        }
    }
}
