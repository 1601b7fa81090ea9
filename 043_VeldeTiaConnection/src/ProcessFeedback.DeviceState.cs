/*
 * Turns a device-state JSON message into timestamped state and warning strings on TcBar, then
 * signals an update; any error is logged and swallowed.
 */
using System;
using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronSockets;
using SennheiserSse;
using SennheiserSse.classes;

namespace VeldeTia.Connection
{
    public partial class ProcessFeedback
    {

		public void ProcessDeviceStateKey(dynamic jObj)
		{
			if (TcBar.Debug)
				CrestronConsole.PrintLine("ProcessDeviceStateKey jObj: {0}\n", jObj);

			try {
				// Hour and minute are not zero-padded, so 9:05 gives "9:5".
				var timenow = string.Format("{0}:{1}", System.DateTime.Now.Hour, System.DateTime.Now.Minute);
				if (jObj["/api/device/state"]["state"] != null)
				{
					TcBar.DeviceState = string.Format("{0} {1}", timenow, (jObj["/api/device/state"]["state"]));
				}

				// Warnings are cleared each time, while an absent state keeps the previous value.
				TcBar.DeviceWarning = "";
				if (jObj["/api/device/state"]["warnings"] != null)
				{
					TcBar.DeviceWarning = timenow;
					foreach (var warning in jObj["/api/device/state"]["warnings"])
					{
						TcBar.DeviceWarning += string.Format(" : {0} ", warning.ToString());
					}
				}

				// Fires even when neither field was present.
				TcBar.TriggerDeviceStateUpdate();

			} catch (Exception e) {
				CrestronConsole.PrintLine("ProcessDeviceStateKey e.message: {0}\n", e.Message);
			}
		}
    }
}
