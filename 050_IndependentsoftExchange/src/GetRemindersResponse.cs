/*
 * Builds a reminders result from the XML reply stream handed to the internal constructor. Parse
 * walks the stream forward once with a single reader. Status elements and ServerVersionInfo fill
 * inherited fields wherever they appear. Every Reminder element in the types namespace found
 * inside the Reminders container becomes a Reminder object, added in document order to the list
 * returned by Reminders.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
	public class GetRemindersResponse : Response
	{
		/// <summary>
		/// Items are appended in reply order; a second Reminders container would add to the same
		/// list rather than replace it.
		/// </summary>
		private IList<Reminder> reminders = new List<Reminder>();

		/// <summary>
		/// Private so a response can't exist without a parsed stream.
		/// </summary>
		private GetRemindersResponse()
		{
			
		}

		/// <summary>
		/// The constructor does all the work, so XmlException from bad input surfaces to whoever
		/// creates the response.
		/// </summary>
		internal GetRemindersResponse(Stream stream)
		{
			Parse(stream);
		}

		private void Parse(Stream stream)
		{
			XmlTextReader reader = new XmlTextReader(stream);
			// External DTDs and entities referenced by the reply are not resolved.
			reader.XmlResolver = null;

			// Each pass tests the current node against every expected element; nodes that match
			// nothing are skipped by the next Read.
			while (reader.Read())
			{
				if (reader.IsStartElement() && reader.LocalName == "ServerVersionInfo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					serverVersionInfo = new ServerVersionInfo(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "GetRemindersResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					String responseClass = reader.GetAttribute("ResponseClass");

					// When ResponseClass is absent or empty, the inherited class value is kept as
					// it was.
					if (responseClass != null && responseClass.Length > 0)
					{
                        this.responseClass = EnumUtil.ParseResponseClass(responseClass);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					message = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					string responseCode = reader.ReadString();
                    this.responseCode = EnumUtil.ParseResponseCode(responseCode);
				}
				else if (reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					descriptiveLinkKey = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					// The MessageXml content is stored as its raw inner markup string.
					xmlMessage = reader.ReadInnerXml();
				}				
				else if (reader.IsStartElement() && reader.LocalName == "Reminders" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					// The loop begins on the Reminders start tag itself. That tag fails the item
					// test, so a self-closed <Reminders/> is caught by the end check on the first
					// pass.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "Reminder" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							// The Reminder constructor consumes its element from the shared reader
							// before the end check runs.
							Reminder reminder = new Reminder(reader);
							reminders.Add(reminder);
						}

						// The loop ends on the container's closing tag, or right away for an empty
						// container; the outer Read then moves past it.
						if (reader.LocalName == "Reminders" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}				
			}
		}

		/// <summary>
		/// Callers get the live list, so edits to it change this response.
		/// </summary>
		public IList<Reminder> Reminders
		{
			get
			{
				return reminders;
			}
		}
	}		
}
