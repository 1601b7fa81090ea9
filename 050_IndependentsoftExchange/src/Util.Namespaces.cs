using System;

namespace Independentsoft.Exchange
{
	internal partial class Util
	{
		internal const string TYPE_NAMESPACE = "http://schemas.microsoft.com/exchange/services/2006/types";
		internal const string TNamespace = TYPE_NAMESPACE;
		internal const string MESSAGE_NAMESPACE = "http://schemas.microsoft.com/exchange/services/2006/messages";
		internal const string MNamespace = MESSAGE_NAMESPACE;

		/// <summary>
		/// A path to read from must be given; it is returned as it is.
		/// </summary>
		internal static string CheckPath(string filePath)
		{
			if (filePath == null || filePath.Length == 0)
			{
				throw new ArgumentNullException("filePath");
			}

			return filePath;
		}
	}
}
