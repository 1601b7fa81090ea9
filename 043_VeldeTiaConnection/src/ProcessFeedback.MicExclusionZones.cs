/*
 * Copies the enabled flags of three internal-mic exclusion zones from a parsed websocket message
 * into TcBar.AudioInputMicExclusionZone as 1 or 0, then calls TcBar's trigger so the new values
 * are passed on.
 */
using System;
using Crestron.SimplSharp;

namespace VeldeTia.Connection
{
    public partial class ProcessFeedback
    {

        #region Websocket JSON Parsing
        /// <summary>
        /// Expects the exclusion-zones key to hold at least three entries, each with a boolean
        /// "enabled"; a missing key or entry throws and is caught below.
        /// </summary>
        public void ProcessAudioInputMicExclusionZonesKey(dynamic jObj)
        {
            if (TcBar.Debug) CrestronConsole.PrintLine("ProcessAudioInputMicExclusionZonesKey jObj: {0}\n", jObj);
            try
            {
                if ((bool)jObj["/api/audio/inputs/internalMic/exclusionZones"][0]["enabled"])
                {
                    TcBar.AudioInputMicExclusionZone[0] = 1;
                }
                else
                {
                    TcBar.AudioInputMicExclusionZone[0] = 0;
                }
                if((bool)jObj["/api/audio/inputs/internalMic/exclusionZones"][1]["enabled"])
                {
                    TcBar.AudioInputMicExclusionZone[1] = 1;
                }
                else
                {
                    TcBar.AudioInputMicExclusionZone[1] = 0;
                }
                if ((bool)jObj["/api/audio/inputs/internalMic/exclusionZones"][2]["enabled"])
                {
                    TcBar.AudioInputMicExclusionZone[2] = 1;
                }
                else
                {
                    TcBar.AudioInputMicExclusionZone[2] = 0;
                }
                // Runs only if all three slots were written; a failure partway skips it but keeps
                // the slots already set.
                TcBar.TriggerAudioInputMicExclusionZones();
            }
            catch (Exception e)
            {
                // Printed whatever the Debug setting.
                CrestronConsole.PrintLine("ProcessAudioInputMicExclusionZonesKey e.message: {0}\n", e.Message);
            }
        }
        #endregion
    }
}
