using System.Collections.Generic;
namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents the notification registration for notification events.
	/// </summary>
    public abstract class Subscription
    {
        /// <summary>
        /// These fields are internal so that subclasses and parsers in this assembly can set them
        /// directly, bypassing the read-only list properties.
        /// </summary>
        internal IList<FolderId> folders = new List<FolderId>();
        /// <summary>
        /// Represents the folders for which subscription is registered.
        /// </summary>
        public IList<FolderId> Folders
        {
            get { return folders; }
        }
        internal IList<EventType> eventTypes = new List<EventType>();
        /// <summary>
        /// Represents the events for which the client is interested in being notified.
        /// </summary>
        public IList<EventType> EventTypes
        {
            get { return eventTypes; }
        }
        /// <summary>
        /// A time stamp or an event Id. This is sent in the response to an earlier request to get status events.
        /// </summary>
        internal string watermark;
        /// <summary>
        /// Represents the last known status event returned from GetEvents.
        /// </summary>
        public string Watermark
        {
            get { return watermark; }
            set { watermark = value; }
        }
        /// <summary>
        /// When it is true, the Folders list presumably goes unused, but that depends on each
        /// subclass's ToXml.
        /// </summary>
        internal bool subscribeToAllFolders;
        /// <summary>
        /// If true, subscription is to events on all folders in the store.
        /// </summary>
        public bool SubscribeToAllFolders
        {
            get { return subscribeToAllFolders; }
            set { subscribeToAllFolders = value; }
        }
        internal abstract string ToXml();

        protected Subscription()
        {
        }
    }
}
