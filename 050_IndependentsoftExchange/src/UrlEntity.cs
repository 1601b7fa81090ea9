/*
 * Holds one URL found in an item, parsed from a UrlEntity element in the types namespace. The
 * reader constructor walks the Position and Url children until the element's end tag, or stops at
 * once on a self-closing tag. Both values are read-only after parsing, and ToString yields the URL
 * itself.
 */
using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents the url found in the item.
	/// </summary>
	public class UrlEntity
	{
		/// <summary>
		/// Stays Other when the element has no Position child or an empty one.
		/// </summary>
		private Position position = Position.Other;

        /// <summary>
        /// Null when no Url child was read.
        /// </summary>
        private string url;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public UrlEntity()
        {
        }

        internal UrlEntity(XmlTextReader reader)
        {
            Parse(reader);
        }

        /// <summary>
        /// The reader must already be on the UrlEntity start tag; on return it sits on that
        /// element's end tag, or on the self-closing start tag.
        /// </summary>
        private void Parse(XmlTextReader reader)
        {
            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "Position" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string positionString = reader.ReadString();

                    if (positionString != null && positionString.Length > 0)
                    {
                        position = EnumUtil.ParsePosition(positionString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Url" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    url = reader.ReadString();
                }

                if (reader.LocalName == "UrlEntity" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }

                    if (reader.IsEmptyElement == true)
                    {
                        break;
                    }
                }

                reader.Read();
            }
        }

        /// <summary>
        /// Returns the url of the current UrlEntity.
        /// </summary>
        /// <returns>The url of the current UrlEntity</returns>
        public override string ToString()
        {
            if (url != null)
            {
                return url;
            }

            // Without a URL this falls back to Object.ToString, which yields the type's full name.
            return base.ToString();
        }

		/// <summary>
		/// Gets the position in the HTML body.
		/// </summary>
		public Position Position 
		{
            get
            {
                return position;
            }
		}

		/// <summary>
		/// Gets the value of url.
		/// </summary>
		public string Url 
		{
            get
            {
                return url;
            }
		}
	}
}
