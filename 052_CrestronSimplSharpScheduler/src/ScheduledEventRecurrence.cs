/*
 * Builds the repeat rule of one scheduled event. Each public method validates its arguments
 * against the owning event and, on success, overwrites every public recurrence property at once,
 * so only the fields of the chosen pattern hold values: daily, weekly, monthly by date, monthly by
 * weekday position, or yearly. Wrappers such as Weekly, Monthly and Yearly check that the event's
 * own date fits the pattern, fix the interval at one, and delegate to the EveryNth overloads.
 * Those overloads check the interval limit and take either a recurrence count or an expiration
 * time, never both; the one not used is stored as zero. The parent event supplies the start date
 * through DateAndTime, so that date must be set before a pattern is chosen.
 */
using System;

namespace Crestron.SimplSharp.Scheduler
{
    using eRecurrence = ScheduledEventCommon.eRecurrence;
    using eResultCodes = ScheduledEventCommon.eResultCodes;
    using eWeekDays = ScheduledEventCommon.eWeekDays;
    using eRecurrenceDate = ScheduledEventCommon.eRecurrenceDate;
    using eRecurrenceDayOfMonth = ScheduledEventCommon.eRecurrenceDayOfMonth;
    using eRecurrenceMaxLimits = ScheduledEventCommon.eRecurrenceMaxLimits;

    /// <summary>
    /// One instance belongs to one ScheduledEvent. Callers read the properties back after a
    /// successful setter; the internal setters keep outside code from changing them directly.
    /// </summary>
    public class ScheduledEventRecurrence
    {

        /// <summary>
        /// The owning event. The overloads that test its WriteLocked flag refuse changes once it is
        /// set, and its DateAndTime is the start date that the weekday, day-of-month, series and
        /// yearly checks measure against.
        /// </summary>
        private ScheduledEvent Event;
        /// <summary>
        /// Selects the active pattern; it stays NotSet until one of the setters succeeds.
        /// </summary>
        public ScheduledEventCommon.eRecurrence Recurrence { get; internal set; }
        
        /// <summary>
        /// Interval of the active pattern in days, weeks, months or years, from 1 up to the
        /// matching eRecurrenceMaxLimits value.
        /// </summary>
        public uint Rate { get; internal set; }
        
        /// <summary>
        /// Weekday mask, filled only by the weekly overloads; NotSet for every other pattern.
        /// </summary>
        public ScheduledEventCommon.eWeekDays RecurrenceDays { get; internal set; }
        
        /// <summary>
        /// Day-of-month flags for the monthly-by-date pattern; RecurrenceMonthNotSet otherwise.
        /// </summary>
        public ScheduledEventCommon.eRecurrenceDate RecurrenceMonthDates { get; internal set; }
        /// <summary>
        /// Every pattern other than monthly-by-position stores FirstSundayOfTheMonth here as well,
        /// so this value alone does not show which pattern is active; read Recurrence too.
        /// </summary>
        public ScheduledEventCommon.eRecurrenceDayOfMonth RecurrenceDayOfMonth { get; internal set; }
        /// <summary>
        /// Month and day fixed by the yearly pattern; both are zero for every other pattern.
        /// </summary>
        public uint RecurrenceMonthOfYear { get; internal set; }
        public uint RecurrenceDayOfYear { get; internal set; }
        /// <summary>
        /// Repetition count from the count-limited overloads; zero when no count was given or when
        /// an expiration is used instead.
        /// </summary>
        public uint RecurrenceMaxNum { get; internal set; }

        /// <summary>
        /// These five are set together, and only by the overloads that take an expiration; they are
        /// all zero otherwise. The daily and weekly versions require the moment to lie after the
        /// current local time, and the monthly version requires it to lie after the event's date.
        /// </summary>
        public ushort RecurrenceExpYear { get; internal set; }
        public ushort RecurrenceExpMonth { get; internal set; }
        public ushort RecurrenceExpDay { get; internal set; }
        public ushort RecurrenceExpHour { get; internal set; }
        public ushort RecurrenceExpMinute { get; internal set; }



        private ushort Reserved1 { get; set; }
        private ushort Reserved2 { get; set; }
        

        /// <summary>
        /// Every property gets its unset value, then the parent is stored. A null parent throws
        /// ArgumentNullException, so no instance is created without an event to read.
        /// </summary>
        internal ScheduledEventRecurrence(ScheduledEvent ParentEvent)
        {
            this.Recurrence = eRecurrence.NotSet;
            this.Rate = 0;
            this.RecurrenceDays = eWeekDays.NotSet;
            this.RecurrenceMonthDates = eRecurrenceDate.RecurrenceMonthNotSet;
            this.RecurrenceDayOfMonth = eRecurrenceDayOfMonth.FirstSundayOfTheMonth;
            this.RecurrenceDayOfYear = 0;
            this.RecurrenceMonthOfYear = 0;

            this.RecurrenceMaxNum = 0;

            this.RecurrenceExpYear = 0;
            this.RecurrenceExpMonth = 0;
            this.RecurrenceExpDay = 0;
            this.RecurrenceExpHour = 0;
            this.RecurrenceExpMinute = 0;

            if (ParentEvent == null)
            {
                throw new ArgumentNullException(@"ParentEvent", @"Null Scheduled Event object is passed.");
            }

            Event = ParentEvent;
        }



        /// <summary>
        /// Same as EveryNthDay(1), with no count or expiration.
        /// </summary>
        public eResultCodes Daily()
        {
            return EveryNthDay(1);
        }

        public eResultCodes Daily(uint MaxNumberOfRecurrence)
        {
            return EveryNthDay(1, MaxNumberOfRecurrence);
        }

        /// <summary>
        /// Passes zero as the count, which the next overload stores in RecurrenceMaxNum.
        /// </summary>
        public eResultCodes EveryNthDay(ushort nth_day)
        {
            return EveryNthDay(nth_day, 0);
        }

        /// <summary>
        /// The lock and the interval are checked before any property changes, so a thrown exception
        /// leaves the previous rule intact.
        /// </summary>
        public eResultCodes EveryNthDay(ushort nth_day, uint MaxNumberOfRecurrence)
        {
            eResultCodes result = eResultCodes.GeneralError;

            if(Event.WriteLocked)
            {
                result = eResultCodes.AlreadyDefined;
                throw new InvalidOperationException("Recurrence nth-day parameters can only be set prior to event creation.");
            }

            // Accepts 1 through MaxRecurrenceNthDay; zero would give no interval.
            if (nth_day > (uint)eRecurrenceMaxLimits.MaxRecurrenceNthDay || nth_day == 0)
            {
                result = eResultCodes.InvalidValue;
                throw new ArgumentOutOfRangeException(@"nth_day", String.Format("EveryNthDay: invalid day, valid day range <1.. {0}>.", eRecurrenceMaxLimits.MaxRecurrenceNthDay));
            }

            // Every field is rewritten, not only the daily ones, so switching from a weekly or
            // monthly rule also clears its mask, dates and expiration.
            this.Recurrence = ScheduledEventCommon.eRecurrence.EveryNthDay;
            this.Rate = nth_day;
            this.RecurrenceDays = eWeekDays.NotSet;
            this.RecurrenceMonthDates = eRecurrenceDate.RecurrenceMonthNotSet;
            this.RecurrenceDayOfMonth = eRecurrenceDayOfMonth.FirstSundayOfTheMonth;
            this.RecurrenceMonthOfYear = 0;
            this.RecurrenceDayOfYear = 0;
            this.RecurrenceMaxNum = MaxNumberOfRecurrence;
            this.RecurrenceExpYear = 0;
            this.RecurrenceExpMonth = 0;
            this.RecurrenceExpDay = 0;
            this.RecurrenceExpHour = 0;
            this.RecurrenceExpMinute = 0;

            
            result = eResultCodes.Success;

            return result;
        }

        public eResultCodes Daily(ushort Recurrence_ExpYear, ushort Recurrence_ExpMonth, ushort Recurrence_ExpDay, ushort Recurrence_ExpHour, ushort Recurrence_ExpMinute)
        {
            return EveryNthDay(1, Recurrence_ExpYear, Recurrence_ExpMonth, Recurrence_ExpDay, Recurrence_ExpHour, Recurrence_ExpMinute);
        }

        /// <summary>
        /// Expiration version of the daily rule. The lock, the expiration and then the interval are
        /// checked, all before any property changes.
        /// </summary>
        public eResultCodes EveryNthDay(ushort nth_day, ushort Recurrence_ExpYear, ushort Recurrence_ExpMonth, ushort Recurrence_ExpDay, ushort Recurrence_ExpHour, ushort Recurrence_ExpMinute)
        {
            eResultCodes result = eResultCodes.GeneralError;

            try
            {
                if (Event.WriteLocked)
                {
                    result = eResultCodes.AlreadyDefined;
                    throw new InvalidOperationException("Recurrence every nth-day parameters can only be set prior to event creation.");
                }

                // The expiration is measured against the controller's current local time, not
                // against the event's start date.
                DateTime LocalNow = CrestronEnvironment.GetLocalTime();
                // DateTime's constructor throws ArgumentOutOfRangeException for impossible parts,
                // such as month 13 or April 31, so those reach the caller as that exception.
                // Seconds are fixed at zero.
                DateTime RecurrenceExpiration = new DateTime(Recurrence_ExpYear, Recurrence_ExpMonth, Recurrence_ExpDay, Recurrence_ExpHour, Recurrence_ExpMinute, 0);

                // Compare returns zero or more when now is at or after the expiration. Example: at
                // 10:05:30, an expiration of 10:05 the same day is earlier than now and is
                // rejected.
                if (DateTime.Compare(LocalNow, RecurrenceExpiration) >= 0)
                {
                    throw new ArgumentOutOfRangeException(@"RecExp", String.Format("EveryNthDay: invalid recurrence expiration."));
                }

                if (nth_day > (uint)eRecurrenceMaxLimits.MaxRecurrenceNthDay || nth_day == 0)
                {
                    throw new ArgumentOutOfRangeException(@"nth_day", String.Format("EveryNthDay: invalid day, valid day range <1.. {0}>.", eRecurrenceMaxLimits.MaxRecurrenceNthDay));
                }

                this.Recurrence = ScheduledEventCommon.eRecurrence.EveryNthDay;
                this.Rate = nth_day;
                this.RecurrenceDays = eWeekDays.NotSet;
                this.RecurrenceMonthDates = eRecurrenceDate.RecurrenceMonthNotSet;
                this.RecurrenceDayOfMonth = eRecurrenceDayOfMonth.FirstSundayOfTheMonth;
                this.RecurrenceMonthOfYear = 0;
                this.RecurrenceDayOfYear = 0;
                // The count is cleared because this rule ends by time instead.
                this.RecurrenceMaxNum = 0;
                this.RecurrenceExpYear = Recurrence_ExpYear;
                this.RecurrenceExpMonth = Recurrence_ExpMonth;
                this.RecurrenceExpDay = Recurrence_ExpDay;
                this.RecurrenceExpHour = Recurrence_ExpHour;
                this.RecurrenceExpMinute = Recurrence_ExpMinute;

                result = eResultCodes.Success;
            }
            catch (Exception e)
            {
                throw e;
            }

            return result;
        }

        /// <summary>
        /// The event's own weekday must be in WeekDays; otherwise the rule is refused before
        /// EveryNthWeek is called.
        /// </summary>
        public eResultCodes Weekly(eWeekDays WeekDays)
        {
            eResultCodes result = VerifyRecurrenceDate(WeekDays);

            if (result == eResultCodes.Success)
            {
                return EveryNthWeek(1, WeekDays);
            }
            else
            {
                throw new ArgumentOutOfRangeException(@"Recurrence date falls outside of weekdays");
            }
        }

        /// <summary>
        /// Uses the Workdays mask, so the event's date must fall on a day that mask includes.
        /// </summary>
        public eResultCodes Weekdays()
        {
            
                eWeekDays weekdays = eWeekDays.Workdays;
                eResultCodes resultCode = VerifyRecurrenceDate(weekdays);
                if (resultCode == eResultCodes.Success)
                {
                    return EveryNthWeek(1, weekdays);
                }
                else
                {
                    throw new ArgumentOutOfRangeException(@"Recurrence date falls outside of weekdays");
                }
        }

        /// <summary>
        /// Uses the Weekends mask, so the event's date must fall on a day that mask includes.
        /// </summary>
        public eResultCodes WeekEnds()
        {
            eWeekDays weekdays = eWeekDays.Weekends;
            eResultCodes result = VerifyRecurrenceDate(weekdays);
            if (result == eResultCodes.Success)
            {
                return EveryNthWeek(1, weekdays);
            }
            else
            {
                throw new ArgumentOutOfRangeException(@"Recurrence date falls outside of weekends");
            }
        }

        /// <summary>
        /// Checks the event's weekday against the mask, then delegates with a count of zero. When
        /// reached through Weekly, the same weekday test runs a second time with the same result.
        /// </summary>
        public eResultCodes EveryNthWeek(ushort nth_week, eWeekDays WeekDays)
        {
            eResultCodes result = VerifyRecurrenceDate(WeekDays);
            if (result == eResultCodes.Success)
            {
                return EveryNthWeek(nth_week, WeekDays, 0);
            }
            else
            {
                throw new ArgumentOutOfRangeException(@"Recurrence date falls outside of weekends");
            }
        }

        public eResultCodes Weekly(eWeekDays weekdays, uint MaxNumberOfRecurrence)
        {
            eResultCodes result = VerifyRecurrenceDate(weekdays);
            if (result == eResultCodes.Success)
            {
                return EveryNthWeek(1, weekdays, MaxNumberOfRecurrence);
            }
            else
            {
                throw new ArgumentOutOfRangeException(@"Recurrence date falls outside of weekdays");
            }
        }

        /// <summary>
        /// Count-limited weekly rule. This overload checks only the lock and the interval, so the
        /// weekday test comes from the wrapper that calls it.
        /// </summary>
        public eResultCodes EveryNthWeek(ushort nth_week, eWeekDays weekdays, uint MaxNumberOfRecurrence)
        {
            eResultCodes result = eResultCodes.GeneralError;

            if(Event.WriteLocked)
            {
                result = eResultCodes.AlreadyDefined;
                throw new InvalidOperationException("Recurrence nth-week parameters can only be set prior to event being creation.");
            }


            // Accepts 1 through MaxRecurrenceNthWeek.
            if (nth_week > (uint)eRecurrenceMaxLimits.MaxRecurrenceNthWeek || nth_week == 0)
            {
                result = eResultCodes.InvalidValue;
                throw new ArgumentOutOfRangeException(@"nth_week", String.Format("EveryNthWeek: invalid week, valid week range <1.. {0}>.", eRecurrenceMaxLimits.MaxRecurrenceNthWeek));
            }

            this.Recurrence = ScheduledEventCommon.eRecurrence.EveryNthWeek;
            this.Rate = nth_week;
            // The mask is stored as given. Example: nth_week 2 with Monday and Thursday both set
            // stores Rate 2 and both day flags.
            this.RecurrenceDays = weekdays;
            this.RecurrenceMonthDates = eRecurrenceDate.RecurrenceMonthNotSet;
            this.RecurrenceDayOfMonth = eRecurrenceDayOfMonth.FirstSundayOfTheMonth;
            this.RecurrenceMonthOfYear = 0;
            this.RecurrenceDayOfYear = 0;
            this.RecurrenceMaxNum = MaxNumberOfRecurrence;
            this.RecurrenceExpYear = 0;
            this.RecurrenceExpMonth = 0;
            this.RecurrenceExpDay = 0;
            this.RecurrenceExpHour = 0;
            this.RecurrenceExpMinute = 0;
            
            result = eResultCodes.Success;

            return result;
        }

        public eResultCodes Weekly(eWeekDays weekdays, ushort ExpYear, ushort ExpMonth, ushort ExpDay, ushort ExpHour, ushort ExpMinute)
        {
            eResultCodes result = VerifyRecurrenceDate(weekdays);
            if (result == eResultCodes.Success)
            {
                return EveryNthWeek(1, weekdays, ExpYear, ExpMonth, ExpDay, ExpHour, ExpMinute);
            }
            else
            {
                throw new ArgumentOutOfRangeException(@"Recurrence date falls outside of weekdays");
            }
        }

        /// <summary>
        /// Same order of checks as the daily expiration overload (lock, expiration, interval), but
        /// with the week limit. The weekday mask is not compared with the event's date here.
        /// </summary>
        public eResultCodes EveryNthWeek(ushort nth_week, eWeekDays weekdays, ushort ExpYear, ushort ExpMonth, ushort ExpDay, ushort ExpHour, ushort ExpMinute)
        {
            eResultCodes result = eResultCodes.GeneralError;

            try
            {
                if (Event.WriteLocked)
                {
                    result = eResultCodes.AlreadyDefined;
                    throw new InvalidOperationException("Recurrence every nth-week parameters can only be set prior to event creation.");
                }


                DateTime LocalNow = CrestronEnvironment.GetLocalTime();
                DateTime RecurrenceExpiration = new DateTime(ExpYear, ExpMonth, ExpDay, ExpHour, ExpMinute, 0);
                // Rejects an expiration at or before the current local time.
                if (DateTime.Compare(LocalNow, RecurrenceExpiration) >= 0)
                {
                    throw new ArgumentOutOfRangeException(@"RecExp", String.Format("EveryNthWeek: invalid recurrence expiration."));
                }
                
                if (nth_week > (uint)eRecurrenceMaxLimits.MaxRecurrenceNthWeek || nth_week == 0)
                {
                    throw new ArgumentOutOfRangeException(@"nth_week", String.Format("EveryNthWeek: invalid week, valid week values <1.. {0}>.", eRecurrenceMaxLimits.MaxRecurrenceNthWeek));
                }

                this.Recurrence = ScheduledEventCommon.eRecurrence.EveryNthWeek;
                this.Rate = nth_week;
                this.RecurrenceDays = weekdays;
                this.RecurrenceMonthDates = eRecurrenceDate.RecurrenceMonthNotSet;
                this.RecurrenceDayOfMonth = eRecurrenceDayOfMonth.FirstSundayOfTheMonth;
                this.RecurrenceMonthOfYear = 0;
                this.RecurrenceDayOfYear = 0;
                this.RecurrenceMaxNum = 0;
                this.RecurrenceExpYear = ExpYear;
                this.RecurrenceExpMonth = ExpMonth;
                this.RecurrenceExpDay = ExpDay;
                this.RecurrenceExpHour = ExpHour;
                this.RecurrenceExpMinute = ExpMinute;
                

                result = eResultCodes.Success;
            }
            catch (Exception e)
            {
                throw e;
            }

            return result;
        }

        /// <summary>
        /// The event's day of month must be among the flags in month_date. EveryNthMonth then
        /// checks that each flagged late day exists in every month the series visits.
        /// </summary>
        public eResultCodes Monthly(eRecurrenceDate month_date)
        {
            eResultCodes result = VerifyRecurrenceDate(month_date);

            if (result == eResultCodes.Success)
            {
                return EveryNthMonth(1, month_date);
            }
            else
            {
                throw new ArgumentOutOfRangeException(@"Event date falls outside of recurrence day of month");
            }
            
        }

        /// <summary>
        /// Delegates with a count of zero, which makes the series check walk 250 steps.
        /// </summary>
        public eResultCodes EveryNthMonth(ushort nth_month, eRecurrenceDate month_date)
        {
            return EveryNthMonth(nth_month, month_date, 0);
        }

        /// <summary>
        /// Walks the series from the event's month, nth_month at a time, and fails as soon as a
        /// visited month is too short for a flagged 29th, 30th or 31st. Flags for the 1st to the
        /// 28th need no walk because every month has those days. The walk lasts numRecurrence
        /// steps, and when end_year is nonzero it stops early once the step reaches the end month.
        /// </summary>
        private eResultCodes VerifyValidDatesInSeries(int year, int month, ushort nth_month, eRecurrenceDate month_date, uint numRecurrence, int end_year, int end_month)
        {
            eResultCodes result = eResultCodes.Success;

            // Only the three late-day flags matter here; any other flags in month_date do not
            // affect the result.
            bool checkTwentyNine = ((month_date & eRecurrenceDate.TwentyNinthOfTheMonth) != 0) ? true : false;
            bool checkThirty = ((month_date & eRecurrenceDate.ThirtiethOfTheMonth) != 0) ? true : false;
            bool checkThirtyFirst = ((month_date & eRecurrenceDate.ThirtyFirstOfTheMonth) != 0) ? true : false;

            if ((!checkTwentyNine) && (!checkThirty) && (!checkThirtyFirst))
            {
                return eResultCodes.Success; // Do not need to check anything -> success.
            }

            // A zero count means none was given, so a fixed 250 steps are walked instead.
            if (numRecurrence == 0)
            {
                numRecurrence = 250;
            }

            int tempMonth = month;
            // Example: an event in January 2023 with nth_month 1 and the 31st flagged. January
            // passes, the step moves to February 2023, its 28 days fall through to the 31st test,
            // and InvalidDateTimeSettings is returned.
            for (int numReoccur = 0; numReoccur < numRecurrence; numReoccur++)
            {
                // Uses year, which the wrap loop below advances, so February of a leap year counts
                // 29 days.
                int days = DateTime.DaysInMonth(year, tempMonth);
                
                // Month has 28 days (February)
                switch(days)
                {
                    // The cases fall through with goto, so a short month tests every longer day. A
                    // 28-day month rejects the 29th, 30th and 31st, a 29-day month rejects the
                    // 30th and 31st, and a 30-day month rejects the 31st. Months of 31 days match
                    // no case and pass.
                    case 28:
                        {
                            if (checkTwentyNine)
                            {
                                return eResultCodes.InvalidDateTimeSettings;
                            }
                            goto case 29;
                        }
                        
                    // Month has 29 days (February)
                    case 29:
                        {
                            if (checkThirty)
                            {
                                return eResultCodes.InvalidDateTimeSettings;
                            }
                            goto case 30;
                        }

                    // Month has 30 days (April, June, September, November)
                    case 30:
                        {
                            if (checkThirtyFirst)
                            {
                                return eResultCodes.InvalidDateTimeSettings;
                            }
                            break;
                        }
                }

                // Example: November with nth_month 3 gives 14, which wraps to 2 in the next year.
                // The while loop also wraps steps larger than twelve.
                tempMonth += nth_month;
                while (tempMonth > 12)
                {
                    tempMonth -= 12;
                    year++;
                }

                // The end test runs after each step. A later year, or the end year with a month at
                // or past end_month, ends the walk with success.
                if ((end_year != 0) && (year >= end_year))
                {
                    if ((year > end_year) || (tempMonth >= end_month))
                    {
                        return eResultCodes.Success;
                    }
                }
            }


            return result;
        }


        /// <summary>
        /// Maps the event's DayOfWeek to the matching single eWeekDays flag. It succeeds only when
        /// that flag is in the mask, so a mask that lacks the event's weekday gives
        /// InvalidDateTimeSettings.
        /// </summary>
        private eResultCodes VerifyRecurrenceDate(eWeekDays weekdays)
        {
            eResultCodes result = eResultCodes.GeneralError;

            // The time of day is dropped; only the calendar date decides the weekday.
            System.DateTime curDate = new System.DateTime(Event.DateAndTime.Year, Event.DateAndTime.Month, Event.DateAndTime.Day);
            eWeekDays actualDay = eWeekDays.NotSet;
            switch(curDate.DayOfWeek)
            {
            case DayOfWeek.Sunday:
                actualDay = eWeekDays.Sunday;
                break;
            case DayOfWeek.Monday:
                actualDay = eWeekDays.Monday;
                break;
            case DayOfWeek.Tuesday:
                actualDay = eWeekDays.Tuesday;
                break;
            case DayOfWeek.Wednesday:
                actualDay = eWeekDays.Wednesday;
                break;
            case DayOfWeek.Thursday:
                actualDay = eWeekDays.Thursday;
                break;
            case DayOfWeek.Friday:
                actualDay = eWeekDays.Friday;
                break;
            case DayOfWeek.Saturday:
                actualDay = eWeekDays.Saturday;
                break;
            }

            if ((weekdays & actualDay) == actualDay)
            {
                result = eResultCodes.Success;
            }
            else
            {
                result = eResultCodes.InvalidDateTimeSettings;
            }

            return result;
        }

        private eResultCodes VerifyRecurrenceDate(eRecurrenceDate month_date)
        {
            eResultCodes result = eResultCodes.GeneralError;

            // Need to match the month date. Example: if the event timing is for the 15th of the month, but the month date is set to eRecurrenceDate.FifthOfTheMonth, this needs to throw an error.

            eRecurrenceDate actualDay = (eRecurrenceDate)(1 << Event.DateAndTime.Day);

            // Success needs that bit to be set. Other flags may be set as well, because a monthly
            // rule can name several days. Example: an event on the 15th needs bit 15, which is 1
            // << 15.
            if ((month_date & actualDay) == actualDay)
            {
                result = eResultCodes.Success;
            }
            else
            {
                result = eResultCodes.InvalidDateTimeSettings;
            }

            return result;
        }

        
        /// <summary>
        /// Reads the enum value as seven times the week position plus the weekday number, with
        /// Sunday as 0 as in DayOfWeek. value % 7 gives the weekday, and value / 7 + 1 gives the
        /// position. Example: a value of 8 means the second Monday (7 + 1).
        /// </summary>
        private eResultCodes VerifyRecurrenceDate(eRecurrenceDayOfMonth DayOfMonth)
        {
            eResultCodes result = eResultCodes.GeneralError;
            
            System.DateTime curDate = new System.DateTime(Event.DateAndTime.Year, Event.DateAndTime.Month, Event.DateAndTime.Day);
            System.DateTime lastDayOfMonth = new System.DateTime(Event.DateAndTime.Year, Event.DateAndTime.Month, System.DateTime.DaysInMonth(curDate.Year,curDate.Month));
            int expectedDay = 7;//invalid day
            // Values that are not defined in the enum are refused before any arithmetic.
            if (System.Enum.IsDefined(typeof(eRecurrenceDayOfMonth), DayOfMonth))
            {
                expectedDay = ((int)DayOfMonth) % 7;
            }
            else
            {
                return eResultCodes.InvalidDateTimeSettings;
            }

            // The event's weekday must equal the requested weekday before its position is counted.
            if (expectedDay == ((int)curDate.DayOfWeek))
            {
                int numOfTheseDays = 0;
                int numThisDay = 0;
                int numOfTheseDaysNeeded = 0;
                
                // Walks backwards from the month's last day to its first. numOfTheseDays counts
                // each day with the event's weekday (4 or 5), and numThisDay counts those on or
                // before the event date, which is the event's position.
                while (lastDayOfMonth.Month == curDate.Month)
                {
                    if (lastDayOfMonth.DayOfWeek == curDate.DayOfWeek)
                    {
                        if (lastDayOfMonth.Day <= curDate.Day)
                        {
                            numThisDay++;
                        }
                        numOfTheseDays++;
                    }
                    lastDayOfMonth = lastDayOfMonth.AddDays(-1);
                }

                numOfTheseDaysNeeded = ((int)DayOfMonth / 7) + 1;
                // Position 5 also accepts the last such weekday of a month that has only four.
                // Example: an event on the fourth and last Friday of a four-Friday month gives
                // numThisDay 4 and numOfTheseDays 4, so both position 4 and position 5 succeed.
                if ((numThisDay == numOfTheseDaysNeeded) || ((numThisDay == numOfTheseDays) && (numOfTheseDaysNeeded == 5)))
                {
                    result = eResultCodes.Success;
                }
                else
                {
                    result = eResultCodes.InvalidDateTimeSettings;
                }

            }
            else
            {
                result = eResultCodes.InvalidDateTimeSettings;
            }

            return result;
        }

        /// <summary>
        /// Count-limited version; the count also bounds how many steps the series check walks.
        /// </summary>
        public eResultCodes Monthly(eRecurrenceDate month_date, uint MaxNumberOfRecurrence)
        {
            eResultCodes result = VerifyRecurrenceDate(month_date);
            if (result == eResultCodes.Success)
            {
                return EveryNthMonth(1, month_date, MaxNumberOfRecurrence);
            }
            else
            {
                throw new ArgumentOutOfRangeException(@"Event date falls outside of recurrence day of month");
            }
        }

        /// <summary>
        /// Checks the interval, the date flags and the whole series before any property changes.
        /// </summary>
        public eResultCodes EveryNthMonth(ushort nth_month, eRecurrenceDate month_date, uint MaxNumberOfRecurrence)
        {
            eResultCodes result = eResultCodes.GeneralError;

            
            // A month_date equal to RecurrenceMonthNotSet is refused with the same exception as a
            // bad interval.
            if (nth_month > (uint)eRecurrenceMaxLimits.MaxRecurrenceNthMonth || nth_month == 0 || month_date == eRecurrenceDate.RecurrenceMonthNotSet)
            {
                result = eResultCodes.InvalidValue;
                throw new ArgumentOutOfRangeException(@"nth_month", String.Format("EveryNthMonth: invalid month or month day, valid month values <1.. {0}>.", eRecurrenceMaxLimits.MaxRecurrenceNthMonth));
            }

            // End year and month are zero, so only the count bounds the walk.
            result = VerifyValidDatesInSeries(Event.DateAndTime.Year, Event.DateAndTime.Month, nth_month, month_date, MaxNumberOfRecurrence,0,0);
            if (result != eResultCodes.Success)
            {
                throw new ArgumentOutOfRangeException(@"month_date", String.Format("EveryNthMonth: invalid dates in reoccurence series of dates."));
            }

            this.Recurrence = ScheduledEventCommon.eRecurrence.EveryNthMonth;
            this.Rate = nth_month;
            this.RecurrenceDays = eWeekDays.NotSet;
            this.RecurrenceMonthDates = month_date;
            this.RecurrenceDayOfMonth = eRecurrenceDayOfMonth.FirstSundayOfTheMonth;
            this.RecurrenceMonthOfYear = 0;
            this.RecurrenceDayOfYear = 0;
            this.RecurrenceMaxNum = MaxNumberOfRecurrence;
            this.RecurrenceExpYear = 0;
            this.RecurrenceExpMonth = 0;
            this.RecurrenceExpDay = 0;
            this.RecurrenceExpHour = 0;
            this.RecurrenceExpMinute = 0;
            

            result = eResultCodes.Success;

            return result;
        }

        public eResultCodes Monthly(eRecurrenceDate month_date, ushort ExpYear, ushort ExpMonth, ushort ExpDay, ushort ExpHour, ushort ExpMinute)
        {
            eResultCodes result = VerifyRecurrenceDate(month_date);
            if (result == eResultCodes.Success)
            {
                return EveryNthMonth(1, month_date, ExpYear, ExpMonth, ExpDay, ExpHour, ExpMinute);
            }
            else
            {
                throw new ArgumentOutOfRangeException(@"Event date falls outside of recurrence day of month");
            }
        }

        /// <summary>
        /// Unlike the daily and weekly expiration overloads, this one compares the expiration with
        /// midnight of the event's date, not with the current time.
        /// </summary>
        public eResultCodes EveryNthMonth(ushort nth_month, eRecurrenceDate month_date, ushort ExpYear, ushort ExpMonth, ushort ExpDay, ushort ExpHour, ushort ExpMinute)
        {
            eResultCodes result = eResultCodes.GeneralError;

            try
            {
                System.DateTime localDate = new System.DateTime(Event.DateAndTime.Year, Event.DateAndTime.Month, Event.DateAndTime.Day);
                System.DateTime recurrenceExpiration = new DateTime(ExpYear, ExpMonth, ExpDay, ExpHour, ExpMinute, 0);

                if (DateTime.Compare(localDate, recurrenceExpiration) >= 0)
                {
                    throw new ArgumentOutOfRangeException(String.Format("EveryNthMonth: invalid recurrence expiration."));
                }


                if (nth_month > (uint)eRecurrenceMaxLimits.MaxRecurrenceNthMonth || nth_month == 0 || month_date == eRecurrenceDate.RecurrenceMonthNotSet)
                {
                    throw new ArgumentOutOfRangeException(@"nth_month", String.Format("EveryNthMonth: invalid month or month day, valid month value <1.. {0}>.", eRecurrenceMaxLimits.MaxRecurrenceNthMonth));                
                }

                // Passes a count of zero, so up to 250 steps are walked, ending early at the
                // expiration's year and month.
                result = VerifyValidDatesInSeries(Event.DateAndTime.Year, Event.DateAndTime.Month, nth_month, month_date, 0, ExpYear, ExpMonth);
                if (result != eResultCodes.Success)
                {
                    throw new ArgumentOutOfRangeException(@"month_date", String.Format("EveryNthMonth: invalid dates in reoccurence series of dates."));
                }

                this.Recurrence = ScheduledEventCommon.eRecurrence.EveryNthMonth;
                this.Rate = nth_month;
                this.RecurrenceDays = eWeekDays.NotSet;
                this.RecurrenceMonthDates = month_date;
                this.RecurrenceDayOfMonth = eRecurrenceDayOfMonth.FirstSundayOfTheMonth;
                this.RecurrenceMonthOfYear = 0;
                this.RecurrenceDayOfYear = 0;
                this.RecurrenceMaxNum = 0;
                this.RecurrenceExpYear = ExpYear;
                this.RecurrenceExpMonth = ExpMonth;
                this.RecurrenceExpDay = ExpDay;
                this.RecurrenceExpHour = ExpHour;
                this.RecurrenceExpMinute = ExpMinute;
                

                result = eResultCodes.Success;
            }
            catch (Exception e)
            {
                throw e;
            }

            return result;
        }

        /// <summary>
        /// The event's date must already sit at the requested weekday position. EveryNthMonth then
        /// stores the rule with no count or expiration.
        /// </summary>
        public eResultCodes Monthly(eRecurrenceDayOfMonth DayOfMonth)
        {

            eResultCodes result = VerifyRecurrenceDate(DayOfMonth);
            if (result == eResultCodes.Success)
            {
                return EveryNthMonth(1, DayOfMonth);
            }
            else
            {
                throw new ArgumentOutOfRangeException(@"Event date falls outside of recurrence day of month");
            }
             
        }

        /// <summary>
        /// Checks only the interval; the weekday position is tested by Monthly when the call comes
        /// through it.
        /// </summary>
        public eResultCodes EveryNthMonth(ushort nth_month, eRecurrenceDayOfMonth DayOfMonth)
        {
            eResultCodes result = eResultCodes.GeneralError;

            if (nth_month > (uint)eRecurrenceMaxLimits.MaxRecurrenceNthMonth || nth_month == 0)
            {
                result = eResultCodes.InvalidValue;
                throw new ArgumentOutOfRangeException(@"nth_month", String.Format("EveryNthMonth: invalid month or month day, valid month value <1.. {0}>.", eRecurrenceMaxLimits.MaxRecurrenceNthMonth));                
            }

            this.Recurrence = ScheduledEventCommon.eRecurrence.EveryNthMonth;
            this.Rate = nth_month;
            this.RecurrenceDays = eWeekDays.NotSet;
            this.RecurrenceMonthDates = eRecurrenceDate.RecurrenceMonthNotSet;
            // This is the one setter that stores a caller's RecurrenceDayOfMonth; the date flags
            // are cleared.
            this.RecurrenceDayOfMonth = DayOfMonth;
            this.RecurrenceMonthOfYear = 0;
            this.RecurrenceDayOfYear = 0;
            this.RecurrenceMaxNum = 0;
            this.RecurrenceExpYear = 0;
            this.RecurrenceExpMonth = 0;
            this.RecurrenceExpDay = 0;
            this.RecurrenceExpHour = 0;
            this.RecurrenceExpMinute = 0;
            

            result = eResultCodes.Success;

            return result;
        }

        /// <summary>
        /// The requested month and day must equal the event's own, and EveryNthYear repeats the
        /// same test.
        /// </summary>
        public eResultCodes Yearly(ushort month, ushort day)
        {
            if (Event.DateAndTime.Month == month && Event.DateAndTime.Day == day)
            {
                return EveryNthYear(1, month, day);
            }
            else
            {
                throw new ArgumentOutOfRangeException(@"Event date does not match recurring date");
            }
        }

        /// <summary>
        /// Checks the date match, the interval, that the day exists in that month and, for February
        /// 29, the stepped years. All of this runs before any property changes.
        /// </summary>
        public eResultCodes EveryNthYear(ushort nth_year, ushort month, ushort day)
        {
            eResultCodes result = eResultCodes.GeneralError;

            try
            {
                if (Event.DateAndTime.Month != month || Event.DateAndTime.Day != day)
                {
                    throw new ArgumentOutOfRangeException(@"Event date does not match recurring date");
                }

                if (nth_year > (uint)eRecurrenceMaxLimits.MaxRecurrenceNthYear || nth_year == 0)
                {
                    result = eResultCodes.InvalidValue;
                    throw new ArgumentOutOfRangeException(@"nth_year", String.Format("EveryNthYear: invalid year, valid year value <1.. {0}>.", eRecurrenceMaxLimits.MaxRecurrenceNthYear));
                }

                // The series starts from the event's own date, not from today.
                System.DateTime localDate = new System.DateTime(Event.DateAndTime.Year, Event.DateAndTime.Month, Event.DateAndTime.Day);
                int curYear = localDate.Year;
                // If month is later than the event's month, the next occurrence falls in the
                // following year.
                if (month > localDate.Month)
                {
                    curYear++;
                }

                System.DateTime nextOccurrenceDate = new System.DateTime(curYear, month, day);
                // The month length is taken in the event's year. Example: day 31 with month 4 is
                // refused.
                if (System.DateTime.DaysInMonth(localDate.Year, month) < day)
                {
                    throw new ArgumentOutOfRangeException(String.Format("EveryNthYear: invalid date."));
                }

                // For February 29, the next four steps of nth_year years from the event's year
                // must all be leap years. Example: with nth_year 1, one of any four consecutive
                // years is not a leap year, so the date is rejected. With nth_year 4 starting from
                // a leap year, the years stepped to are leap years while they stay in the same
                // century.
                if (month == 2 && day == 29)
                {
                    for (int i = 1; i < 5; i++)
                    {
                        if (System.DateTime.DaysInMonth(localDate.Year + (i * nth_year), month) < day)
                        {
                            throw new ArgumentOutOfRangeException(@"day", String.Format("EveryNthYear: invalid date in series."));
                        }
                    }
                }

                this.Recurrence = ScheduledEventCommon.eRecurrence.EveryNthYear;
                this.Rate = nth_year;
                this.RecurrenceDays = eWeekDays.NotSet;
                this.RecurrenceMonthDates = eRecurrenceDate.RecurrenceMonthNotSet;
                this.RecurrenceDayOfMonth = eRecurrenceDayOfMonth.FirstSundayOfTheMonth;
                // Month and day are stored for the yearly rule. Count and expiration stay zero
                // because this overload takes neither.
                this.RecurrenceMonthOfYear = month;
                this.RecurrenceDayOfYear = day;
                this.RecurrenceMaxNum = 0;
                this.RecurrenceExpYear = 0;
                this.RecurrenceExpMonth = 0;
                this.RecurrenceExpDay = 0;
                this.RecurrenceExpHour = 0;
                this.RecurrenceExpMinute = 0;

                result = eResultCodes.Success;
            }
            catch (Exception e)
            {
                throw e;
            }

            return result;
        }

    }
}
