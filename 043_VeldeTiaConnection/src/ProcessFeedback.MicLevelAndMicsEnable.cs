/*
 * Two handlers read internal microphone fields from a parsed JSON object through dynamic indexing,
 * copy them into TcBar properties and raise the matching TcBar triggers. Any exception is printed
 * to the console and not rethrown.
 */
using Crestron.SimplSharp;
using Sennheiser.Communication;
using System;

namespace VeldeTia.Connection
{
    public partial class ProcessFeedback
    {


        public void ProcessAudioInputsMicLevelKey(object jObj)
        {
            if (TcBar.Debug)
                CrestronConsole.PrintLine("ProcessAudioInputsMicLevelKey jObj: {0}\n", jObj);
            try
            {
                dynamic json = jObj;
                // Without a peak value the previous level stays, and the trigger below can still
                // fire. A peak outside the Int16 range makes Convert.ToInt16 throw, which the
                // catch logs.
                if (json[@"/api/audio/inputs/internalMic/level"]["peak"] != null)
                    TcBar.AudioInputMicLeveldB = Convert.ToInt16((int)json[@"/api/audio/inputs/internalMic/level"][@"peak"]);

                // While _micMute is true the level is still stored, but no level trigger is
                // raised.
                if (!_micMute)
                {
                    TcBar.TriggerAudioInputsMicLevel();
                }
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("ProcessAudioInputsMicLevelKey e.message: {0}\n", e.Message);
            }
        }

        public void ProcessAudioInputMicsEnableKey(object jObj)
        {
            if (TcBar.Debug)
                CrestronConsole.PrintLine("ProcessAudioInputsMicEnableKey jObj: {0}\n", jObj);
            try
            {
                dynamic json = jObj;


                if (json[@"/api/audio/inputs/internalMic"]["enabled"] != null)
                    _micEnabled = (bool)json[@"/api/audio/inputs/internalMic"]["enabled"];
                // The same field sets both values: true gives 1 and false gives 0.
                if (json[@"/api/audio/inputs/internalMic"]["enabled"] != null)
                    TcBar.AudioInputMicEnable = (short)(((bool)json[@"/api/audio/inputs/internalMic"]["enabled"])?1:0);
                
                // This trigger is raised even when the enabled field is absent, carrying the
                // previous value.
                TcBar.TriggerAudioInputMicEnable();

            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("ProcessAudioInputsMicEnableKey e.message: {0}\n", e.Message);
            }
        }
    }
}
