using System;

namespace Crestron.SimplSharp.Scheduler
{
    /// <summary>
    /// Stores the hour and minute values for the acknowledge expiration time.
    /// </summary>
    public class ScheduledEventAckExpiration
    {
	    /// <summary>
	    /// The acknowledgement expires at 23:59 unless changed, the last minute of the day.
	    /// </summary>
	    private ushort hour = 23;

	    private ushort minute = 59;

	    private ScheduledEvent Event = null;

        /// <summary>
        /// Get or set the hour value of the time when the event acknowledge will expire. Event can not be enabled or registered.
        /// If user sets the value during processing , system throws an exception.
        /// </summary>
        public ushort Hour
        {
            get
            {
                return this.hour;
            }
            set
            {
                // The lock check runs before the range check, so a locked event reports
                // InvalidOperationException even for an out-of-range hour.
                if (this.Event.WriteLocked)
                {
                    throw new InvalidOperationException("Hour value can only be set prior to event being created or enabled ");
                }
                else if (value > 23 || value < 0)
                {
                    throw new ArgumentOutOfRangeException("Hour value is out of range. Valid hour range <0..23> ");
                }
                else
                {
                    this.hour = value;
                }
            }
        }

        /// <summary>
        /// Get or set the minute value of the time when the event acknowledge will expire. Event can not be enabled or registered.
        /// If user sets the value during processing , system throws an exception.
        /// </summary>
        public ushort Minute
        {
            get
            {
                return minute;
            }
            set
            {
                if (this.Event.WriteLocked)
                {
                    throw new InvalidOperationException("Minute value can only be set prior to event being created or enabled ");
                }
                else if (value > 59 || value < 0)
                {
                    throw new ArgumentOutOfRangeException("Minute value is out of range. Valid minute range <0..59> ");
                }
                else
                {
                    this.minute = value;
                }
            }
        }

        /// <summary>
        /// Resets to 23:59 and requires a parent event, whose WriteLocked flag both setters
        /// consult.
        /// </summary>
        internal ScheduledEventAckExpiration(ScheduledEvent ParentEvent)
        {
            this.hour = 23;
            this.minute = 59;
            if (ParentEvent == null)
            {
                throw new ArgumentNullException("ParentEvent", "Null Scheduled Event object is passed.");
            }
            this.Event = ParentEvent;
        }
    }
}
