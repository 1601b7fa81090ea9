/*
 * Holds the property paths for meeting responses, which are the same set as for meeting messages.
 * The static constructor fills a private list once from the base class's paths, and
 * AllPropertyPaths returns a new list built from it on each call.
 */
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
	public class MeetingResponsePropertyPath : MeetingMessagePropertyPath
	{
        private static IList<PropertyPath> propertyPathsList;

		static MeetingResponsePropertyPath()
		{
            propertyPathsList = new List<PropertyPath>();
            
            for (int i = 0; i < MeetingMessagePropertyPath.AllPropertyPaths.Count; i++)
            {
                propertyPathsList.Add(MeetingMessagePropertyPath.AllPropertyPaths[i]);
            }
		}

		internal MeetingResponsePropertyPath()
		{
		}

		public static IList<PropertyPath> AllPropertyPaths
		{
			get
			{                
                // Each call gets a new list, so a caller's Add or Remove cannot change the shared
                // static list.
                IList<PropertyPath> propertiesCopy = new List<PropertyPath>();

                for (int i = 0; i < propertyPathsList.Count; i++)
                {
                    propertiesCopy.Add(propertyPathsList[i]);
                }

                return propertiesCopy;
			}		
		}
	}
}
