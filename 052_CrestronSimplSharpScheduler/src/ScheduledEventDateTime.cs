using System;

namespace Crestron.SimplSharp.Scheduler
{
	/// <summary>
	/// Stores the run time for the event object. The run time can be set as Absolute , Relative or Astronomical.
	/// </summary>
	public class ScheduledEventDateTime
	{
		#region Properties


        /// <summary>
        /// Gets the year the event will occur in. A year is not defined in the relative event or recurring event.
        /// </summary>
        public ushort Year { get; internal set; }

        /// <summary>
        /// Gets the month the event will occur on. A month is not defined in the relative event or recurring events.
        /// The month is valid when the event is defined as an astronomical event.
        /// </summary>
        public ushort Month { get; internal set; }

        /// <summary>
        /// Gets the day in the month of the event. A day is not defined in the relative event or recurring events.
        /// The day is valid when the event is defined as an astronomical event.
        /// </summary>
        public ushort Day { get; internal set; }

        /// <summary>
        /// Gets the hour of the day for the event. An hour is not defined in recurring events.
        /// The hour is valid when the event is defined as relative or absolute event.
        /// </summary>
        public ushort Hour { get; internal set; }

        /// <summary>
        /// Gets the minute of the hour for the event. A minute is not defined in recurring events.
        /// The minute is valid when the event is defined as relative or absolute event.
        /// </summary>
        public ushort Minute { get; internal set; }

        /// <summary>
        /// Gets the type of the event. An event can be recurring, relative, absolute or astronomical.
        /// </summary>
        public ScheduledEventCommon.eEventType EventType { get; internal set; }

        /// <summary>
        /// Gets the type of the astronomical event. This is valid when the event is defined as an astronomical event.
        /// </summary>
        public ScheduledEventCommon.eAstronomicalEvent AstronomicalEvent { get; internal set; }

        /// <summary>
        /// Gets the hour offset for the astronomical event. This is valid when the event is defined as an astronomical event.
        /// </summary>
        public short HourOffset { get; internal set; }

        /// <summary>
        /// Gets the minute offset for the astronomical event. This is valid when the event is defined as an astronomical event.
        /// </summary>
        public short MinuteOffset { get; internal set; }

        /// <summary>
        /// Gets the first day of the week for the controller.
        /// </summary>
        public ScheduledEventCommon.eFirstDayOfWeek FirstDayOfWeek { get; internal set; }

        /// <summary>
        /// Gets or sets the value reserved for future enhancements
        /// </summary>
        private ushort Reserved1 { get; set; }

        /// <summary>
        /// Gets or sets the value reserved for future enhancements
        /// </summary>
        private ushort Reserved2 { get; set; }

        /// <summary>
        /// Gets or sets the value reserved for future enhancements
        /// </summary>
        private ushort Reserved3 { get; set; }

        /// <summary>
        /// Gets or sets the value reserved for future enhancements
        /// </summary>
        private ushort Reserved4 { get; set; }

        private ScheduledEvent Event = null;

		#endregion

		#region Constructor

        /// <summary>
        /// Every field starts zeroed with EventEventType EventNotSet and Sunday as first day of
        /// week, so an unset time prints as "0/0/0 0:00".
        /// </summary>
        internal ScheduledEventDateTime(ScheduledEvent ParentEvent)
        {
            this.Year = 0;
            this.Month = 0;
            this.Day = 0;
            this.Hour = 0;
            this.Minute = 0;
            this.EventType = ScheduledEventCommon.eEventType.EventNotSet;
            this.AstronomicalEvent = ScheduledEventCommon.eAstronomicalEvent.NotSet;
            this.HourOffset = 0;
            this.MinuteOffset = 0;
            this.FirstDayOfWeek = ScheduledEventCommon.eFirstDayOfWeek.Sunday;
            if (ParentEvent == null)
            {
                throw new ArgumentNullException("ParentEvent", "Null Scheduled Event object is passed.");
            }
            this.Event = ParentEvent;
        }

		#endregion

        #region Methods

        /// <summary>
        /// Overrides the ToString method.Returns the dynamically created string with month, day, year, hour and minute.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Month/day/year order with a two-digit minute, e.g. 3/7/2024 9:05.
            return string.Format("{0}/{1}/{2} {3}:{4:d2}", this.Month, this.Day, this.Year, this.Hour, this.Minute);
        }

        /// <summary>
        /// Sets the first day of the week.
        /// </summary>
        /// <param name="FirstDayOfTheWeek">
        /// FirstDayOfTheWeek is ScheduledEventCommon.eFirstDayOfWeek type and it represents the days <Sunday or Monday>.
        /// </param>
        /// <returns>
        /// CresSchedEvtError is ScheduledEventCommon.eResultCodes type and it can return <Success or GeneralError>.
        /// </returns>
        public ScheduledEventCommon.eResultCodes SetFirstDayOfWeek(ScheduledEventCommon.eFirstDayOfWeek FirstDayOfTheWeek)
        {
            // Once locked this throws rather than returning AlreadyDefined; the assignment before
            // the throw is never seen by a caller.
            var CresSchedEvtError = ScheduledEventCommon.eResultCodes.GeneralError;
            if (this.Event.WriteLocked)
            {
                CresSchedEvtError = ScheduledEventCommon.eResultCodes.AlreadyDefined;
                throw new InvalidOperationException("First day of the week parameter can only be set prior to event creation.");
            }
            // Only Sunday and Monday are accepted; any other value throws instead of returning
            // NotSupported.
            switch (FirstDayOfTheWeek)
            {
                case ScheduledEventCommon.eFirstDayOfWeek.Sunday:
                case ScheduledEventCommon.eFirstDayOfWeek.Monday:
                    this.FirstDayOfWeek = (ScheduledEventCommon.eFirstDayOfWeek)(ushort)FirstDayOfTheWeek;
                    CresSchedEvtError = ScheduledEventCommon.eResultCodes.Success;
                    break;
                default:
                    CresSchedEvtError = ScheduledEventCommon.eResultCodes.NotSupported;
                    throw new ArgumentOutOfRangeException("First day of the week is invalid, valid days are <MONDAY and SUNDAY>.");
            }
            return CresSchedEvtError;
        }

        /// <summary>
        /// Sets the relative date and time for the event.
        /// </summary>
        /// <param name="RelativeHour">
        /// RelativeHour is ushort value that represents hour value for which the event will occur later from the current time.
        /// </param>
        /// <param name="RelativeMinutes">
        /// RelativeMinutes is ushort value that represents minute value for which the event will occur later from the current time.
        /// </param>
        /// <returns>
        /// CresSchedEvtError is ScheduledEventCommon.eResultCodes type and it can return <Success , GeneralError , InvalidDateTimeSettings or AlreadyDefined>.
        /// </returns>
        public ScheduledEventCommon.eResultCodes SetRelativeEventTime(ushort RelativeHour, ushort RelativeMinutes)
        {
            var CresSchedEvtError = ScheduledEventCommon.eResultCodes.GeneralError;
            try
            {
                if (this.Event.WriteLocked)
                {
                    CresSchedEvtError = ScheduledEventCommon.eResultCodes.AlreadyDefined;
                    throw new InvalidOperationException("Relative event parameters can only be set prior to event creation.");
                }
                // The offset must be at least one minute and under a day; e.g. 23h59m gives 1439
                // and is accepted, 24h0m gives 1440 and is rejected, as is 0h0m.
                if ((RelativeHour * 60 + RelativeMinutes) >= 1440 || (RelativeHour == 0 && RelativeMinutes == 0))
                {
                    CresSchedEvtError = ScheduledEventCommon.eResultCodes.InvalidDateTimeSettings;
                    throw new ArgumentOutOfRangeException("Relative hour or minute settings are invalid, valid hour and minute range is 24. ");
                }
                // The date and time stored are now plus the offset, so the date can roll into the
                // next day, month or year; e.g. 22:30 plus 2h15m gives 00:45 tomorrow.
                var currtime = CrestronEnvironment.GetLocalTime();

                // add hours

                var hours = currtime.AddHours(RelativeHour);

                // add minutes

                var minutes = hours.AddMinutes(RelativeMinutes);
                this.Year = (ushort)minutes.Year;
                this.Month = (ushort)minutes.Month;
                this.Day = (ushort)minutes.Day;
                this.Hour = (ushort)minutes.Hour;
                this.Minute = (ushort)minutes.Minute;
                this.EventType = ScheduledEventCommon.eEventType.RelativeEvent;
                // The requested offset itself is kept in HourOffset and MinuteOffset alongside the
                // computed run time.
                this.HourOffset = (short)RelativeHour;
                this.MinuteOffset = (short)RelativeMinutes;
                CresSchedEvtError = ScheduledEventCommon.eResultCodes.Success;
            }
            catch (Exception e)
            {
                // Rethrowing with "throw e" resets the stack trace to this method.
                throw e;
            }
            return CresSchedEvtError;
        }
        
        /// <summary>
        /// Rolls the date forward month by month until the day fits, wrapping December to January
        /// of the next year.
        /// </summary>
        private void AddDay(ref ushort year, ref ushort month, ref ushort day, ushort add_days)
        {
            int _day = day + add_days;
            while (DateTime.DaysInMonth(year, month) < _day)
            {
                _day -= DateTime.DaysInMonth(year, month);
                if ((month += 1) > 12)
                {
                    month = 1;
                    year++;
                }
            }
        }

        /// <summary>
        /// Sets the absolute time of the event and represents upcoming days like tomorrow and upcoming week days.
        /// </summary>
        /// <param name="eRelativeType">
        /// eRelativeType is ScheduledEventCommon.eRelativeDay type that represents relative events like tomorrow and upcoming week days.
        /// </param>
        /// <param name="hours">
        /// hours is int value that represents hours value in 24 hour format.
        /// </param>
        /// <param name="minutes">
        /// minutes is int value that represents minutes value.
        /// </param>
        /// <returns>
        /// CresSchedEvtError is ScheduledEventCommon.eResultCodes type and it can return <Success , GeneralError , InvalidDateTimeSettings or AlreadyDefined>.
        /// </returns>
        public ScheduledEventCommon.eResultCodes SetAbsoluteEventTime(ScheduledEventCommon.eRelativeDay eRelativeType, int hours, int minutes)
        {
            var CresSchedEvtError = ScheduledEventCommon.eResultCodes.GeneralError;
            int add_days = 0;
            try
            {
                if (this.Event.WriteLocked)
                {
                    CresSchedEvtError = ScheduledEventCommon.eResultCodes.AlreadyDefined;
                    throw new InvalidOperationException("Absolute event parameters can only be set prior to event creation.");
                }
                // Hours and minutes are checked here, before the day is worked out, so a bad time
                // never changes the stored date.
                if (hours > 23 || hours < 0 || minutes > 59 || minutes < 0)
                {
                    CresSchedEvtError = ScheduledEventCommon.eResultCodes.InvalidDateTimeSettings;
                    throw new ArgumentOutOfRangeException("Relative hour or minute settings are invalid, valid hour range <0..23>, valid minute range <0..59>.");
                }
                var currtime = CrestronEnvironment.GetLocalTime();

                // The event type is set before the switch, so an invalid day type still leaves
                // EventType as AbsoluteEvent when the exception is thrown.
                this.EventType = ScheduledEventCommon.eEventType.AbsoluteEvent;
                switch (eRelativeType)
                {
                    case ScheduledEventCommon.eRelativeDay.Tomorrow:
                        add_days = 1;
                        CresSchedEvtError = ScheduledEventCommon.eResultCodes.Success;
                        break;
                    case ScheduledEventCommon.eRelativeDay.UpcomingMonday:
                    case ScheduledEventCommon.eRelativeDay.UpcomingTuesday:
                    case ScheduledEventCommon.eRelativeDay.UpcomingWednesday:
                    case ScheduledEventCommon.eRelativeDay.UpcomingThursday:
                    case ScheduledEventCommon.eRelativeDay.UpcomingFriday:
                    case ScheduledEventCommon.eRelativeDay.UpcomingSaturday:
                    case ScheduledEventCommon.eRelativeDay.UpcomingSunday:
                        // This compares the enum value with DayOfWeek numbers, so it relies on the
                        // Upcoming values matching DayOfWeek numbering with Sunday as 0.
                        if ((ushort)eRelativeType == (ushort)(currtime.DayOfWeek))
                        {
                            // When the requested weekday is today, the event goes to the same
                            // weekday next week, never today.
                            add_days = 7;
                        }
                        else if ((ushort)eRelativeType > (ushort)(currtime.DayOfWeek))
                        {
                            add_days = (ushort)((int)eRelativeType - (ushort)(currtime.DayOfWeek));
                        }
                        else
                        {
                            // For an earlier weekday it wraps into next week; e.g. today Friday
                            // (5), asking for Monday (1) gives 7 - (5 - 1) = 4 days.
                            add_days = (ushort)(7 - ((ushort)(currtime.DayOfWeek) - (int)eRelativeType));
                        }
                        CresSchedEvtError = ScheduledEventCommon.eResultCodes.Success;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("Relative event type is invalid.");
                }
                // Only the date comes from now plus the days; the hour and minute are the ones
                // passed in.
                var timetoset = currtime.AddDays(add_days);
                this.Year = (ushort)timetoset.Year;
                this.Month = (ushort)timetoset.Month;
                this.Day = (ushort)timetoset.Day;
                this.Hour = (ushort)hours;
                this.Minute = (ushort)minutes;
            }
            catch (Exception e)
            {
                throw e;
            }
            return CresSchedEvtError;
        }

        /// <summary>
        /// Sets the absolute time of the event and represents upcoming days like tomorrow and upcoming week days.
        /// </summary>
        /// <param name="etype">
        /// etype is ScheduledEventCommon.eRelativeDay type that represents relative events like tomorrow and upcoming week days.
        /// </param>
        /// <param name="hours">
        /// hours is int value that represents hours value in 12 hour format.
        /// </param>
        /// <param name="minutes">
        /// minutes is int value that represents minutes value.
        /// </param>
        /// <param name="AmPm">
        /// AmPm is ScheduledEventCommon.eAmPm type and represents <AM or PM> time.
        /// </param>
        /// <returns>
        /// CresSchedEvtError is ScheduledEventCommon.eResultCodes type and it can return <Success , GeneralError , InvalidDateTimeSettings or AlreadyDefined>.
        /// </returns>
        public ScheduledEventCommon.eResultCodes SetAbsoluteEventTime(ScheduledEventCommon.eRelativeDay etype, int hours, int minutes, ScheduledEventCommon.eAmPm AmPm)
        {
            var CresSchedEvtError = ScheduledEventCommon.eResultCodes.GeneralError;
            try
            {
                if (this.Event.WriteLocked)
                {
                    CresSchedEvtError = ScheduledEventCommon.eResultCodes.AlreadyDefined;
                    throw new InvalidOperationException("Absolute event parameters can only be set prior to event creation.");
                }
                // The 12-hour time becomes 24-hour first, and the 24-hour overload then
                // range-checks the result.
                hours = ScheduledEventGroup.ConvertTo24HrFormat((ushort)hours, AmPm);
                CresSchedEvtError = this.SetAbsoluteEventTime(etype, hours, minutes);
            }
            catch (Exception e)
            {
                throw e;
            }
            return CresSchedEvtError;
        }

        /// <summary>
        /// Sets the absolute time of the event.
        /// </summary>
        /// <param name="datetime">
        /// datetime is DateTime type that represents date and time to set the event.
        /// </param>
        /// <returns>
        /// CresSchedEvtError is ScheduledEventCommon.eResultCodes type and it can return <Success , GeneralError , InvalidDateTimeSettings or AlreadyDefined>.
        /// </returns>
        public ScheduledEventCommon.eResultCodes SetAbsoluteEventTime(DateTime datetime)
        {
            // Seconds and smaller units of the DateTime are dropped; only year to minute are kept.
            return this.SetAbsoluteEventTime(datetime.Year, datetime.Month, datetime.Day, datetime.Hour, datetime.Minute);
        }

        /// <summary>
        /// Sets the absolute time of the event.
        /// </summary>
        /// <param name="year">
        /// year is int value that represents the year in which the event will occur.
        /// </param>
        /// <param name="month">
        /// month is int value that represents the month in which the event will occur.
        /// </param>
        /// <param name="day">
        /// day is int value that represents the day of the month in which the event will occur.
        /// </param>
        /// <param name="hour">
        /// hour is int value that represents the hour of the day in which the event will occur.
        /// </param>
        /// <param name="minute">
        /// minute is int value that represents the minute of the hour in which the event will occur.
        /// </param>
        /// <returns>
        /// CresSchedEvtError is ScheduledEventCommon.eResultCodes type and it can return <Success , GeneralError , InvalidDateTimeSettings or AlreadyDefined>.
        /// </returns>
        public ScheduledEventCommon.eResultCodes SetAbsoluteEventTime(int year, int month, int day, int hour, int minute)
        {
            var CresSchedEvtError = ScheduledEventCommon.eResultCodes.GeneralError;
            try
            {
                if (this.Event.WriteLocked)
                {
                    CresSchedEvtError = ScheduledEventCommon.eResultCodes.AlreadyDefined;
                    throw new InvalidOperationException("Absolute event parameters can only be set prior to event creation.");
                }
                var localtime = CrestronEnvironment.GetLocalTime();
                // On the server platform the date is stored unchecked, so past or invalid dates
                // are accepted there.
                if (((eDevicePlatform)CrestronEnvironment.DevicePlatform) == eDevicePlatform.Server)
                {
                    this.Year = (ushort)year;
                    this.Month = (ushort)month;
                    this.Day = (ushort)day;
                    this.Hour = (ushort)hour;
                    this.Minute = (ushort)minute;
                    this.EventType = ScheduledEventCommon.eEventType.AbsoluteEvent;
                    this.AstronomicalEvent = ScheduledEventCommon.eAstronomicalEvent.NotSet;
                    this.HourOffset = 0;
                    this.MinuteOffset = 0;
                    CresSchedEvtError = ScheduledEventCommon.eResultCodes.Success;
                }
                else
                {
                    // An impossible date such as February 30 makes the DateTime constructor throw
                    // ArgumentOutOfRangeException before any field changes.
                    var currenttime = new DateTime(year, month, day, hour, minute, 0);
                    // The time must be strictly later than now; a time equal to the current local
                    // time is refused.
                    if (localtime.CompareTo(currenttime) >= 0)
                    {
                        CresSchedEvtError = ScheduledEventCommon.eResultCodes.InvalidDateTimeSettings;
                        throw new ArgumentOutOfRangeException("Invalid absolute event datetime.");
                    }
                    this.Year = (ushort)year;
                    this.Month = (ushort)month;
                    this.Day = (ushort)day;
                    this.Hour = (ushort)hour;
                    this.Minute = (ushort)minute;
                    this.EventType = ScheduledEventCommon.eEventType.AbsoluteEvent;
                    this.AstronomicalEvent = ScheduledEventCommon.eAstronomicalEvent.NotSet;
                    this.HourOffset = 0;
                    this.MinuteOffset = 0;
                    CresSchedEvtError = ScheduledEventCommon.eResultCodes.Success;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return CresSchedEvtError;
        }

        /// <summary>
        /// Sets the absolute time of the event.
        /// </summary>
        /// <param name="year">
        /// year is int value that represents the year in which the event will occur.
        /// </param>
        /// <param name="month">
        /// month is int value that represents the month in which the event will occur.
        /// </param>
        /// <param name="day">
        /// day is int value that represents the day of the month in which the event will occur.
        /// </param>
        /// <param name="hour">
        /// hours is int value that represents hours value in 12 hour format.
        /// </param>
        /// <param name="minute">
        /// minutes is int value that represents the minute of the hour in which the event will occur.
        /// </param>
        /// <param name="ampm">
        /// AmPm is ScheduledEventCommon.eAmPm type and represents <AM or PM> time.
        /// </param>
        /// <returns>
        /// CresSchedEvtError is ScheduledEventCommon.eResultCodes type and it can return <Success , GeneralError , InvalidDateTimeSettings or AlreadyDefined>.
        /// </returns>
        public ScheduledEventCommon.eResultCodes SetAbsoluteEventTime(int year, int month, int day, int hour, int minute, ScheduledEventCommon.eAmPm ampm)
        {
            var CresSchedEvtError = ScheduledEventCommon.eResultCodes.GeneralError;
            try
            {
                if (this.Event.WriteLocked)
                {
                    CresSchedEvtError = ScheduledEventCommon.eResultCodes.AlreadyDefined;
                    throw new InvalidOperationException("Absolute event parameters can only be set prior to event creation.");
                }
                hour = ScheduledEventGroup.ConvertTo24HrFormat((ushort)hour, ampm);
                CresSchedEvtError = this.SetAbsoluteEventTime(year, month, day, hour, minute);
            }
            catch (Exception e)
            {
                throw e;
            }
            return CresSchedEvtError;
        }

        /// <summary>
        /// Sets the astronomical type, year, month and day of the event.
        /// </summary>
        /// <param name="astEvent">
        /// astEvent is ScheduledEventCommon.eAstronomicalEvent type and it represents <Sunrise and SunSet> event types.
        /// </param>
        /// <param name="year">
        /// year is int value that represents the year in which the event will occur.
        /// </param>
        /// <param name="month">
        /// month is int value that represents the month in which the event will occur.
        /// </param>
        /// <param name="day">
        /// day is int value that represents the day of the month in which the event will occur.
        /// </param>
        /// <returns>
        /// CresSchedEvtError is ScheduledEventCommon.eResultCodes type and it can return <Success , GeneralError , InvalidDateTimeSettings or AlreadyDefined>.
        /// </returns>
        public ScheduledEventCommon.eResultCodes SetAstronomicalEventTime(ScheduledEventCommon.eAstronomicalEvent astEvent, int year, int month, int day)
        {
            return this.SetAstronomicalEventTime(astEvent, year, month, day, 0, 0);
        }

        /// <summary>
        /// Sets the astronomical type, year, month and day of the event.
        /// </summary>
        /// <param name="astEvent">
        /// astEvent is ScheduledEventCommon.eAstronomicalEvent type and it represents <Sunrise and SunSet> event types.
        /// </param>
        /// <param name="year">
        /// year is int value that represents the year in which the event will occur.
        /// </param>
        /// <param name="month">
        /// month is int value that represents the month in which the event will occur.
        /// </param>
        /// <param name="day">
        /// day is int value that represents the day of the month in which the event will occur.
        /// </param>
        /// <param name="hourOffset">
        /// hourOffset is int value that represents the hour offset value of the event and can be +/- 12 hours.
        /// </param>
        /// <param name="minuteOffset">
        /// minuteOffset is int value that represents the minute offset value of the event and can be +/- 59 minutes.
        /// </param>
        /// <returns>
        /// CresSchedEvtError is ScheduledEventCommon.eResultCodes type and it can return <Success , GeneralError , InvalidDateTimeSettings or AlreadyDefined>.
        /// </returns>
        public ScheduledEventCommon.eResultCodes SetAstronomicalEventTime(ScheduledEventCommon.eAstronomicalEvent astEvent, int year, int month, int day, int hourOffset, int minuteOffset)
        {
            var CresSchedEvtError = ScheduledEventCommon.eResultCodes.GeneralError;
            try
            {
                if (this.Event.WriteLocked)
                {
                    CresSchedEvtError = ScheduledEventCommon.eResultCodes.AlreadyDefined;
                    throw new InvalidOperationException("Astronomical event parameters can only be set prior to event creation.");
                }
                // The offset range is ±12 hours and ±59 minutes, and NotSet is rejected as an
                // event type.
                if (hourOffset > 12 || hourOffset < -12 || minuteOffset > 59 || minuteOffset < -59 || astEvent == ScheduledEventCommon.eAstronomicalEvent.NotSet)
                {
                    CresSchedEvtError = ScheduledEventCommon.eResultCodes.InvalidDateTimeSettings;
                    throw new ArgumentOutOfRangeException(string.Format("Astronomical event date hour and minute offset is invalid. valid hour range <+/-{0}>, valid minute range <+/-{1}>.", 12, 59));
                }
                var currenttime = CrestronEnvironment.GetLocalTime();
                if (((eDevicePlatform)CrestronEnvironment.DevicePlatform) == eDevicePlatform.Server)
                {
                    this.Year = (ushort)year;
                    this.Month = (ushort)month;
                    this.Day = (ushort)day;
                    // Hour and Minute are cleared because the run time comes from sunrise or
                    // sunset plus the offsets.
                    this.Hour = 0;
                    this.Minute = 0;
                    this.EventType = ScheduledEventCommon.eEventType.AstronomicalEvent;
                    this.AstronomicalEvent = astEvent;
                    this.HourOffset = (short)hourOffset;
                    this.MinuteOffset = (short)minuteOffset;
                    CresSchedEvtError = ScheduledEventCommon.eResultCodes.Success;
                }
                else
                {
                    // Today is allowed; only dates before today's date are refused, and the time
                    // of day is not considered.
                    if (
                                (currenttime.Year > year) ||
                                ((currenttime.Year == year) && (currenttime.Month > month)) ||
                                ((currenttime.Year == year) && (currenttime.Month == month) && (currenttime.Day > day))
                    )
                    {
                        // This path leaves the result code as GeneralError, unlike the offset
                        // check which sets InvalidDateTimeSettings.
                        throw new ArgumentOutOfRangeException("Astronomical event date year, month or day are invalid.");
                    }
                    this.Year = (ushort)year;
                    this.Month = (ushort)month;
                    this.Day = (ushort)day;
                    this.Hour = 0;
                    this.Minute = 0;
                    this.EventType = ScheduledEventCommon.eEventType.AstronomicalEvent;
                    this.AstronomicalEvent = astEvent;
                    this.HourOffset = (short)hourOffset;
                    this.MinuteOffset = (short)minuteOffset;
                    CresSchedEvtError = ScheduledEventCommon.eResultCodes.Success;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return CresSchedEvtError;
        }
        #endregion
    }
}
