/*
 * Resolves a host name through DNS to its first address as text, returning an empty string when
 * the lookup throws or finds no address.
 */
using Crestron.SimplSharp;

namespace ZENLETIX.SimplSharp.Library.Web.Utilities
{
	/// <summary>
	/// IPHelper
	/// </summary>
	public class IPHelper
	{
		/// <summary>
		/// ResolveHostName
		/// </summary>
		public static string ResolveHostName(string HostName)
		{
			try
			{
				IPHostEntry host = Dns.GetHostEntry(HostName);
				if (host != null && host.AddressList.Length > 0)
					return host.AddressList[0].ToString();
			}
			catch { }
			return string.Empty;
		}
	}
}
