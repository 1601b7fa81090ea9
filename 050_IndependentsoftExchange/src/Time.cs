using System;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents a time.
    /// </summary>
    public class Time
    {
        /// <summary>
        /// Fields default to zero, so a Time built with no arguments reads as 00:00:00.
        /// </summary>
        private int hour;
        private int minute;
        private int second;

        /// <summary>
        /// Initializes a new instance of the Time class.
        /// </summary>
        public Time()
        {

        }

        /// <summary>
        /// Initializes a new instance of the Time class.
        /// </summary>
        /// <param name="hour">An hour value as an integer between 0 and 23.</param>
        public Time(int hour)
        {
            Hour = hour;
        }

        /// <summary>
        /// Initializes a new instance of the Time class.
        /// </summary>
        /// <param name="hour">An hour value as an integer between 0 and 23.</param>
        /// <param name="minute">A minute value as an integer between 0 and 59.</param>
        public Time(int hour, int minute)
        {
            Hour = hour;
            Minute = minute;
        }

        /// <summary>
        /// Initializes a new instance of the Time class.
        /// </summary>
        /// <param name="hour">An hour value as an integer between 0 and 23.</param>
        /// <param name="minute">A minute value as an integer between 0 and 59.</param>
        /// <param name="second">A second value as an integer between 0 and 59.</param>
        public Time(int hour, int minute, int second)
        {
            Hour = hour;
            Minute = minute;
            Second = second;
        }

        /// <summary>
        /// Used for text read from the service; text of any other length leaves all fields at zero.
        /// </summary>
        internal Time(string time)
        {
            Parse(time);
        }

        private void Parse(string time)
        {
            // Expects the fixed form "HH:mm:ss", for example "09:30:00" gives 9, 30 and 0. The
            // separators are never checked, and this path skips the range checks done by the
            // property setters.
            if (time != null && time.Length == 8)
            {
                hour = int.Parse(time.Substring(0, 2));
                minute = int.Parse(time.Substring(3, 2));
                second = int.Parse(time.Substring(6, 2));
            }
        }

        /// <summary>
        /// Returns a string representation of the current time.
        /// </summary>
        /// <returns>The String object containing the XML data that represents the time </returns>
        public override string ToString()
        {
            // "d2" pads to two digits, so 9 hours, 5 minutes and 0 seconds is written as
            // "09:05:00".
            string hour = this.hour.ToString("d2");
            string minute = this.minute.ToString("d2");
            string second = this.second.ToString("d2");

            string value = "<t:Time>" + hour + ":" + minute + ":" + second + "</t:Time>";
            return value;
        }

        /// <summary>
        /// Gets or sets an hour value as an integer between 0 and 23.
        /// </summary>
        public int Hour
        {
            get
            {
                return hour;
            }
            set
            {
                // Accepts 0 through 23 only; anything else throws and the old value stays.
                if (value > -1 && value < 24)
                {
                    hour = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("Hour", "Hour value must be between 0-23.");
                }
            }
        }

        /// <summary>
        /// Gets or sets a minute value as an integer between 0 and 59.
        /// </summary>
        public int Minute
        {
            get
            {
                return minute;
            }
            set
            {
                // Accepts 0 through 59 only.
                if (value > -1 && value < 60)
                {
                    minute = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("Minute", "Minute value must be between 0-59.");
                }
            }
        }

        /// <summary>
        /// Gets or sets a second value as an integer between 0 and 59.
        /// </summary>
        public int Second
        {
            get
            {
                return second;
            }
            set
            {
                if (value > -1 && value < 60)
                {
                    second = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("Second", "Second value must be between 0-59.");
                }
            }
        }
    }
}
