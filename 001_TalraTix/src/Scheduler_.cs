using System;
using System.Collections.Generic;

namespace TalraTix
{
	public class Scheduler_
	{
		/// <summary>
		/// One list per hour of the day, indexed 0..23; an event appears in each hour it overlaps.
		/// </summary>
		public readonly List<TimedEvent>[] Events = AM.ArrayOf(() => new List<TimedEvent>(), 24);
		public DateTime NextCheck = NextCheck0;
		private static readonly DateTime NextCheck0 = new DateTime(2024, 1, 1, 0, 0, 0);

		public TimedEvent Add(int from, int to, object userObject = null)
		{
			if (!IsValidHHMMSS(from) || !IsValidHHMMSS(to))
				return null;

			TimedEvent item = new TimedEvent(from, to, userObject);

			int fromHour = from / 10000;
			int toHour = to / 10000;

			if (from <= to) // regular daily event like 6:00AM to 8AM
			{
				// E.g. 061500 to 080000 is put in hours 6, 7 and 8.
				for (int n = fromHour; n <= toHour; ++n)
					Events[n].Add(item);
			}
			else // overnight events like 11pm-1am, added to the hours up to midnight and after it
			{
				// E.g. 230000 to 010000 is put in hours 23, 0 and 1.
				for (int n = fromHour; n <= 23; ++n)
					Events[n].Add(item);

				for (int n = 0; n <= toHour; ++n)
					Events[n].Add(item);
			}
			// Forces a recheck at the next scheduler pass.
			NextCheck = NextCheck0;
			return item;
		}

		public static bool IsValidHHMMSS(int hhmmss) // eg   131103 is 13:11:03
			=> hhmmss.Between(0, 235959) & (hhmmss % 100).Between(0, 59) && (hhmmss / 100 % 100).Between(0, 59);

		public class TimedEvent : IComparable<TimedEvent>
		{
			public readonly int From;
			public readonly int To;
			public object UserObject;
			private const int day24 = 24_00_00;

			public event EventHandler<bool> Alarm;
			public void OnAlarm(bool raiseOn) { Raised = raiseOn; if (Alarm != null) Alarm(this, raiseOn); }

			public bool Raised { get; private set; }

			public TimedEvent(int from, int to, object userObject = null)
			{
				From = from;
				To = to;
				UserObject = userObject;
			}

			/// <summary>
			/// Calls OnAlarm if status changed.
			/// </summary>
			/// <param name="hhmmss">24:00 on is midnight</param>
			/// <param name="next">Next time that an Event should be checked</param>
			public bool CheckEvent(int hhmmss, out int next)
			{
				bool raiseOn = false;

				if (From <= To)    // normal alarmSet  2PM - 3PM
				{
					// Inside the window the next check is To; before it From; after it From
					// tomorrow, e.g. From 140000 gives 380000.
					next = (raiseOn = (hhmmss >= From) & (hhmmss <= To)) ? To : 	// raise alarm on
							(hhmmss < From ? From : From + day24);					// what is next from, else next from tomorrow
				}
				else  // over night so alarms are overnight from 11:30 PM - 12:45 AM
				{
					// Overnight windows are active when after From or before To.
					next = (raiseOn = (hhmmss >= From) | (hhmmss <= To)) ? To : 
							(hhmmss < From ? From : From + day24);
				}

				// Alarm fires only on a state change, not on every check.
				if (raiseOn != Raised)
					OnAlarm(raiseOn);

				return (raiseOn);
			}

			/// <summary>
			/// Overnight ends are shifted a day so events sort by real end time.
			/// </summary>
			private int compTo => From > To ? To + day24 : To;

			public int CompareTo(TimedEvent o)
			{
				if (From != o.From)
					return From.CompareTo(o.From);
				return compTo.CompareTo(o.compTo);
			}
		}
	}
}
