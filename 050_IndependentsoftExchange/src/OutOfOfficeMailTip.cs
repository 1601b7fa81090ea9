/*
 * Holds the out-of-office part of a mail tip: the reply text and an optional time window, read
 * from an EWS OutOfOffice element. Parse hands the shared reader to ReplyBody and TimeDuration for
 * their children. It stops at the OutOfOffice end tag, or immediately when that element is empty.
 */
namespace Independentsoft.Exchange
{
	using System.Xml;
	
	public class OutOfOfficeMailTip
	{
        private ReplyBody replyBody;
        private TimeDuration duration;

		/// <summary>
		/// Both constructors are internal, so instances come only from inside the assembly; the
		/// properties are read-only and stay null when the matching child is absent.
		/// </summary>
		internal OutOfOfficeMailTip()
		{
		}

		internal OutOfOfficeMailTip(XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{
			while(true)
			{
				if(reader.IsStartElement() && reader.LocalName == "ReplyBody" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					replyBody = new ReplyBody(reader, "ReplyBody");
				}
				else if(reader.IsStartElement() && reader.LocalName == "Duration" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{                    
					duration = new TimeDuration(reader, "Duration");
				}
                
				if(reader.LocalName == "OutOfOffice" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{					
					if(reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
					else if(reader.IsEmptyElement)
					{
						return;
					}
				}

				reader.Read();
			}
		}
        
        /// <summary>
        /// Gets the reply body
        /// </summary>
        public ReplyBody ReplyBody
        {
            get
            {
                return replyBody;
            }            
        }

		/// <summary>
		/// Gets duration.
		/// </summary>
		public TimeDuration Duration
		{						
			get 
			{	
				return(duration);			
			}
		}
	}
}
