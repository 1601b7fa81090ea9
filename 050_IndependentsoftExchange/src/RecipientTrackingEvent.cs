/*
 * Fills one recipient's message tracking event from an XML reader. The internal reader constructor
 * calls Parse, which walks the nodes until the closing RecipientTrackingEvent element and stores
 * each known child it finds in the type namespace. Values are read-only once parsed. Absent
 * elements leave defaults, such as Delivered for the event description, false for the two
 * recipient flags and an empty EventData list. A nested loop gathers the String children of
 * EventData before the outer loop resumes.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents a recipient tracking event in message tracking report.
    /// </summary>	
    public class RecipientTrackingEvent
    {
        private DateTime date;
        private Mailbox recipient;
        private MessageTrackingDeliveryStatus deliveryStatus;
        /// <summary>
        /// This default stays when the EventDescription element is missing or empty, since Parse
        /// only overwrites it for non-empty text.
        /// </summary>
        private MessageTrackingEventDescription eventDescription = MessageTrackingEventDescription.Delivered;
        /// <summary>
        /// The list is created up front, so EventData is never null and Parse can append without a
        /// check. The getter returns this same list, so callers see and can change the stored
        /// values.
        /// </summary>
        private IList<string> eventDataList = new List<string>();
        private string server;
        private string internalId;
        private bool bccRecipient;
        private bool hiddenRecipient;
        private string uniquePathId;

        /// <summary>
        /// Leaves every field at its initializer or its type default.
        /// </summary>
        internal RecipientTrackingEvent() 
        {
        }

        internal RecipientTrackingEvent(XmlTextReader reader) 
        {
            Parse(reader);
        }

        private void Parse(XmlTextReader reader) 
        {    
            while(true) 
            {				
                if(reader.IsStartElement() && reader.LocalName == "Date" && reader.NamespaceURI == Message.TypeNamespace)
                {							
                    string val = reader.ReadString();                
                    // The text goes to Util.ParseDateTime with no empty-text check, unlike the
                    // enum and boolean elements below.
                    date = Util.ParseDateTime(val);
                }				
                else if(reader.IsStartElement() && reader.LocalName == "Recipient" && reader.NamespaceURI == Message.TypeNamespace)
                {			
                    recipient = new Mailbox(reader, "Recipient");
                }				
                else if(reader.IsStartElement() && reader.LocalName == "DeliveryStatus" && reader.NamespaceURI == Message.TypeNamespace)
                {	
                    string val = reader.ReadString();

                    // Empty text keeps the enum's default, the member with value zero.
                    if(val != null && val.Length > 0)
                    {
                        deliveryStatus = EnumUtil.ParseMessageTrackingDeliveryStatus(val);
                    }
                }				
                else if(reader.IsStartElement() && reader.LocalName == "EventDescription" && reader.NamespaceURI == Message.TypeNamespace)
                {	
                    string val = reader.ReadString();

                    if(val != null && val.Length > 0)
                    {
                        eventDescription = EnumUtil.ParseMessageTrackingEventDescription(val);
                    }
                }				
                else if(reader.IsStartElement() && reader.LocalName == "EventData" && reader.NamespaceURI == Message.TypeNamespace)
                {   
                    // The inner loop stays inside EventData and adds the text of each String child
                    // in document order. For two String children with text A and B, the list
                    // becomes A, B.
                    while(true)
                    {
			            if(reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == Message.TypeNamespace)
			            {						
                            string tmpVal = reader.ReadString();                            
			                eventDataList.Add(tmpVal);                            
                        }

                        // Stops at the EventData end tag, or at once on a self-closing EventData,
                        // which has no children and no end tag.
                        if((reader.LocalName == "EventData" && reader.NamespaceURI == Message.TypeNamespace) && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }        
                
                        reader.Read();
                    }
                }
                else if(reader.IsStartElement() && reader.LocalName == "Server" && reader.NamespaceURI == Message.TypeNamespace)
                {							
                    // Server, InternalId and UniquePathId take the raw text, so an empty element
                    // gives an empty string, while a missing one leaves null.
                    server = reader.ReadString();
                }
                else if(reader.IsStartElement() && reader.LocalName == "InternalId" && reader.NamespaceURI == Message.TypeNamespace)
                {							
                    internalId = reader.ReadString();
                }				
                else if (reader.IsStartElement() && reader.LocalName == "BccRecipient" && reader.NamespaceURI == Message.TypeNamespace)
                {
                    string val = reader.ReadString();

                    if (val != null && val.Length > 0)
                    {
                        // bool.Parse accepts true or false in any letter case and throws
                        // FormatException on other text, which ends parsing of this event.
                        bccRecipient = bool.Parse(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "HiddenRecipient" && reader.NamespaceURI == Message.TypeNamespace)
                {
                    string val = reader.ReadString();

                    if (val != null && val.Length > 0)
                    {
                        hiddenRecipient = bool.Parse(val);
                    }
                }
                else if(reader.IsStartElement() && reader.LocalName == "UniquePathId" && reader.NamespaceURI == Message.TypeNamespace)
                {							
                    uniquePathId = reader.ReadString();
                }

                // This test runs for every node, including ones just handled above, to find the
                // end of this event.
                if(reader.LocalName == "RecipientTrackingEvent" && reader.NamespaceURI == Message.TypeNamespace)
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
				        break;
                    }
                    else if (reader.IsEmptyElement)
                    {
                        // A self-closing RecipientTrackingEvent has no end tag, so returning here
                        // avoids reading on into the next sibling or the parent.
                        return;
                    }
			    }
			
                reader.Read();
            }
        }

        /// <summary>
        /// Event date.
        /// </summary>
        public DateTime Date
        {
            get
            {
                return date;
            }
        }

        /// <summary>
        /// Event recipient.
        /// </summary>
        public Mailbox Recipient
        {
            get
            {
                return recipient;
            }
        }

        /// <summary>
        /// Message tracking delivery status.
        /// </summary>
        public MessageTrackingDeliveryStatus DeliveryStatus
        {
            get
            {
                return deliveryStatus;
            }
        }

        /// <summary>
        /// Message tracking event description type.
        /// </summary>
        public MessageTrackingEventDescription EventDescription
        {
            get
            {
                return eventDescription;
            }
        }

        /// <summary>
        /// Message tracking event data collection.
        /// </summary>
        public IList<string> EventData
        {
            get
            {
                // Returns the live list filled by Parse, not a copy.
                return eventDataList;
            }
        }

        /// <summary>
        /// The Exchange server name.
        /// </summary>
        public string Server
        {
            get
            {
                return server;
            }
        }

        /// <summary>
        /// The internal Exchange server label.
        /// </summary>
        public string InternalId
        {
            get
            {
                return internalId;
            }
        }
        
        /// <summary>
        /// true if the recipient is a blind carbon copy (BCC) recipient and the value of the Recipient element is not available to the requester; otherwise, false.
        /// </summary>
        public bool BccRecipient
        {
            get
            {
                return bccRecipient; 
            }
        }

        /// <summary>
        /// true if the recipient is hidden (the value of the Recipient element is not available to the requester); otherwise, false.
        /// </summary>
        public bool HiddenRecipient
        {
            get
            {
                return hiddenRecipient;
            }
        }

        /// <summary>
        /// Part of an event ID.
        /// </summary>
        public string UniquePathId
        {
            get
            {
                return uniquePathId;
            }
        }        
    }
}
