using System;

namespace Independentsoft.Exchange.Autodiscover
{
	/// <summary>
	/// The text helpers of the Autodiscover requests and replies: the same as the Exchange library's.
	/// </summary>
	internal class Util
	{
		internal static string EncodeEscapeCharacters(string input)
		{
			return Independentsoft.Exchange.Util.EncodeEscapeCharacters(input);
		}

		internal static DateTime ParseDateTime(string dateTimeString)
		{
			return Independentsoft.Exchange.Util.ParseDateTime(dateTimeString);
		}
	}
}
