using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// An object that define the suggestions.
    /// </summary>
    public class SuggestionsViewOptions
    {       
        private TimeDuration detailedSuggestionsWindow;
        private int goodThreshold = -1;
        private int maximumResultsByDay = -1;
        private int maximumNonWorkHourResultsByDay = -1;
        /// <summary>
        /// A MeetingDuration of -1 stays unset, so no MeetingDurationInMinutes element is written
        /// unless a constructor or the property sets it.
        /// </summary>
        private int meetingDuration = -1;
        private SuggestionQuality minimumSuggestionQuality = SuggestionQuality.None;        
        /// <summary>
        /// Left at DateTime.MinValue unless set, which ToXml treats as absent.
        /// </summary>
        private DateTime currentMeetingTime;
        private string globalObjectId;
         
        /// <summary>
        /// Initializes a new instance of the Independentsoft.Exchange.SuggestionsViewOptions.
        /// </summary>
        public SuggestionsViewOptions()
        {
        }
        /// <summary>
        /// Initializes a new instance of the Independentsoft.Exchange.SuggestionsViewOptions.
        /// </summary>
        /// <param name="detailedSuggestionsWindow">The time window within the suggestion results should be detailed.</param>
        public SuggestionsViewOptions(TimeDuration detailedSuggestionsWindow)
        {
            this.detailedSuggestionsWindow = detailedSuggestionsWindow;
        }

        /// <summary>
        /// Initializes a new instance of the Independentsoft.Exchange.SuggestionsViewOptions.
        /// </summary>
        /// <param name="detailedSuggestionsWindow">The time window within the suggestion results should be detailed.</param>
        /// <param name="meetingDuration">The duration of the requested meeting in minutes.</param>
        public SuggestionsViewOptions(TimeDuration detailedSuggestionsWindow, int meetingDuration)
        {
            this.detailedSuggestionsWindow = detailedSuggestionsWindow;
            this.meetingDuration = meetingDuration;
        }

        /// <summary>
        /// Initializes a new instance of the Independentsoft.Exchange.SuggestionsViewOptions.
        /// </summary>
        /// <param name="startTime">The start time of the detailed suggestion window.</param>
        /// <param name="endTime">The end time of the detailed suggestion window.</param>
        public SuggestionsViewOptions(DateTime startTime, DateTime endTime)
        {
            detailedSuggestionsWindow = new TimeDuration(startTime, endTime);
        }

        /// <summary>
        /// Initializes a new instance of the Independentsoft.Exchange.SuggestionsViewOptions.
        /// </summary>
        /// <param name="startTime">The start time of the detailed suggestion window.</param>
        /// <param name="endTime">The end time of the detailed suggestion window.</param>
        /// <param name="meetingDuration">The duration of the requested meeting in minutes.</param>
        public SuggestionsViewOptions(DateTime startTime, DateTime endTime, int meetingDuration)
        {
            detailedSuggestionsWindow = new TimeDuration(startTime, endTime);
            this.meetingDuration = meetingDuration;
        }
        
        /// <summary>
        /// Builds the t:SuggestionsViewOptions fragment. Out-of-range numbers are left out of the
        /// output without any error, so a bad setting just takes the server default. Child elements
        /// come out in a fixed order, and each is written only when it has a usable value.
        /// </summary>
        internal string ToXml()
        {
            string xml = "<t:SuggestionsViewOptions>";
            
            // Written only for 1 to 49; 0, 50 and the default -1 are all left out.
            if (goodThreshold > 0 && goodThreshold < 50)
            {
                xml += "<t:GoodThreshold>" + goodThreshold + "</t:GoodThreshold>";
            }

            // Written only for 1 to 48.
            if (maximumResultsByDay > 0 && maximumResultsByDay < 49)
            {
                xml += "<t:MaximumResultsByDay>" + maximumResultsByDay + "</t:MaximumResultsByDay>";
            }

            // Unlike the other counts, 0 is allowed here, so the range is 0 to 48; the default -1
            // is left out.
            if (maximumNonWorkHourResultsByDay > -1 && maximumNonWorkHourResultsByDay < 49)
            {
                xml += "<t:MaximumNonWorkHourResultsByDay>" + maximumNonWorkHourResultsByDay + "</t:MaximumNonWorkHourResultsByDay>";
            }
            
            // Written only for 1 to 1440 minutes, which is at most one full day; 1441 or more is
            // left out.
            if (meetingDuration > 0 && meetingDuration < 1441)
            {
                xml += "<t:MeetingDurationInMinutes>" + meetingDuration + "</t:MeetingDurationInMinutes>";
            }

            if (minimumSuggestionQuality != SuggestionQuality.None)
            {
                xml += "<t:MinimumSuggestionQuality>" + EnumUtil.ParseSuggestionQuality(minimumSuggestionQuality) + "</t:MinimumSuggestionQuality>";
            }
            
            // With no window set, the element is simply left out; the parameterless constructor
            // leaves the window null.
            if (detailedSuggestionsWindow != null)
            {
                xml += detailedSuggestionsWindow.ToXml("DetailedSuggestionsWindow", false);
            }
            
            // Any value after DateTime.MinValue counts as set. It is converted to UTC and
            // formatted with the invariant culture and millisecond precision, for example 2.5
            // hours past noon local time written with a trailing Z.
            if (currentMeetingTime.CompareTo(DateTime.MinValue) > 0)
            {                
                xml += "<t:CurrentMeetingTime>" + currentMeetingTime.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture) + "</t:CurrentMeetingTime>";
            }
            
            if (globalObjectId != null)
            {
                // Escapes the ID so characters such as the less-than sign or the ampersand cannot
                // break the surrounding XML.
                xml += "<t:GlobalObjectId>" + Util.EncodeEscapeCharacters(globalObjectId) + "</t:GlobalObjectId>";
            }
            
            xml += "</t:SuggestionsViewOptions>";
            
            return xml;
        }

        /// <summary>
        /// The time window within the suggestion results should be detailed.
        /// </summary>
        public TimeDuration DetailedSuggestionsWindow
        {
            get{ return detailedSuggestionsWindow; }
            // Setting null removes the DetailedSuggestionsWindow element from the request.
            set{ detailedSuggestionsWindow = value; }
        }

        /// <summary>
        /// The quality of a good suggestion result.
        /// Must be greater than 0 and less than 50.
        /// </summary>
        public int GoodThreshold
        {
            get{ return goodThreshold; }
            // Any int is accepted here; values outside 1 to 49 are dropped when the XML is built.
            set{ goodThreshold = value; }
        }

        /// <summary>
        /// The maximum result by day.
        /// Must be greater than 0 and less than 49.
        /// </summary>
        public int MaximumResultsByDay
        {
            get{ return maximumResultsByDay; }
            // Any int is accepted here; values outside 1 to 48 are dropped when the XML is built.
            set{ maximumResultsByDay = value; }
        }

        /// <summary>
        /// The maximum results that should be returned by a search for suggestions on a non work day. 
        /// Must be 0 or greater and less than 49.
        /// </summary>
        public int MaximumNonWorkHourResultsByDay
        {
            get{ return maximumNonWorkHourResultsByDay; }
            // Any int is accepted here; values outside 0 to 48 are dropped when the XML is built.
            set{ maximumNonWorkHourResultsByDay = value; }
        }
        
        /// <summary>
        /// The duration of the requested meeting in minutes.
        /// Must be greater than 0 and less than 1441.
        /// </summary>
        public int MeetingDuration
        {
            get{ return meetingDuration; }
            // Any int is accepted here; values outside 1 to 1440 are dropped when the XML is
            // built.
            set{ meetingDuration = value; }
        }

        /// <summary>
        /// The minimum kind of suggestion quality that is interesting.
        /// </summary>
        public SuggestionQuality MinimumSuggestionQuality
        {
            get{ return minimumSuggestionQuality; }
            // None means the element is not sent.
            set{ minimumSuggestionQuality = value; }
        }

        /// <summary>
        /// The current meeting time that is used to compare how well a suggestion conforms to the client's original meeting time request.
        /// </summary>
        public DateTime CurrentMeetingTime
        {
            get{ return currentMeetingTime; }
            // DateTime.MinValue means the element is not sent; other values are sent as UTC.
            set{ currentMeetingTime = value; }
        }

        /// <summary>
        /// Identifies an Exchange Data Objects (EDO) instance that the client wants to limit suggestions to when making a request from the Calendar folder of Public Folders.
        /// </summary>
        public string GlobalObjectId
        {
            get{ return globalObjectId; }
            // Null means the element is not sent; any other string, including an empty one, is
            // sent escaped.
            set{ globalObjectId = value; }
        }        
    }
}
