/*
 * Turns two kinds of device feedback JSON into TcBar state and fires the matching update trigger.
 * Each handler reads one key path from a dynamic object and stores a value only when the key is
 * present. It then calls its trigger even if nothing changed, so listeners get the current value
 * again. Exceptions, such as a missing outer key, are caught and printed to the console.
 */
using System;
using Crestron.SimplSharp;
using Crestron.SimplSharp.Net.Http;
using Crestron.SimplSharp.Net.Https;
using Crestron.SimplSharp.CrestronIO;
using Crestron.SimplSharp.Ssh;
using Crestron.SimplSharp.Ssh.Common;
using Crestron.SimplSharp.CrestronSockets;
using Crestron.SimplSharp.Cryptography.X509Certificates;
using Crestron.SimplSharp.CrestronWebSocketClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;

namespace VeldeTia.Connection
{
    public partial class ProcessFeedback
    {
        public void ProcessDeviceSoundPromptsKey(dynamic jObj)
        {

            if (TcBar.Debug)
                CrestronConsole.PrintLine("ProcessDeviceSoundPromptsKey jObj: {0}\n", jObj);

            try
            {
                // A missing soundPrompts key leaves DeviceSoundPrompts unchanged; a present one
                // maps true to 1 and false to 0.
                if ((bool)(jObj["/api/device/feedback"]["soundPrompts"] != null))
                {
                    if ((bool)jObj["/api/device/feedback"]["soundPrompts"])
                        TcBar.DeviceSoundPrompts = 1;
                    else
                        TcBar.DeviceSoundPrompts = 0;
                }

                TcBar.TriggerDeviceSoundPromptUpdate();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("ProcessDeviceSoundPromptsKey e.message: {0}\n", e.Message);
            }
        }

        public void ProcessAudioSoundProfileKey(dynamic jObj)
        {

            if (TcBar.Debug)
                CrestronConsole.PrintLine("ProcessAudioSoundProfileKey jObj: {0}\n", jObj);

            try
            {
                if (jObj["/api/audio/soundProfile"]["preset"] != null)
                {
                    TcBar.AudioSoundProfile = jObj["/api/audio/soundProfile"]["preset"].ToString();
                }

                // This uses the stored profile, so it is recomputed even without a new preset. The
                // match is case-sensitive: "Custom" gives 1, and "custom" or "Music" gives 0.
                if (TcBar.AudioSoundProfile == "Custom")
                    TcBar.AudioInputEqCustom = 1;
                else
                    TcBar.AudioInputEqCustom = 0;

                TcBar.TriggerAudioSoundProfile();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("ProcessAudioSoundProfileKey e.message: {0}\n", e.Message);
            }
        }
    }
}
