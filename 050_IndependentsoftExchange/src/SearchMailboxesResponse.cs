/*
 * Turns the XML body of a search-mailboxes reply into read-only results. Parse opens an
 * XmlTextReader on the stream and reads node by node to the end of the stream. It matches status
 * elements in the m namespace and result elements in the t namespace wherever they appear. Each
 * list container, such as Items or FailedMailboxes, is handled by an inner loop that adds one
 * object per child element until the container's end tag. Every list starts empty and is only ever
 * added to, so the getters never return null, and counts stay 0 when their elements are absent or
 * empty.
 */
using System;
using System.Xml;
using System.IO;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
	public class SearchMailboxesResponse : Response
	{
		/// <summary>
		/// Totals filled from ItemCount, Size, PageItemCount and PageItemSize; each stays 0 when
		/// its element is missing or empty.
		/// </summary>
		private int itemCount;
		private long size;
		private int pageItemCount;
		private int pageItemSize;

        private IList<MailboxQuery> mailboxQueries = new List<MailboxQuery>();
        /// <summary>
        /// Remains PreviewOnly unless a ResultType element is present in the reply.
        /// </summary>
        private SearchResultType resultType = SearchResultType.PreviewOnly;
        private IList<KeywordStatisticsSearchResult> keywordStatisticsSearchResults = new List<KeywordStatisticsSearchResult>();
        private IList<PreviewItem> items = new List<PreviewItem>();
        private IList<FailedMailbox> failedMailboxes = new List<FailedMailbox>();
        private IList<RefinerItem> refiners = new List<RefinerItem>();
        private IList<MailboxStatisticsItem> mailboxStatisticsItems = new List<MailboxStatisticsItem>();

        /// <summary>
        /// Kept private so that a response is created only by parsing a stream.
        /// </summary>
        private SearchMailboxesResponse()
		{
		}

        internal SearchMailboxesResponse(Stream stream)
		{
			Parse(stream);
		}

        /// <summary>
        /// Returns the list itself, so changes made by a caller are visible to later readers of
        /// this property.
        /// </summary>
        public IList<MailboxQuery> MailboxQueries
        {
            get { return mailboxQueries; }
        }

        public SearchResultType ResultType
        { 
            get{ return resultType;}
        }

        public int ItemCount
		{
			get{return itemCount;}
		}

        public long Size
		{
			get{return size;}
		}

		public int PageItemCount
		{
			get{return pageItemCount;}
		}

		public int PageItemSize
		{
			get{return pageItemSize;}
		}

        public IList<KeywordStatisticsSearchResult> KeywordStatisticsSearchResults
        {
            get { return keywordStatisticsSearchResults; }
        }

        public IList<PreviewItem> Items
        {
            get { return items; }
        }

        public IList<FailedMailbox> FailedMailboxes
        {
            get { return failedMailboxes; }
        }

        public IList<RefinerItem> Refiners
        {
            get { return refiners; }
        }

        public IList<MailboxStatisticsItem> MailboxStatisticsItems
        {
            get { return mailboxStatisticsItems; }
        }

		private void Parse(Stream stream)
		{			
			// The reader is created on the caller's stream and is not closed here.
			XmlTextReader reader = new XmlTextReader(stream);
			// With no resolver, external resources referenced by the document, such as DTDs, are
			// not fetched.
			reader.XmlResolver = null;

			// The loop ends only when Read returns false at the end of the stream, so matching is
			// not limited to the inside of the SearchMailboxesResponse element.
			while(reader.Read())
			{
                if (reader.IsStartElement() && reader.LocalName == "ServerVersionInfo" && reader.NamespaceURI == Namespace.t)
				{
					this.serverVersionInfo = new ServerVersionInfo(reader);
				}
                else if (reader.IsStartElement() && reader.LocalName == "SearchMailboxesResponse" && reader.NamespaceURI == Namespace.m)
				{
					// ResponseClass is read as an attribute while the reader is still on the start
					// element; if it is missing or empty, the inherited field keeps its value.
					string responseClass = reader.GetAttribute("ResponseClass");
					
					if(responseClass != null && responseClass.Length > 0)
					{
						this.responseClass = EnumUtil.ParseResponseClass(responseClass);
					}
				}
                else if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == Namespace.m)
				{
					this.message = reader.ReadString();
				}
                else if (reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == Namespace.m)
				{
					string code = reader.ReadString();

					// The code text is passed on even when empty; no length check is made first.
					this.responseCode = EnumUtil.ParseResponseCode(code);
				}
                else if (reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == Namespace.m)
				{
					this.descriptiveLinkKey = reader.ReadString();
				}
                else if (reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == Namespace.m)
				{
					// ReadInnerXml keeps the element's children as raw markup instead of text.
					this.xmlMessage = reader.ReadInnerXml();
				}
                else if (reader.IsStartElement() && reader.LocalName == "SearchQueries" && reader.NamespaceURI == Namespace.t)
                {
                    // The inner loop starts on the SearchQueries start element. That node is not a
                    // MailboxQuery, so the end test runs first: a self-closing container breaks at
                    // once, and otherwise the loop reads on. It breaks on the container's end tag,
                    // and the outer Read then moves past it.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "MailboxQuery" && reader.NamespaceURI == Namespace.t)
                        {
                            // MailboxQuery is given the reader on its own start element and
                            // consumes that element; the loop then checks whether the reader has
                            // reached the container end.
                            MailboxQuery item = new MailboxQuery(reader);
                            this.mailboxQueries.Add(item);
                        }

                        if (reader.LocalName == "SearchQueries" && reader.NamespaceURI == Namespace.t)
                        {
                            if (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement)
                            {
                                break;
                            }
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ResultType" && reader.NamespaceURI == Namespace.t)
                {
                    // The text is passed to EnumUtil.ParseSearchResultType as read, with no empty
                    // check.
                    string result = reader.ReadString();

                    this.resultType = EnumUtil.ParseSearchResultType(result);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ItemCount" && reader.NamespaceURI == Namespace.t)
                {
                    string count = reader.ReadString();

                    if (count != null && count.Length > 0)
                    {
                        // Non-numeric text throws FormatException, which ends the whole parse.
                        this.itemCount = Int32.Parse(count);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Size" && reader.NamespaceURI == Namespace.t)
                {
                    // This local shadows the size field, so the assignment below goes through
                    // this.size.
                    string size = reader.ReadString();

                    if (size != null && size.Length > 0)
                    {
                        this.size = Int64.Parse(size);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "PageItemCount" && reader.NamespaceURI == Namespace.t)
                {
                    string count = reader.ReadString();

                    if (count != null && count.Length > 0)
                    {
                        this.pageItemCount = Int32.Parse(count);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "PageItemSize" && reader.NamespaceURI == Namespace.t)
                {
                    string size = reader.ReadString();

                    if (size != null && size.Length > 0)
                    {
                        // Parsed as Int32, unlike Size; a value above 2147483647 throws
                        // OverflowException.
                        this.pageItemSize = Int32.Parse(size);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "KeywordStats" && reader.NamespaceURI == Namespace.t)
                {
                    // Collects one KeywordStatisticsSearchResult per KeywordStat child, in
                    // document order.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "KeywordStat" && reader.NamespaceURI == Namespace.t)
                        {
                            KeywordStatisticsSearchResult item = new KeywordStatisticsSearchResult(reader);
                            this.keywordStatisticsSearchResults.Add(item);
                        }

                        if (reader.LocalName == "KeywordStats" && reader.NamespaceURI == Namespace.t)
                        {
                            if (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement)
                            {
                                break;
                            }
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Items" && reader.NamespaceURI == Namespace.t)
                {
                    while (true)
                    {
                        // In the XML each item is a SearchPreviewItem; each one becomes a
                        // PreviewItem in items.
                        if (reader.IsStartElement() && reader.LocalName == "SearchPreviewItem" && reader.NamespaceURI == Namespace.t)
                        {
                            PreviewItem item = new PreviewItem(reader);
                            this.items.Add(item);
                        }

                        if (reader.LocalName == "Items" && reader.NamespaceURI == Namespace.t)
                        {
                            if (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement)
                            {
                                break;
                            }
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "FailedMailboxes" && reader.NamespaceURI == Namespace.t)
                {
                    // Mailboxes that could not be searched are collected here; their presence does
                    // not change responseClass.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "FailedMailbox" && reader.NamespaceURI == Namespace.t)
                        {
                            FailedMailbox item = new FailedMailbox(reader);
                            this.failedMailboxes.Add(item);
                        }

                        if (reader.LocalName == "FailedMailboxes" && reader.NamespaceURI == Namespace.t)
                        {
                            if (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement)
                            {
                                break;
                            }
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Refiners" && reader.NamespaceURI == Namespace.t)
                {
                    // Each Refiner child becomes one RefinerItem.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Refiner" && reader.NamespaceURI == Namespace.t)
                        {
                            RefinerItem item = new RefinerItem(reader);
                            this.refiners.Add(item);
                        }

                        if (reader.LocalName == "Refiners" && reader.NamespaceURI == Namespace.t)
                        {
                            if (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement)
                            {
                                break;
                            }
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "MailboxStats" && reader.NamespaceURI == Namespace.t)
                {
                    // Each MailboxStat child becomes one MailboxStatisticsItem; an empty or
                    // self-closing MailboxStats leaves the list empty.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "MailboxStat" && reader.NamespaceURI == Namespace.t)
                        {
                            MailboxStatisticsItem item = new MailboxStatisticsItem(reader);
                            this.mailboxStatisticsItems.Add(item);
                        }

                        if (reader.LocalName == "MailboxStats" && reader.NamespaceURI == Namespace.t)
                        {
                            if (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement)
                            {
                                break;
                            }
                        }

                        reader.Read();
                    }
                }
            }
		}
	}
}
