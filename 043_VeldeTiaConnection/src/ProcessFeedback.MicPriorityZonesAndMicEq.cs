/*
 * Copies the internal microphone's priority-zone flag and custom EQ values from parsed JSON
 * feedback into TcBar state, then fires the matching TcBar trigger. Each handler logs the raw
 * message in debug mode and prints any exception's message instead of rethrowing it.
 */
using Crestron.SimplSharp;
using System;

namespace VeldeTia.Connection
{
    public partial class ProcessFeedback
    {


        public void ProcessAudioInputMicPriorityZonesKey(dynamic jObj)
        {
            if (TcBar.Debug)
                CrestronConsole.PrintLine("ProcessAudioInputMicPriorityZonesKey jObj: {0}\n", jObj);

            try
            {
                // Only the first priorityZones entry is read. If its enabled field is absent, the
                // stored value stays unchanged but the trigger below still fires.
                if (jObj["/api/audio/inputs/internalMic/priorityZones"][0]["enabled"] != null)
                {
                    // Maps enabled true to 1 and false to 0.
                    if ((bool)jObj["/api/audio/inputs/internalMic/priorityZones"][0]["enabled"])
                        TcBar.AudioInputMicPriorityZone = 1;
                    else
                        TcBar.AudioInputMicPriorityZone = 0;
                }

                TcBar.TriggerAudioInputMicPriorityZones();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("ProcessAudioInputMicPriorityZonesKey e.message: {0}\n", e.Message);
            }
        }

        public void ProcessAudioInputMicEqKey(dynamic jObj)
        {
            if (TcBar.Debug)
                CrestronConsole.PrintLine("ProcessAudioInputMicEqKey jObj: {0}\n", jObj);

            try
            {
                if (jObj["/api/audio/inputs/internalMic/customEq"] != null)
                {
                    var count = 0;
                    // Values fill AudioInputEqLevels in order from index 0. For example, three
                    // values write slots 0, 1 and 2, and any later slots keep their old values.
                    foreach (var value in jObj["/api/audio/inputs/internalMic/customEq"])
                    {
                        TcBar.AudioInputEqLevels[count] = value;
                        count += 1;
                    }
                }

                // Fires even when customEq was absent and nothing changed.
                TcBar.TriggerAudioInputMicEqLevels();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("ProcessAudioInputMicEqKey e.message: {0}\n", e.Message);
            }
        }
    }
}
