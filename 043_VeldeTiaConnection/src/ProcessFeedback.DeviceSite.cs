/*
 * Copies the deviceName, location and position fields of a '/api/device/site' reply onto TcBar,
 * then tells TcBar that the site data has changed.
 */
using Crestron.SimplSharp;
using System;

namespace VeldeTia.Connection
{
	public partial class ProcessFeedback
	{

		/// <summary>
		/// Receive and Process the '/api/device/site' feedack for the device.
		/// </summary>
		/// <param name="jObj">JObject result</param>
		public void ProcessDeviceSiteKey(dynamic jObj)
		{			
			if (TcBar.Debug == true) CrestronConsole.PrintLine("ProcessDeviceSiteKey jObj: {0}\n", jObj);
			try
			{								
				// Each field is copied only when present, so a reply that lacks one leaves the
				// earlier value in place.
				if (jObj["/api/device/site"]["deviceName"] != null)
				{
					TcBar.DeviceName = jObj["/api/device/site"]["deviceName"].ToString();
				}
				
				if (jObj["/api/device/site"]["location"] != null)
				{
					TcBar.DeviceLocation = jObj["/api/device/site"]["location"].ToString();
				}
				
				if (jObj["/api/device/site"]["position"] != null)
				{
					TcBar.DevicePosition = jObj["/api/device/site"]["position"].ToString();
				}
				
				// Runs even when no field was present.
				TcBar.TriggerDeviceSiteUpdate();
			}
			catch (Exception e)
			{
				// An error is only logged, so the site update trigger is skipped and the caller
				// sees no exception.
				CrestronConsole.PrintLine("ProcessDeviceSiteKey e.message: {0}\n", e.Message);
			}
		}
	}
}
