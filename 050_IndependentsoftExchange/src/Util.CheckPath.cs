using System;

namespace Independentsoft.Exchange
{
	internal partial class Util
	{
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
