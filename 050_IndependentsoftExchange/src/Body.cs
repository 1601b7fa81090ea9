using System;
using System.Xml;
using System.Xml.Schema;
using System.Security;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents blocks of text in the body of item. 
	/// </summary>
	public class Body
	{
		private string   text;
		/// <summary>
		/// Defaults to plain text when no BodyType is given.
		/// </summary>
		private BodyType type         = BodyType.Text;
		private bool     isTruncated;
		
		/// <summary>
		/// Creates a new Body object.
		/// </summary>
		public Body()
		{
			
		}

		/// <summary>
		/// Creates a new Body object.
		/// </summary>
		/// <param name="text">The text in the message body.</param>
		public Body(string text)
		{
			this.text = text;
		}

		/// <summary>
		/// Creates a new Body object.
		/// </summary>
		/// <param name="type">The body type: HTML, RTF, or plain text.</param>
		public Body(BodyType type)
		{
			this.type = type;
		}

		/// <summary>
		/// Creates a new Body object.
		/// </summary>
		/// <param name="text">The text in the message body.</param>
		/// <param name="type">The body type: HTML, RTF, or plain text.</param>
		public Body(string text, BodyType type)
		{
			this.text = text;
			this.type = type;
		}

		/// <summary>
		/// Creates a new Body object.
		/// </summary>
		/// <param name="text">The text in the message body.</param>
		/// <param name="type">The body type: HTML, RTF, or plain text.</param>
		/// <param name="isTruncated">Indicates whether the text in the Text property is to be truncated.</param>
		public Body(string text, BodyType type, bool isTruncated)
		{
			this.text = text;
			this.type = type;
			this.isTruncated = isTruncated;
		}
	
		internal Body(XmlTextReader reader)
		{
			Parse(reader, "Body");
		}
	
		internal Body(XmlTextReader reader, string startLocalName)
		{
			Parse(reader, startLocalName);
		}	
		
		/// <summary>
		/// Attributes are read before ReadString, because ReadString moves the reader off the start
		/// element. startLocalName lets the same parser handle other element names that use the
		/// Body shape.
		/// </summary>
		private void Parse(XmlTextReader reader, string startLocalName)
		{
			string type        = reader.GetAttribute("BodyType");
			string isTruncated = reader.GetAttribute("IsTruncated");
			
			if(type != null && type.Length > 0)
			{
				this.type = EnumUtil.ParseBodyType(type);
			}
			
			if(isTruncated != null && isTruncated.Length > 0)
			{
				// bool.Parse accepts only "true" or "false" without regard to case, so "1" or "0"
				// throws a FormatException.
				this.isTruncated = bool.Parse(isTruncated);
			}

            // ReadString joins the text content, so an HTML body arrives here as escaped text, not
            // as child elements.
            text = reader.ReadString();


			bool end = false;

			while(!end)
			{
				// Stops on the matching end tag; for a self-closing element it returns at once.
				if (reader.LocalName == startLocalName && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					if(reader.NodeType == XmlNodeType.EndElement)
					{
						end = true;
					}
					else if(reader.IsEmptyElement)
					{
						end = true;
						return;
					}
				}
				reader.Read();				
			}
		}
		
		/// <summary>
		/// Any type other than Html, including Rtf, is written as Text. Text is passed through
		/// EncodeEscapeCharacters so that markup in the body cannot break the surrounding XML.
		/// </summary>
		internal string ToXml()
		{
			string options = "";
			
			if(type == BodyType.Html)
			{
				options += " BodyType=\"HTML\""; 
			}
			else
			{
				options += " BodyType=\"Text\"";
			}

			if(isTruncated)
			{
				options += " IsTruncated=\"true\"";
			}
			
			string xml = "<t:Body" + options + ">" + Util.EncodeEscapeCharacters(text) + "</t:Body>";
			
			return xml;
		}	
	
		/// <summary>
		/// Produces the same output as ToXml but with the NewBodyContent element name.
		/// </summary>
		internal string ToNewBodyContentXml()
		{
			string options = "";
			
			if(type == BodyType.Html)
			{
				options += " BodyType=\"HTML\""; 
			}
			else
			{
				options += " BodyType=\"Text\"";
			}

			if(isTruncated)
			{
				options += " IsTruncated=\"true\"";
			}
			
			string xml = "<t:NewBodyContent" + options + ">" + Util.EncodeEscapeCharacters(text) + "</t:NewBodyContent>";
			
			return xml;
		}	
		
        /// <summary>
        /// Returns a String that represents the current Body.
        /// </summary>
        /// <returns>The contents of properties text and type in string format.</returns>
        public override string ToString()
	    {
            // Returns the XML form rather than the plain text.
            return ToXml();
        }
	
		/// <summary>
		/// Gets or sets the text in the message body.
		/// </summary>
		public string Text
		{
			get{return text;}
			set{text = value;}
		}
	
		/// <summary>
		/// Gets or sets the body type: HTML, RTF, or plain text.
		/// </summary>
		public BodyType Type
		{
			get{return type;}
			set{type = value;}
		}

		/// <summary>
		/// Gets or sets a Boolean value that indicates whether the text in the Text property is to be truncated.
		/// </summary>
		public bool IsTruncated
		{
			get{return isTruncated;}
			set{isTruncated = value;}
		}
	}
}
