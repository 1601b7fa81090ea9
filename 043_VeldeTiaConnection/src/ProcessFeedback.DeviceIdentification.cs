/*
 * Reads the visual identification flag from a device identification message, stores it on TcBar as
 * 1 or 0, and raises TcBar's identification update.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using SennheiserSse.Events;

namespace VeldeTia.Connection
{
    public partial class ProcessFeedback
    {

        public void ProcessDeviceIdentificationKey(dynamic jObj)
        {
            if (TcBar.Debug)
                Crestron.SimplSharp.CrestronConsole.PrintLine("ProcessDeviceIdentificationKey jObj: {0}\n", jObj);

            try
            {
                if (jObj["/api/device/identification"]["visual"] != null)
                {
                    // True becomes 1 and false becomes 0; a value that cannot be cast to bool
                    // throws, so the catch logs it and no update is raised.
                    if ((bool)(jObj["/api/device/identification"]["visual"]))
                        TcBar.DeviceVisual = 1;                    
                    else
                        TcBar.DeviceVisual = 0;

                    TcBar.TriggerDeviceIdentificationUpdate();
                }
            }
            catch (Exception e)
            {
                Crestron.SimplSharp.CrestronConsole.PrintLine("ProcessDeviceIdentificationKey e.message: {0}\n", e.Message);
            }
        }
    }
}
