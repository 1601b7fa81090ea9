/*
 * Publishes the meeting and calendar property paths on top of every path the message parent lists.
 * A static constructor builds one private list, with the inherited entries first and then the
 * eight paths declared here, and the public getter hands out copies of it, which the cancellation
 * type in turn copies when it initializes.
 */
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
	public class MeetingMessagePropertyPath : MessagePropertyPath
	{
		public static readonly UnindexedPropertyPath AppointmentId             = new UnindexedPropertyPath( "meeting:AssociatedCalendarItemId" );
        public static readonly UnindexedPropertyPath IsDelegated               = new UnindexedPropertyPath( "meeting:IsDelegated" );
        public static readonly UnindexedPropertyPath IsOutOfDate               = new UnindexedPropertyPath( "meeting:IsOutOfDate" );
        public static readonly UnindexedPropertyPath HasBeenProcessed          = new UnindexedPropertyPath( "meeting:HasBeenProcessed" );
        public static readonly UnindexedPropertyPath ResponseType              = new UnindexedPropertyPath( "meeting:ResponseType" );
        public static readonly UnindexedPropertyPath Uid                       = new UnindexedPropertyPath( "calendar:UID" );
        public static readonly UnindexedPropertyPath RecurrenceId              = new UnindexedPropertyPath( "calendar:RecurrenceId" );
        public static readonly UnindexedPropertyPath DateTimeStamp             = new UnindexedPropertyPath( "calendar:DateTimeStamp" );

		private static IList<PropertyPath> propertyPathsList;

		static MeetingMessagePropertyPath()
		{
			propertyPathsList = new List<PropertyPath>();

			// Field initializers have already run, so the eight fields added below are assigned;
			// each read of the parent getter builds a fresh copy, which happens only once per type
			// initialization.
			for (int i = 0; i < MessagePropertyPath.AllPropertyPaths.Count; i++)
			{
				propertyPathsList.Add(MessagePropertyPath.AllPropertyPaths[i]);
			}

			// Appended in declaration order, after every inherited entry.
			propertyPathsList.Add(AppointmentId);
			propertyPathsList.Add(IsDelegated);
            propertyPathsList.Add(IsOutOfDate);
            propertyPathsList.Add(HasBeenProcessed);
            propertyPathsList.Add(ResponseType);
            propertyPathsList.Add(Uid);
            propertyPathsList.Add(RecurrenceId);
            propertyPathsList.Add(DateTimeStamp);
		}

		internal MeetingMessagePropertyPath()
		{
		}

		public static IList<PropertyPath> AllPropertyPaths
		{
			get
			{
				// Returns a new list on each call, so callers may change it freely without
				// touching the shared one.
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
