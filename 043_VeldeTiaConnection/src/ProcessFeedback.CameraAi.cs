/*
 * Copies the internal camera's auto framing and person tiling flags from a parsed JSON message
 * onto TcBar as 1 or 0, then fires TcBar's AI access trigger.
 */
using System;
using Crestron.SimplSharp;

namespace VeldeTia.Connection
{
	public partial class ProcessFeedback
	{

		public void ProcessVideoInputCameraAiKey(dynamic jObj)
		{
			if (TcBar.Debug)
				CrestronConsole.PrintLine("ProcessVideoInputCameraAiKey jObj: {0}\n", jObj);

			try
			{
				// An absent flag leaves the earlier TcBar value unchanged.
				if (jObj["/api/video/input/internalCamera/aiAccess"]["autoFramingEnabled"] != null)
				{
					if ((bool)jObj["/api/video/input/internalCamera/aiAccess"]["autoFramingEnabled"])
					{
						TcBar.VideoInputCameraAiAutoFraming = 1;
					}
					else
					{
						TcBar.VideoInputCameraAiAutoFraming = 0;
					}
				}

				if (jObj["/api/video/input/internalCamera/aiAccess"]["personTilingEnabled"] != null)
				{
					if ((bool)jObj["/api/video/input/internalCamera/aiAccess"]["personTilingEnabled"])
					{
						TcBar.VideoInputCameraAiPersonTiling = 1;
					}
					else
					{
						TcBar.VideoInputCameraAiPersonTiling = 0;
					}
				}

				// Fires even when neither flag was present.
				TcBar.TriggerVideoInputCameraAiAccess();
			}
			catch (Exception e)
			{
				// A failure, such as a flag that cannot be cast to bool, is only logged and skips
				// the trigger.
				CrestronConsole.PrintLine("ProcessVideoInputCameraAiKey e.message: {0}\n", e.Message);
			}
		}
	}
}
