using System;

namespace Independentsoft.Exchange.Autodiscover
{
	/// <summary>
	/// Converts between the Autodiscover enums and the text of the Autodiscover replies and requests.
	/// Setting names and error codes are the members' names; protocol types are the POX short names.
	/// </summary>
	internal class EnumUtil
	{
		internal static string ParseUserSettingName(UserSettingName value)
		{
			return value.ToString();
		}

		internal static string ParseDomainSettingName(DomainSettingName value)
		{
			return value.ToString();
		}

		/// <summary>
		/// No text is NoError; text that names no code is InternalServerError, so that it is not taken for success.
		/// </summary>
		internal static ErrorCode ParseErrorCode(string value)
		{
			if (value == null || value.Length == 0)
			{
				return ErrorCode.NoError;
			}

			return Enum.IsDefined(typeof(ErrorCode), value) ? (ErrorCode)Enum.Parse(typeof(ErrorCode), value) : ErrorCode.InternalServerError;
		}

		internal static string ParseErrorCode(ErrorCode value)
		{
			return value.ToString();
		}

		internal static ProtocolType ParseProtocolType(string value)
		{
			switch (value)
			{
				case "EXPR": return ProtocolType.ExchangeProxy;
				case "WEB": return ProtocolType.Web;
				case "EXHTTP": return ProtocolType.ExchangeHttp;
				default: return ProtocolType.Exchange;
			}
		}

		internal static AuthenticationPackage ParseAuthenticationPackage(string value)
		{
			AuthenticationPackage package;

			return Enum.TryParse(value, true, out package) && Enum.IsDefined(typeof(AuthenticationPackage), package) ? package : AuthenticationPackage.None;
		}

		internal static AuthenticationMethod ParseAuthenticationMethod(string value)
		{
			AuthenticationMethod method;

			return Enum.TryParse(value, true, out method) && Enum.IsDefined(typeof(AuthenticationMethod), method) ? method : AuthenticationMethod.None;
		}
	}
}
