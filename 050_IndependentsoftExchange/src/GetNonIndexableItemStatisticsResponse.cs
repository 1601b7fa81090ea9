/*
 * Turns the XML reply to a non-indexable item statistics request into an object. The internal
 * constructor hands the stream to Parse, which walks it with one forward-only reader. Status
 * values inherited from Response are filled from messages-namespace elements wherever they occur
 * in the reply. Each NonIndexableItemStatistic found inside the statistics container is built from
 * the same reader and appended to the list that Statistics exposes.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
	public class GetNonIndexableItemStatisticsResponse : Response
	{
		/// <summary>
		/// Starts empty and only grows during Parse; a reply with no container, or an empty one,
		/// leaves zero entries.
		/// </summary>
		private IList<NonIndexableItemStatistic> statistics = new List<NonIndexableItemStatistic>();

		/// <summary>
		/// Being private, it keeps outside code from creating an instance that was never filled
		/// from a stream.
		/// </summary>
		private GetNonIndexableItemStatisticsResponse()
		{
			
		}

		/// <summary>
		/// Parsing happens in the constructor, so the object is complete when it returns; malformed
		/// XML raises XmlException out of here.
		/// </summary>
		internal GetNonIndexableItemStatisticsResponse(Stream stream)
		{
			Parse(stream);
		}

		private void Parse(Stream stream)
		{
			XmlTextReader reader = new XmlTextReader(stream);
			// With no resolver, external DTDs or entities named in the reply are not fetched.
			reader.XmlResolver = null;

			// Elements are matched on both local name and namespace. The container and status
			// elements use the messages namespace, while ServerVersionInfo and the items use the
			// types namespace.
			while (reader.Read())
			{
				if (reader.IsStartElement() && reader.LocalName == "ServerVersionInfo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					serverVersionInfo = new ServerVersionInfo(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "GetNonIndexableItemStatisticsResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					// Only the ResponseClass attribute is taken here; the child status elements
					// are picked up by later passes of this same loop. A missing or empty
					// attribute leaves the inherited value unchanged.
					String responseClass = reader.GetAttribute("ResponseClass");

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
					// ReadInnerXml keeps the child markup as raw text instead of parsing it into
					// fields.
					xmlMessage = reader.ReadInnerXml();
				}				
				else if (reader.IsStartElement() && reader.LocalName == "NonIndexableItemStatistics" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					// The first pass sits on the container's own start tag, which fails the item
					// test and goes straight to the end check, so an empty container breaks at
					// once.
					while (true)
					{
						// The statistic constructor reads from the shared reader, so the end check
						// below sees wherever it left the reader.
						if (reader.IsStartElement() && reader.LocalName == "NonIndexableItemStatistic" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							NonIndexableItemStatistic statistic = new NonIndexableItemStatistic(reader);
							statistics.Add(statistic);
						}

						// A closing tag or a self-closed container ends the loop; the outer loop's
						// Read then steps past it.
						if (reader.LocalName == "NonIndexableItemStatistics" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}				
			}
		}

		/// <summary>
		/// Returns the list itself, not a copy, so changes made by a caller show up in this
		/// response.
		/// </summary>
		public IList<NonIndexableItemStatistic> Statistics
		{
			get
			{
				return statistics;
			}
		}
	}		
}
