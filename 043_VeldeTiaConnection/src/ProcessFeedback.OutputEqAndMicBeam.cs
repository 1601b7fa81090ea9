/*
 * Copies values from parsed device feedback JSON into shared TcBar state, then calls TcBar's
 * matching trigger; each handler logs and swallows any exception, which skips that trigger call.
 */
using Crestron.SimplSharp;
using SennheiserSse;
using System;
using System.Runtime.CompilerServices;

namespace VeldeTia.Connection
{
    public partial class ProcessFeedback
    {

        public void ProcessAudioOutputEqKey(dynamic jObj)
        {
            if (TcBar.Debug) CrestronConsole.PrintLine("ProcessAudioOutputEqKey jObj: {0}\n", jObj);

            try
            {
                if (jObj["/api/audio/outputs/speaker/customEq"] != null)
                {
                    // Items are stored in arrival order from index 0; more items than
                    // AudioOutputEqLevels holds throws partway, leaving earlier slots updated.
                    int iCnt = 0;
                    foreach (var item in jObj["/api/audio/outputs/speaker/customEq"])
                    {
                        TcBar.AudioOutputEqLevels[iCnt] = item;
                        iCnt++;
                    }
                }

                // Runs even without the customEq key, re-announcing the stored levels.
                TcBar.TriggerAudioOutputEqLevels();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("ProcessAudioOutputEqKey e.message: {0}\n", e.Message);
            }
        }
        public void ProcessAudioInputMicBeamKey(dynamic jObj)
        {
            if (TcBar.Debug) CrestronConsole.PrintLine("ProcessAudioInputMicBeamKey jObj: {0}\n", jObj);

            try
            {
                if (jObj["/api/audio/inputs/internalMic/beam"]["position"] != null)
                {
                    // A position outside the Int16 range throws OverflowException, so nothing is
                    // stored or triggered.
                    TcBar.AudioInputMicBeamPosition = Convert.ToInt16((int)jObj["/api/audio/inputs/internalMic/beam"]["position"]);
                }

                TcBar.TriggerAudioInputMicBeamPosition();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("ProcessAudioInputMicBeamKey e.message: {0}\n", e.Message);
            }        
        }
    }
}
