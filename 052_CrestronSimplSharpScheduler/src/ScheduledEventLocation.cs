using System;

namespace Crestron.SimplSharp.Scheduler
{
	/// <summary>
	/// Stores the latitude and logitude for the location of the event object.
	/// </summary>
	public class ScheduledEventLocation
	{
        /// <summary>
        /// Defaults come from ScheduledEventCommon, so an event that never sets a location uses the
        /// shared site coordinates.
        /// </summary>
        private double latitude = ScheduledEventCommon.ComLatitude;

	    private double longitude = ScheduledEventCommon.ComLongitude;

	    private ScheduledEvent Event = null;

        /// <summary>
        /// Get or set the latitude of the location. Can be set before registering the event.
        /// </summary>
        public double Latitude
        {
            get
            {
                return this.latitude;
            }
            set
            {
                // Setting either coordinate is refused once the parent event reports WriteLocked;
                // Event is never null here because the constructor rejects a null parent.
                if (this.Event.WriteLocked)
                {
                    throw new InvalidOperationException("Latitude value can only be set prior to event being created or enabled.");
                }
                else
                {
                    this.latitude = value;
                }
            }
        }

        /// <summary>
        /// Get or set the longitude of the location. Can be set before registering the event.
        /// </summary>
        public double Longitude
        {
            get
            {
                return this.longitude;
            }
            set
            {
                if (this.Event.WriteLocked)
                {
                    throw new InvalidOperationException("Longitude value can only be set prior to event being created or enabled.");
                }
                else
                {
                    this.longitude = value;
                }
            }
        }

        /// <summary>
        /// Defaults are assigned before the null check, but a null parent still throws, so no
        /// instance without a parent event is ever returned.
        /// </summary>
        internal ScheduledEventLocation(ScheduledEvent ParentEvent)
        {
            this.latitude = ScheduledEventCommon.ComLatitude;
            this.longitude = ScheduledEventCommon.ComLongitude;
            if (ParentEvent == null)
            {
                throw new ArgumentNullException("ParentEvent", "Null Scheduled Event object is passed.");
            }
            this.Event = ParentEvent;
        }
	}
}
