/*
 * Pairs a Mailbox with the list of attribution strings attached to it, read from XML. Parse hands
 * the Value element to the Mailbox parser, which reads up to Value's end element. An inner loop
 * collects the text of each Attribution until Attributions ends or is empty. The outer loop stops
 * at the EmailAddressAttributedValue end element, or returns at once when that element is empty.
 */
using System.Xml;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
	/// <summary>
    /// Represents the attributed value of an email address property. 
    /// </summary>
    public class MailboxAttributedValue
    {
        private Mailbox value;
        /// <summary>
        /// The list is created at declaration, so Attributions is never null even when the XML has
        /// no attributions. Parse appends entries in document order.
        /// </summary>
        private IList<string> attributions = new List<string>();

		/// <summary>
        /// Gets the email address.
        /// </summary>
        public Mailbox Value
        {
            get { return value; }
        }

		/// <summary>
        /// Gets the attributed value of an email address property. 
        /// </summary>
        public IList<string> Attributions
        {
            get { return attributions; }
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="MailboxAttributedValue"/> class.
		/// </summary>
		public MailboxAttributedValue()
		{
		}

		internal MailboxAttributedValue(XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
        {
            while (true)
            {                        
                if (reader.IsStartElement() && reader.LocalName == "Value" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Passing "Value" makes the Mailbox parser stop on Value's end element. The
                    // checks below then see that node before the next Read.
                    value = new Mailbox(reader, "Value");
                }
                else if (reader.IsStartElement() && reader.LocalName == "Attributions" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Attribution" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            // An empty Attribution element adds an empty string, not null.
                            string attribution = reader.ReadString();
                            attributions.Add(attribution);                            
                        }

                        if (reader.LocalName == "Attributions" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            if (reader.NodeType == XmlNodeType.EndElement)
                            {
                                break;
                            }

                            // The inner loop uses break instead of return, so outer parsing
                            // continues after Attributions, whether it ends or is empty.
                            if (reader.IsEmptyElement)
                            {
                                break;
                            }
                        }

                        reader.Read();
                    }
                }
                               
                // The stop check uses the element name EmailAddressAttributedValue, not the class
                // name. The reader is left on that end element.
                if (reader.LocalName == "EmailAddressAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }

                    if (reader.IsEmptyElement)
                    {
                        return;
                    }
                }

                reader.Read();
            }
        }
	}
}
