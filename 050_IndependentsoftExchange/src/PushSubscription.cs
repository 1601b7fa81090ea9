using System.Collections.Generic;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents an exchange push subscription.
    /// </summary>
    public class PushSubscription : Subscription
    {       
        /// <summary>
        /// Stays 0 unless set, and ToXml replaces 0 with the 30 fallback.
        /// </summary>
        private int statusFrequency;
        private string url;
        /// <summary>
        /// Only the CallerData property sets this. No constructor takes it.
        /// </summary>
        private string callerData;

        /// <summary>
        /// Initialize a new instance of the PushSubscription object.
        /// </summary>
        public PushSubscription()
        {            
        }

        /// <summary>
        /// Initialize a new instance of the PushSubscription object.
        /// </summary>
        /// <param name="subscribeToAllFolders">true to subscribe to all folders; otherwise, false.</param>
        /// <param name="eventType">The exchange event type.</param>
        public PushSubscription(bool subscribeToAllFolders, EventType eventType)
        {
            this.subscribeToAllFolders = subscribeToAllFolders;
            // Appends to the eventTypes list created by the base class.
            eventTypes.Add(eventType);
        }

        /// <summary>
        /// Initialize a new instance of the PushSubscription object.
        /// </summary>
        /// <param name="subscribeToAllFolders">true to subscribe to all folders; otherwise, false.</param>
        /// <param name="eventTypes">Event types.</param>
        public PushSubscription(bool subscribeToAllFolders, IList<EventType> eventTypes)
        {
            // These two constructors leave url null, so the URL element is left out unless Url is
            // set afterwards.
            this.subscribeToAllFolders = subscribeToAllFolders;
            this.eventTypes = eventTypes;
        }

        /// <summary>
        /// Initialize a new instance of the PushSubscription object.
        /// </summary>
        /// <param name="folderId">The folder id.</param>
        /// <param name="eventType">The exchange event type.</param>
        /// <param name="url">An accessible URL for the callback service.</param>
        public PushSubscription(FolderId folderId, EventType eventType, string url)            
        {
            folders.Add(folderId);
            eventTypes.Add(eventType);
            // The URL is stored as given. It is escaped only when it is serialized.
            this.url = url;
        }

        /// <summary>
        /// Initialize a new instance of the PushSubscription object.
        /// </summary>
        /// <param name="folderId">The folder id.</param>
        /// <param name="eventType">The exchange event type.</param>
        /// <param name="url">An accessible URL for the callback service.</param>
        /// <param name="watermark">The previous last event received from Exchange.</param>
        public PushSubscription(FolderId folderId, EventType eventType, string url, string watermark)
        {
            folders.Add(folderId);
            eventTypes.Add(eventType);
            this.url = url;
            this.watermark = watermark;
        }

        /// <summary>
        /// Initialize a new instance of the PushSubscription object.
        /// </summary>
        /// <param name="folderId">The folder id.</param>
        /// <param name="eventType">The exchange event type.</param>
		/// <param name="url">An accessible URL for the callback service.</param>
        /// <param name="statusFrequency">Time interval between sending status events.</param>
        public PushSubscription(FolderId folderId, EventType eventType, string url, int statusFrequency)
        {
            folders.Add(folderId);
            eventTypes.Add(eventType);
            this.url = url;
            // No range check here. ToXml replaces values outside 1 to 1440.
            this.statusFrequency = statusFrequency;
        }

        /// <summary>
        /// Initialize a new instance of the PushSubscription object.
        /// </summary>
        /// <param name="folderId">The folder id.</param>
        /// <param name="eventType">The exchange event type.</param>
        /// <param name="url">An accessible URL for the callback service.</param>
        /// <param name="statusFrequency">Time interval between sending status events.</param>
        /// <param name="watermark">The previous last event received from Exchange.</param>
        public PushSubscription(FolderId folderId, EventType eventType, string url, int statusFrequency, string watermark)
        {
            folders.Add(folderId);
            eventTypes.Add(eventType);
            this.url = url;
            this.statusFrequency = statusFrequency;
            this.watermark = watermark;
        }

        /// <summary>
        /// Initialize a new instance of the PushSubscription object.
        /// </summary>
        /// <param name="folderId">The folder id.</param>
        /// <param name="eventTypes">Event types.</param>
		/// <param name="url">An accessible URL for the callback service.</param>
        public PushSubscription(FolderId folderId, IList<EventType> eventTypes, string url)
        {
            folders.Add(folderId);
            this.eventTypes = eventTypes;
            this.url = url;
        }

        /// <summary>
        /// Initialize a new instance of the PushSubscription object.
        /// </summary>
        /// <param name="folderId">The folder id.</param>
        /// <param name="eventTypes">Event types.</param>
        /// <param name="url">An accessible URL for the callback service.</param>
        /// <param name="watermark">The previous last event received from Exchange.</param>
        public PushSubscription(FolderId folderId, IList<EventType> eventTypes, string url, string watermark)
        {
            folders.Add(folderId);
            this.eventTypes = eventTypes;
            this.url = url;
            this.watermark = watermark;
        }

        /// <summary>
        /// Initialize a new instance of the PushSubscription object.
        /// </summary>
        /// <param name="folderId">The folder id.</param>
        /// <param name="eventTypes">Event types.</param>
        /// <param name="url">An accessible URL for the callback service.</param>
        /// <param name="statusFrequency">Time interval between sending status events.</param>
        public PushSubscription(FolderId folderId, IList<EventType> eventTypes, string url, int statusFrequency)
        {
            folders.Add(folderId);
            this.eventTypes = eventTypes;
            this.url = url;
            this.statusFrequency = statusFrequency;
        }

        /// <summary>
        /// Initialize a new instance of the PushSubscription object.
        /// </summary>
        /// <param name="folderId">The folder id.</param>
        /// <param name="eventTypes">Event types.</param>
        /// <param name="url">An accessible URL for the callback service.</param>
		/// <param name="statusFrequency">Time interval between sending status events.</param>
        /// <param name="watermark">The previous last event received from Exchange.</param>
        public PushSubscription(FolderId folderId, IList<EventType> eventTypes, string url, int statusFrequency, string watermark)
        {
            folders.Add(folderId);
            this.eventTypes = eventTypes;
            this.url = url;
            this.statusFrequency = statusFrequency;
            this.watermark = watermark;
        }

        /// <summary>
        /// Initialize a new instance of the PushSubscription object.
        /// </summary>
        /// <param name="standardFolder">The folder id.</param>
        /// <param name="eventType">The exchange event type.</param>
        /// <param name="url">An accessible URL for the callback service.</param>
        public PushSubscription(StandardFolder standardFolder, EventType eventType, string url)
        {
            folders.Add(new StandardFolderId(standardFolder));
            eventTypes.Add(eventType);
            this.url = url;
        }

        /// <summary>
        /// Initialize a new instance of the PushSubscription object.
        /// </summary>
        /// <param name="standardFolder">The folder id.</param>
        /// <param name="eventType">The exchange event type.</param>
        /// <param name="url">An accessible URL for the callback service.</param>
        /// <param name="watermark">The previous last event received from Exchange.</param>
        public PushSubscription(StandardFolder standardFolder, EventType eventType, string url, string watermark)
        {
            folders.Add(new StandardFolderId(standardFolder));
            eventTypes.Add(eventType);
            this.url = url;
            this.watermark = watermark;
        }

        /// <summary>
        /// Initialize a new instance of the PushSubscription object.
        /// </summary>
        /// <param name="standardFolder">The folder id.</param>
        /// <param name="eventType">The exchange event type.</param>
		/// <param name="url">An accessible URL for the callback service.</param>
        /// <param name="statusFrequency">Time interval between sending status events.</param>
        public PushSubscription(StandardFolder standardFolder, EventType eventType, string url, int statusFrequency)
        {
            folders.Add(new StandardFolderId(standardFolder));
            eventTypes.Add(eventType);
            this.url = url;
            this.statusFrequency = statusFrequency;
        }

        /// <summary>
        /// Initialize a new instance of the PushSubscription object.
        /// </summary>
        /// <param name="standardFolder">The folder id.</param>
        /// <param name="eventType">The exchange event type.</param>
        /// <param name="url">An accessible URL for the callback service.</param>
        /// <param name="statusFrequency">Time interval between sending status events.</param>
        /// <param name="watermark">The previous last event received from Exchange.</param>
        public PushSubscription(StandardFolder standardFolder, EventType eventType, string url, int statusFrequency, string watermark)
        {
            folders.Add(new StandardFolderId(standardFolder));
            eventTypes.Add(eventType);
            this.url = url;
            this.statusFrequency = statusFrequency;
            this.watermark = watermark;
        }

        /// <summary>
        /// Initialize a new instance of the PushSubscription object.
        /// </summary>
        /// <param name="standardFolder">The folder id.</param>
        /// <param name="eventTypes">Event types.</param>
		/// <param name="url">An accessible URL for the callback service.</param>
        public PushSubscription(StandardFolder standardFolder, IList<EventType> eventTypes, string url)
        {
            folders.Add(new StandardFolderId(standardFolder));
            this.eventTypes = eventTypes;
            this.url = url;
        }

        /// <summary>
        /// Initialize a new instance of the PushSubscription object.
        /// </summary>
        /// <param name="standardFolder">The folder id.</param>
        /// <param name="eventTypes">Event types.</param>
        /// <param name="url">An accessible URL for the callback service.</param>
        /// <param name="watermark">The previous last event received from Exchange.</param>
        public PushSubscription(StandardFolder standardFolder, IList<EventType> eventTypes, string url, string watermark)
        {
            folders.Add(new StandardFolderId(standardFolder));
            this.eventTypes = eventTypes;
            this.url = url;
            this.watermark = watermark;
        }

        /// <summary>
        /// Initialize a new instance of the PushSubscription object.
        /// </summary>
        /// <param name="standardFolder">The folder id.</param>
        /// <param name="eventTypes">Event types.</param>
        /// <param name="url">An accessible URL for the callback service.</param>
        /// <param name="statusFrequency">Time interval between sending status events.</param>
        public PushSubscription(StandardFolder standardFolder, IList<EventType> eventTypes, string url, int statusFrequency)
        {
            folders.Add(new StandardFolderId(standardFolder));
            this.eventTypes = eventTypes;
            this.url = url;
            this.statusFrequency = statusFrequency;
        }

        /// <summary>
        /// Initialize a new instance of the PushSubscription object.
        /// </summary>
        /// <param name="standardFolder">The folder id.</param>
        /// <param name="eventTypes">Event types.</param>
        /// <param name="url">An accessible URL for the callback service.</param>
		/// <param name="statusFrequency">Time interval between sending status events.</param>
        /// <param name="watermark">The previous last event received from Exchange.</param>
        public PushSubscription(StandardFolder standardFolder, IList<EventType> eventTypes, string url, int statusFrequency, string watermark)
        {
            folders.Add(new StandardFolderId(standardFolder));
            this.eventTypes = eventTypes;
            this.url = url;
            this.statusFrequency = statusFrequency;
            this.watermark = watermark;
        }

        /// <summary>
        /// Initialize a new instance of the PushSubscription object.
        /// </summary>
        /// <param name="folders">Container folders.</param>
        /// <param name="eventTypes">Event types.</param>
        /// <param name="url">An accessible URL for the callback service.</param>
        public PushSubscription(IList<FolderId> folders, IList<EventType> eventTypes, string url)
        {            
            // Keeps the caller's lists by reference, so changes made after construction still
            // appear in the request.
            this.folders = folders;
            this.eventTypes = eventTypes;
            this.url = url;
        }

        /// <summary>
        /// Initialize a new instance of the PushSubscription object.
        /// </summary>
        /// <param name="folders">Container folders.</param>
        /// <param name="eventTypes">Event types.</param>
        /// <param name="url">An accessible URL for the callback service.</param>
        /// <param name="watermark">The previous last event received from Exchange.</param>
        public PushSubscription(IList<FolderId> folders, IList<EventType> eventTypes, string url, string watermark)
        {
            this.folders = folders;
            this.eventTypes = eventTypes;
            this.url = url;
            this.watermark = watermark;
        }

        /// <summary>
        /// Initialize a new instance of the PushSubscription object.
        /// </summary>
        /// <param name="folders">Container folders.</param>
        /// <param name="eventTypes">Event types.</param>
        /// <param name="url">An accessible URL for the callback service.</param>
        /// <param name="statusFrequency">Time interval between sending status events.</param>
        public PushSubscription(IList<FolderId> folders, IList<EventType> eventTypes, string url, int statusFrequency)
        {
            this.folders = folders;
            this.eventTypes = eventTypes;
            this.url = url;
            this.statusFrequency = statusFrequency;
        }

        /// <summary>
        /// Initialize a new instance of the PushSubscription object.
        /// </summary>
        /// <param name="folders">Container folders.</param>
        /// <param name="eventTypes">Event types.</param>
        /// <param name="url">An accessible URL for the callback service.</param>
        /// <param name="statusFrequency">Time interval between sending status events.</param>
        /// <param name="watermark">The previous last event received from Exchange.</param>
        public PushSubscription(IList<FolderId> folders, IList<EventType> eventTypes, string url, int statusFrequency, string watermark)
        {
            this.folders = folders;
            this.eventTypes = eventTypes;
            this.url = url;
            this.statusFrequency = statusFrequency;
            this.watermark = watermark;
        }

        /// <summary>
        /// Same layout as the pull request, with StatusFrequency, URL and CallerData instead of
        /// Timeout. The elements are written in a fixed order, and the t: prefix must be declared
        /// by the enclosing document.
        /// </summary>
        internal override string ToXml()
        {
            string eventsString =  "";

            if (subscribeToAllFolders)
            {
                // Written only when true. False means the attribute is left out.
                eventsString = eventsString + " SubscribeToAllFolders=\"true\"";                
            }

            string xml = "<PushSubscriptionRequest" + eventsString + ">";

            // A null or empty list skips FolderIds completely.
            if (folders != null && folders.Count > 0)
            {
                xml = xml + "<t:FolderIds>";

                for (int i = 0; i < folders.Count; i++)
                {
                    xml = xml + folders[i].ToXml();
                }

                xml = xml + "</t:FolderIds>";
            }

            if (eventTypes != null && eventTypes.Count > 0)
            {
                xml = xml + "<t:EventTypes>";

                for (int i = 0; i < eventTypes.Count; i++)
                {
                    xml = xml + "<t:EventType>" + EnumUtil.ParseEventType(eventTypes[i]) + "</t:EventType>";
                }

                xml = xml + "</t:EventTypes>";
            }

            if (watermark != null)
            {
                // Escaped because it is placed as element text inside the XML.
                xml = xml + "<t:Watermark>" + Util.EncodeEscapeCharacters(watermark) + "</t:Watermark>";
            }

            // Values outside 1 to 1440 fall back to 30, not to an endpoint. Example: 0 becomes 30
            // and 5000 becomes 30. The field is overwritten, so StatusFrequency reads the
            // corrected value after serialization.
            if (statusFrequency < 1 || statusFrequency > 1440)
            {
                statusFrequency = 30;
            }

            // Always written, even when the caller never set it.
            xml = xml + "<t:StatusFrequency>" + statusFrequency + "</t:StatusFrequency>";

            if (url != null)
            {
                // A null url leaves out the element. An empty string is still written as an empty
                // element.
                xml = xml + "<t:URL>" + Util.EncodeEscapeCharacters(url) + "</t:URL>";
            }

            if (callerData != null)
            {
                // Escaped the same way as url. Null means the element is left out.
                xml = xml + "<t:CallerData>" + Util.EncodeEscapeCharacters(callerData) + "</t:CallerData>";
            }

            xml = xml + "</PushSubscriptionRequest>";
            
            return xml;
        }

        /// <summary>
        /// Time interval between sending status events.
        /// </summary>
        public int StatusFrequency
        {
            get
            {
                return statusFrequency;
            }
            set
            {
                statusFrequency = value;
            }
        }

        /// <summary>
        /// An accessible URL for the callback service.
        /// </summary>
        public string Url
        {
            get
            {
                return url;
            }
            set
            {
                url = value;
            }
        }

        /// <summary>
        /// An arbitrary text string that the service will include with any event notifications.
        /// </summary>
        public string CallerData
        {
            get
            {
                return callerData;
            }
            set
            {
                callerData = value;
            }
        }
    }
}
