/*
 * Describes a streaming subscription as a set of folders, or all folders, together with the event
 * types to watch. It turns that into the XML of a StreamingSubscriptionRequest element. The
 * constructors fill the folders, eventTypes and subscribeToAllFolders fields inherited from
 * Subscription, and ToXml serializes them.
 */
namespace Independentsoft.Exchange
{
	public class StreamingSubscription : Subscription
	{
		public StreamingSubscription()
		{
			
		}

		public StreamingSubscription(bool subscribeToAllFolders, Independentsoft.Exchange.EventType eventType)
		{
			this.subscribeToAllFolders = subscribeToAllFolders;
			eventTypes.Add(eventType);
		}

		public StreamingSubscription(bool subscribeToAllFolders, System.Collections.Generic.IList<Independentsoft.Exchange.EventType> eventTypes)
		{
			this.subscribeToAllFolders = subscribeToAllFolders;
			// Stores the caller's list itself, so any later change the caller makes to it shows up
			// in ToXml.
			this.eventTypes = eventTypes;
		}

		public StreamingSubscription(Independentsoft.Exchange.FolderId folderId, Independentsoft.Exchange.EventType eventType)
		{
			this.folders.Add(folderId);
			this.eventTypes.Add(eventType);
		}

		public StreamingSubscription(Independentsoft.Exchange.FolderId folderId, System.Collections.Generic.IList<Independentsoft.Exchange.EventType> eventTypes)
		{
			this.folders.Add(folderId);
			this.eventTypes = eventTypes;
		}

		public StreamingSubscription(Independentsoft.Exchange.StandardFolder standardFolder, Independentsoft.Exchange.EventType eventType)
		{
			this.folders.Add(new StandardFolderId(standardFolder));
			this.eventTypes.Add(eventType);
		}

		public StreamingSubscription(Independentsoft.Exchange.StandardFolder standardFolder, System.Collections.Generic.IList<Independentsoft.Exchange.EventType> eventTypes)
		{
			this.folders.Add(new StandardFolderId(standardFolder));
			this.eventTypes = eventTypes;
		}

		public StreamingSubscription(System.Collections.Generic.IList<Independentsoft.Exchange.FolderId> folders, System.Collections.Generic.IList<Independentsoft.Exchange.EventType> eventTypes)
		{
			this.folders =folders ;
			this.eventTypes = eventTypes;
		}

		/// <summary>
		/// Example: with subscribeToAllFolders true, no folders and one event type, the result is
		/// &lt;StreamingSubscriptionRequest
		/// SubscribeToAllFolders="true"&gt;&lt;t:EventTypes&gt;&lt;t:EventType&gt;…&lt;/t:EventType&gt;&lt;/t:EventTypes&gt;&lt;/StreamingSubscriptionRequest&gt;.
		/// The t: prefix is not declared here, so the enclosing request must bind it.
		/// </summary>
		internal override string ToXml()
		{
			string subscribeToAllFoldersString = "";

			if(subscribeToAllFolders)
			{
				subscribeToAllFoldersString = " SubscribeToAllFolders=\"true\"";
			}

			string soapRequest = "<StreamingSubscriptionRequest" + subscribeToAllFoldersString + ">";

			// A null or empty folder list leaves out the FolderIds element entirely instead of
			// writing an empty one.
			if(folders != null && folders.Count > 0)
			{
				soapRequest += "<t:FolderIds>";
				
				for(int i = 0; i < folders.Count; i++)
				{
					soapRequest += folders[i].ToXml();
				}

				soapRequest += "</t:FolderIds>";
			}

			if(eventTypes != null && eventTypes.Count > 0)
			{
				soapRequest += "<t:EventTypes>";
				
				for(int i = 0; i < eventTypes.Count; i++)
				{
					// EnumUtil maps each enum value to its element text; the event types are
					// written in list order.
					soapRequest += "<t:EventType>" + EnumUtil.ParseEventType(eventTypes[i]) + "</t:EventType>";
				}

				soapRequest += "</t:EventTypes>";
			}
			
			soapRequest += "</StreamingSubscriptionRequest>";

			return soapRequest;
		}
	}	
}
