/*
 * Holds a door station's settings and builds its RTSP video URL from the IP, optional credentials
 * and a choice between an h264 and an mjpeg stream on port 554.
 */
using System;

namespace TalraTix
{
	/// <summary>
	/// IP sip intercom
	/// https://wiki.control4.com/index.php/2n_ip_sip_intercom_director_driver
	/// </summary>
	public class Door2N_
	{
		public override string ToString()
		{
			return GetType().Name + "[" + ID + "]";
		}

		public readonly string ID;
		public string Name;
		public readonly string IP;
		public readonly string Rtsp;
		public readonly string MyURIFeedback;

		/// <summary>
		/// SIP name
		/// </summary>
		public const string SIP_VIDEO = "DOOR_STATION";
		public ulong AreasM, ZonesM;

		public Door2N_(string id, string name, string iP, string usr, string pw, bool h264)
		{
			try
			{
				ID = id;
				Name = name;
				IP = iP;
				var s = @"rtsp://";
				if (!string.IsNullOrEmpty(usr))
				{
					// '@' separates the user info from the host in the URL, so it cannot appear in
					// the user or password. A null pw with a user set also throws here; any
					// exception is only logged, and Rtsp is left null.
					if (usr.IndexOf('@') != -1 || pw.IndexOf('@') != -1)
						throw new ArgumentException("user/pw cannot contain @");
					s = s + usr + ":" + pw + "@";
				}
				//https://wiki.2n.cz/hip/ip/bk/latest/doc/chap/0-video-streams/index.html
				Rtsp = s + IP + (h264 ? ":554/h264_stream" : ":554/mjpeg_stream");
			}
			catch (Exception ex)
			{
				AM.Ex(ex, $"{this}()");
			}
		}
	}
}
