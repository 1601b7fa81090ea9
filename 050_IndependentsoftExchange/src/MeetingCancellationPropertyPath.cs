/*
 * Exposes the same property paths as its meeting-message parent under a separate type, adding none
 * of its own and handing out copies so the stored list stays fixed.
 */
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
	public class MeetingCancellationPropertyPath : MeetingMessagePropertyPath
	{
		private static IList<PropertyPath> propertyPathsList;

		static MeetingCancellationPropertyPath()
		{
			propertyPathsList = new List<PropertyPath>();

			for (int i = 0; i < MeetingMessagePropertyPath.AllPropertyPaths.Count; i++)
			{
				propertyPathsList.Add(MeetingMessagePropertyPath.AllPropertyPaths[i]);
			}
		}

		internal MeetingCancellationPropertyPath()
		{
		}

		public static IList<PropertyPath> AllPropertyPaths
		{
			get
			{
				// A fresh list per call, so edits by the caller never reach the stored list.
				IList<PropertyPath> result = new List<PropertyPath>();

				for (int i = 0; i < propertyPathsList.Count; i++)
				{
					result.Add(propertyPathsList[i]);
				}

				return result;
			}
		}
	}
}
