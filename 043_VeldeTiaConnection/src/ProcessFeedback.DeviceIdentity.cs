/*
 * Copies the device product name and serial number from an identity feedback message into the
 * shared TcBar values, then signals that the identity changed.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronIO;                   // For Basic SIMPL# Classes
using Crestron.SimplSharp.CrestronSockets;
using Newtonsoft.Json;
using Crestron.SimplSharpPro.DeviceSupport;
using Crestron.SimplSharp.Net.Http;
using Crestron.SimplSharp.CrestronWebSocketClient;
using VeldeTia.Objects;

namespace VeldeTia.Connection
{
    public partial class ProcessFeedback
    {


        public void ProcessDeviceIdentityKey(dynamic jObj)
        {
            if (TcBar.Debug)
            {
                CrestronConsole.PrintLine("ProcessDeviceIdentityKey jObj: {0}\n", jObj);
            }

            try
            {
                // A missing field keeps the earlier stored value; if the whole identity object is
                // absent, the lookup throws and the catch below skips the update trigger.
                if(jObj["/api/device/identity"]["product"] != null)
                {
                    TcBar.DeviceProduct = jObj["/api/device/identity"]["product"].ToString();
                }

                if (jObj["/api/device/identity"]["serial"] != null)
                {
                    TcBar.DeviceSerial = jObj["/api/device/identity"]["serial"].ToString();
                }

                // Fires even when neither field was present, so listeners may see unchanged
                // values.
                TcBar.TriggerDeviceIdentityUpdate();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("ProcessDeviceIdentityKey e.message: {0}\n", e.Message);
            }
        }
    }
}
