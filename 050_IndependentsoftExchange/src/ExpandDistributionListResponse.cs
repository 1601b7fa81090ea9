using System.Xml;
using System.IO;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represent a response containing the results of an ExpandDistributionList operation.
	/// </summary>
	public class ExpandDistributionListResponse : Response
	{
		private int indexedPagingOffset = 0;
		private int numeratorOffset = 0;
		private int absoluteDenominator = 0;
		private bool includesLastItemInRange = false;
		private int totalItemsInView = 0;
		private IList<Mailbox> mailboxes = new List<Mailbox>();

		private ExpandDistributionListResponse()
		{
		}

		internal ExpandDistributionListResponse(Stream stream)
		{
			Parse(stream);
		}

		/// <summary>
		/// Reads the whole reply stream, so the server version element is picked up wherever it
		/// appears.
		/// </summary>
		private void Parse(Stream stream)
		{
			XmlTextReader reader = new XmlTextReader(stream);
			// With no resolver, the reader does not fetch external entities or DTDs named in the
			// server reply.
			reader.XmlResolver = null;

			while(reader.Read())
			{
				if(reader.IsStartElement() && reader.LocalName == "ServerVersionInfo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					serverVersionInfo = new ServerVersionInfo(reader);
				}
				else if(reader.IsStartElement() && reader.LocalName == "ExpandDLResponseMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					string responseClassString = reader.GetAttribute("ResponseClass");

					// A missing or empty attribute leaves the inherited response class unchanged.
					if(responseClassString != null && responseClassString.Length > 0)
					{
						responseClass = EnumUtil.ParseResponseClass(responseClassString);
					}

					// Walks node by node until the end of ExpandDLResponseMessage; the end test
					// below also stops on an empty element, which has no end tag.
					while(true)
					{
						if(reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							message = reader.ReadString();
						}
						else if(reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							string responseCodeString = reader.ReadString();
							responseCode = EnumUtil.ParseResponseCode(responseCodeString);
						}
						else if(reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							descriptiveLinkKey = reader.ReadString();
						}
						else if(reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							xmlMessage = reader.ReadInnerXml();
						}
						else if(reader.IsStartElement() && reader.LocalName == "DLExpansion" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							// Each paging attribute is optional; absent or empty ones keep their
							// default of 0 or false, while a present but non-numeric value makes
							// int.Parse or bool.Parse throw.
							string indexedPagingOffsetString = reader.GetAttribute("IndexedPagingOffset");
							string numeratorOffsetString = reader.GetAttribute("NumeratorOffset");
							string absoluteDenominatorString = reader.GetAttribute("AbsoluteDenominator");
							string includesLastItemInRangeString = reader.GetAttribute("IncludesLastItemInRange");
							string totalItemsInViewString = reader.GetAttribute("TotalItemsInView");

							if(indexedPagingOffsetString != null && indexedPagingOffsetString.Length > 0)
							{
								indexedPagingOffset = int.Parse(indexedPagingOffsetString);
							}

							if(numeratorOffsetString != null && numeratorOffsetString.Length > 0)
							{
								numeratorOffset = int.Parse(numeratorOffsetString);
							}

							if(absoluteDenominatorString != null && absoluteDenominatorString.Length > 0)
							{
								absoluteDenominator = int.Parse(absoluteDenominatorString);
							}

							if(includesLastItemInRangeString != null && includesLastItemInRangeString.Length > 0)
							{
								// bool.Parse ignores case, so "true" and "True" both give true.
								includesLastItemInRange = bool.Parse(includesLastItemInRangeString);
							}

							if(totalItemsInViewString != null && totalItemsInViewString.Length > 0)
							{
								totalItemsInView = int.Parse(totalItemsInViewString);
							}

							// Collects every Mailbox until DLExpansion closes, in document order;
							// an empty DLExpansion leaves the list empty.
							while(true)
							{
								if(reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
								{
									Mailbox mailbox = new Mailbox(reader);
									mailboxes.Add(mailbox);
								}

								if(reader.LocalName == "DLExpansion" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
								{
									break;
								}

								reader.Read();
							}
						}

						// This test must come after the DLExpansion handling so the loop stops
						// exactly on the end of the response message and does not read past it.
						if(reader.LocalName == "ExpandDLResponseMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
			}
		}

		/// <summary>
		/// Indicates which member of the DL appears first in the view.
		/// </summary>
		public int IndexedPagingOffset 
		{ 
			get
			{
				return indexedPagingOffset;
			}
		}

		/// <summary>
		/// Used in conjunction with AbsoluteDenominator to represent the starting point of the delivery list that was returned in the response. 
		/// The value contains the percentage of the delivery list that was skipped.
		/// </summary>
		public int NumeratorOffset 
		{ 
			get
			{
				return numeratorOffset;
			}
		}

		/// <summary>
		/// This value will always be 100. Used in conjunction with the numerator value of the NumeratorOffset attribute to represent the starting point of the DL that was returned in the response. 
		/// The value contains the percentage of the delivery list that was skipped.
		/// </summary>
		public int AbsoluteDenominator 
		{ 
			get
			{
				return absoluteDenominator;
			}
		}	

		/// <summary>
		/// Indicates whether the final DL in the set is the responding server.
		/// </summary>
		public bool IncludesLastItemInRange 
		{ 
			get
			{
				return includesLastItemInRange;
			}
		}
		
		/// <summary>
		/// Indicates the total number of members contained in the DL.
		/// </summary>
		public int TotalItemsInView 
		{ 
			get
			{
				return totalItemsInView;
			}
		}	
		
		/// <summary>
		/// The list of delivery list members.
		/// </summary>
		public IList<Mailbox> Mailboxes 
		{ 
			get
			{
				return mailboxes;
			}
		}
	}
}
