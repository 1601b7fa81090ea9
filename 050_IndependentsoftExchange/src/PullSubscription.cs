using System.Collections.Generic;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents an exchange pull subscription.
    /// </summary>
    public class PullSubscription : Subscription
    {   
        /// <summary>
        /// Stays 0 unless a constructor or the Timeout setter sets it, and ToXml replaces 0 with
        /// the 1440 fallback.
        /// </summary>
        private int timeout;

        /// <summary>
        /// Initialize a new instance of the PullSubscription object.
        /// </summary>
        public PullSubscription()
        {            
        }

        /// <summary>
        /// Initialize a new instance of the PullSubscription object.
        /// </summary>
        /// <param name="subscribeToAllFolders">true to subscribe to all folders; otherwise, false.</param>
        /// <param name="eventType">The exchange event type.</param>
        public PullSubscription(bool subscribeToAllFolders, EventType eventType)
        {
            // The base class supplies eventTypes and folders. Single-event constructors Add to
            // eventTypes, so they rely on the base class having already created that list.
            this.subscribeToAllFolders = subscribeToAllFolders;
            eventTypes.Add(eventType);
        }

        /// <summary>
        /// Initialize a new instance of the PullSubscription object.
        /// </summary>
        /// <param name="subscribeToAllFolders">true to subscribe to all folders; otherwise, false.</param>
        /// <param name="eventTypes">Event types.</param>
        public PullSubscription(bool subscribeToAllFolders, IList<EventType> eventTypes)
        {
            this.subscribeToAllFolders = subscribeToAllFolders;
            // Keeps the caller's list itself, not a copy, so later changes to that list show up in
            // ToXml. A null list is allowed and leaves out the EventTypes element.
            this.eventTypes = eventTypes;
        }

        /// <summary>
        /// Initialize a new instance of the PullSubscription object.
        /// </summary>
        /// <param name="folderId">The folder id.</param>
        /// <param name="eventType">The exchange event type.</param>
        public PullSubscription(FolderId folderId, EventType eventType)            
        {           
            // Appends to the list the base class created. The single-folder overloads never
            // replace folders.
            folders.Add(folderId);
            eventTypes.Add(eventType);
        }

        /// <summary>
        /// Initialize a new instance of the PullSubscription object.
        /// </summary>
        /// <param name="folderId">The folder id.</param>
        /// <param name="eventType">The exchange event type.</param>
        /// <param name="timeout">Timeout in minutes.</param>
        public PullSubscription(FolderId folderId, EventType eventType, int timeout)
        {
            folders.Add(folderId);
            eventTypes.Add(eventType);
            // No range check here. Values outside 1 to 1440 are replaced only when ToXml runs.
            this.timeout = timeout;
        }

        /// <summary>
        /// Initialize a new instance of the PullSubscription object.
        /// </summary>
        /// <param name="folderId">The folder id.</param>
        /// <param name="eventType">The exchange event type.</param>
        /// <param name="watermark">The previous last event received from Exchange.</param>
        public PullSubscription(FolderId folderId, EventType eventType, string watermark)
        {            
            folders.Add(folderId);
            eventTypes.Add(eventType);
            this.watermark = watermark;
        }

        /// <summary>
        /// Initialize a new instance of the PullSubscription object.
        /// </summary>
        /// <param name="folderId">The folder id.</param>
        /// <param name="eventType">The exchange event type.</param>
        /// <param name="timeout">Timeout in minutes.</param>
        /// <param name="watermark">The previous last event received from Exchange.</param>
        public PullSubscription(FolderId folderId, EventType eventType, int timeout, string watermark)
        {
            folders.Add(folderId);
            eventTypes.Add(eventType);
            this.timeout = timeout;
            this.watermark = watermark;
        }

        /// <summary>
        /// Initialize a new instance of the PullSubscription object.
        /// </summary>
        /// <param name="folderId">The folder id.</param>
        /// <param name="eventTypes">Event types.</param>
        public PullSubscription(FolderId folderId, IList<EventType> eventTypes)
        {
            folders.Add(folderId);
            this.eventTypes = eventTypes;
        }

        /// <summary>
        /// Initialize a new instance of the PullSubscription object.
        /// </summary>
        /// <param name="folderId">The folder id.</param>
        /// <param name="eventTypes">Event types.</param>
        /// <param name="timeout">Timeout in minutes.</param>
        public PullSubscription(FolderId folderId, IList<EventType> eventTypes, int timeout)
        {
            folders.Add(folderId);
            this.eventTypes = eventTypes;
            this.timeout = timeout;
        }

        /// <summary>
        /// Initialize a new instance of the PullSubscription object.
        /// </summary>
        /// <param name="folderId">The folder id.</param>
        /// <param name="eventTypes">Event types.</param>
        /// <param name="watermark">The previous last event received from Exchange.</param>
        public PullSubscription(FolderId folderId, IList<EventType> eventTypes, string watermark)
        {
            folders.Add(folderId);
            this.eventTypes = eventTypes;
            this.watermark = watermark;
        }

        /// <summary>
        /// Initialize a new instance of the PullSubscription object.
        /// </summary>
        /// <param name="folderId">The folder id.</param>
        /// <param name="eventTypes">Event types.</param>
        /// <param name="timeout">Timeout in minutes.</param>
        /// <param name="watermark">The previous last event received from Exchange.</param>
        public PullSubscription(FolderId folderId, IList<EventType> eventTypes, int timeout, string watermark)
        {
            folders.Add(folderId);
            this.eventTypes = eventTypes;
            this.timeout = timeout;
            this.watermark = watermark;
        }

        /// <summary>
        /// Initialize a new instance of the PullSubscription object.
        /// </summary>
        /// <param name="standardFolder">The folder id.</param>
        /// <param name="eventType">The exchange event type.</param>
        public PullSubscription(StandardFolder standardFolder, EventType eventType)
        {
            folders.Add(new StandardFolderId(standardFolder));
            eventTypes.Add(eventType);
        }

        /// <summary>
        /// Initialize a new instance of the PullSubscription object.
        /// </summary>
        /// <param name="standardFolder">The folder id.</param>
        /// <param name="eventType">The exchange event type.</param>
        /// <param name="timeout">Timeout in minutes.</param>
        public PullSubscription(StandardFolder standardFolder, EventType eventType, int timeout)
        {
            folders.Add(new StandardFolderId(standardFolder));
            eventTypes.Add(eventType);
            this.timeout = timeout;
        }

        /// <summary>
        /// Initialize a new instance of the PullSubscription object.
        /// </summary>
        /// <param name="standardFolder">The folder id.</param>
        /// <param name="eventType">The exchange event type.</param>
        /// <param name="watermark">The previous last event received from Exchange.</param>
        public PullSubscription(StandardFolder standardFolder, EventType eventType, string watermark)
        {
            folders.Add(new StandardFolderId(standardFolder));
            eventTypes.Add(eventType);
            this.watermark = watermark;
        }

        /// <summary>
        /// Initialize a new instance of the PullSubscription object.
        /// </summary>
        /// <param name="standardFolder">The folder id.</param>
        /// <param name="eventType">The exchange event type.</param>
        /// <param name="timeout">Timeout in minutes.</param>
        /// <param name="watermark">The previous last event received from Exchange.</param>
        public PullSubscription(StandardFolder standardFolder, EventType eventType, int timeout, string watermark)
        {
            folders.Add(new StandardFolderId(standardFolder));
            eventTypes.Add(eventType);
            this.timeout = timeout;
            this.watermark = watermark;
        }

        /// <summary>
        /// Initialize a new instance of the PullSubscription object.
        /// </summary>
        /// <param name="standardFolder">The folder id.</param>
        /// <param name="eventTypes">Event types.</param>
        public PullSubscription(StandardFolder standardFolder, IList<EventType> eventTypes)
        {
            folders.Add(new StandardFolderId(standardFolder));
            this.eventTypes = eventTypes;
        }

        /// <summary>
        /// Initialize a new instance of the PullSubscription object.
        /// </summary>
        /// <param name="standardFolder">The folder id.</param>
        /// <param name="eventTypes">Event types.</param>
        /// <param name="watermark">The previous last event received from Exchange.</param>
        public PullSubscription(StandardFolder standardFolder, IList<EventType> eventTypes, string watermark)
        {
            folders.Add(new StandardFolderId(standardFolder));
            this.eventTypes = eventTypes;
            this.watermark = watermark;
        }

        /// <summary>
        /// Initialize a new instance of the PullSubscription object.
        /// </summary>
        /// <param name="standardFolder">The folder id.</param>
        /// <param name="eventTypes">Event types.</param>
        /// <param name="timeout">Timeout in minutes.</param>
        public PullSubscription(StandardFolder standardFolder, IList<EventType> eventTypes, int timeout)
        {
            folders.Add(new StandardFolderId(standardFolder));
            this.eventTypes = eventTypes;
            this.timeout = timeout;
        }

        /// <summary>
        /// Initialize a new instance of the PullSubscription object.
        /// </summary>
        /// <param name="standardFolder">The folder id.</param>
        /// <param name="eventTypes">Event types.</param>
        /// <param name="timeout">Timeout in minutes.</param>
        /// <param name="watermark">The previous last event received from Exchange.</param>
        public PullSubscription(StandardFolder standardFolder, IList<EventType> eventTypes, int timeout, string watermark)
        {
            folders.Add(new StandardFolderId(standardFolder));
            this.eventTypes = eventTypes;
            this.timeout = timeout;
            this.watermark = watermark;
        }

        /// <summary>
        /// Initialize a new instance of the PullSubscription object.
        /// </summary>
        /// <param name="folders">Container folders.</param>
        /// <param name="eventTypes">Event types.</param>
        public PullSubscription(IList<FolderId> folders, IList<EventType> eventTypes)
        {            
            // Keeps the caller's folder list by reference. Null or empty leaves out FolderIds,
            // which leaves subscribeToAllFolders as the only folder selection.
            this.folders = folders;            
            this.eventTypes = eventTypes;
        }

        /// <summary>
        /// Initialize a new instance of the PullSubscription object.
        /// </summary>
        /// <param name="folders">Container folders.</param>
        /// <param name="eventTypes">Event types.</param>
        /// <param name="timeout">Timeout in minutes.</param>
        public PullSubscription(IList<FolderId> folders, IList<EventType> eventTypes, int timeout)
        {
            this.folders = folders;
            this.eventTypes = eventTypes;
            this.timeout = timeout;
        }

        /// <summary>
        /// Initialize a new instance of the PullSubscription object.
        /// </summary>
        /// <param name="folders">Container folders.</param>
        /// <param name="eventTypes">Event types.</param>
        /// <param name="watermark">The previous last event received from Exchange.</param>
        public PullSubscription(IList<FolderId> folders, IList<EventType> eventTypes, string watermark)
        {
            this.folders = folders;
            this.eventTypes = eventTypes;
            this.watermark = watermark;
        }

        /// <summary>
        /// Initialize a new instance of the PullSubscription object.
        /// </summary>
        /// <param name="folders">Container folders.</param>
        /// <param name="eventTypes">Event types.</param>
        /// <param name="timeout">Timeout in minutes.</param>
        /// <param name="watermark">The previous last event received from Exchange.</param>
        public PullSubscription(IList<FolderId> folders, IList<EventType> eventTypes, int timeout, string watermark)
        {
            this.folders = folders;
            this.eventTypes = eventTypes;
            this.timeout = timeout;
            this.watermark = watermark;
        }

        /// <summary>
        /// Builds the request body element by element. FolderIds, EventTypes, Watermark and Timeout
        /// always appear in that order, and the t: prefix assumes the enclosing document declares
        /// it.
        /// </summary>
        internal override string ToXml()
        {
            string eventsString =  "";

            if (subscribeToAllFolders)
            {
                // The attribute is written only when the flag is true. False is expressed by
                // leaving it out.
                eventsString = eventsString + " SubscribeToAllFolders=\"true\"";                
            }

            string xml = "<PullSubscriptionRequest" + eventsString + ">";

            // Both a null list and an empty list skip the wrapper, so an empty FolderIds element
            // is never sent.
            if (folders != null && folders.Count > 0)
            {
                xml = xml + "<t:FolderIds>";

                for (int i = 0; i < folders.Count; i++)
                {
                    // Each folder id writes its own XML, and the list order is kept.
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
                // The watermark is escaped because it comes from the server or the caller and is
                // inserted as element text.
                xml = xml + "<t:Watermark>" + Util.EncodeEscapeCharacters(watermark) + "</t:Watermark>";
            }

            // Clamps the timeout to the range 1 to 1440 minutes (one day); anything else falls
            // back to 1440. Example: 0 or -5 becomes 1440, and 2000 becomes 1440 too, not 1439.
            // The corrected value is written back to the field, so Timeout reads 1440 after
            // serialization.
            if (timeout < 1 || timeout > 1440)
            {
                timeout = 1440;
            }

            xml = xml + "<t:Timeout>"  + timeout + "</t:Timeout>";

            xml = xml + "</PullSubscriptionRequest>";
            
            return xml;            
        }

        /// <summary>
        /// Timeout in minutes.
        /// </summary>
        public int Timeout
        {
            get
            {
                return timeout;
            }
            set
            {
                timeout = value;
            }
        }        
    }
}
