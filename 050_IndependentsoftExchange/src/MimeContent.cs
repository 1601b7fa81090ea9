/*
 * Carries MIME text and the character set used to turn it into bytes. Parse decodes the base64
 * body of a MimeContent element with the named encoding. ToXml reverses this and writes a
 * t:MimeContent element whose body is the base64 of the text.
 */
using System;
using System.Xml;
using System.Text;

namespace Independentsoft.Exchange
{
	public class MimeContent
	{	
		private string text;
		private string characterSet = "utf-8";
	
		public MimeContent()
		{		
		}

		public MimeContent(string text)
		{		
			this.text = text;
		}

		public MimeContent(string text, string characterSet)
		{		
			this.text = text;
			this.characterSet = characterSet;
		}

		internal MimeContent(XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{					
			// The attribute must be read before ReadString, because ReadString moves the reader
			// off the start element.
			characterSet = reader.GetAttribute("CharacterSet");

            string content = reader.ReadString();

            if (content != null && content.Length > 0)
            {
                if (characterSet == null)
                {
                    characterSet = "utf-8";
                }

                // Invalid base64 throws FormatException, and an unknown charset name throws
                // ArgumentException. When the body is empty, text stays null, and characterSet
                // stays null if the attribute was absent.
                byte[] data = Convert.FromBase64String(content);
                Encoding encoding = Encoding.GetEncoding(characterSet);
                text = encoding.GetString(data, 0, data.Length);
            }
								
			while(true)
			{				
				if(reader.LocalName == "MimeContent" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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

		internal string ToXml()
		{
			// Defaulting here also changes what CharacterSet returns afterwards.
			if (characterSet == null)
			{
				characterSet = "utf-8";
			}

			Encoding encoding = Encoding.GetEncoding(characterSet);
			// Example: text "hi" with utf-8 gives bytes 68 69 and the body aGk=. Null text gives
			// an empty body.
			byte[] data = encoding.GetBytes(text != null ? text : "");
			string xml = Convert.ToBase64String(data, 0, data.Length);

			string attributes = "";
			
			if (characterSet != null)
			{
				attributes = attributes + " CharacterSet=\"" + Util.EncodeEscapeCharacters(characterSet) + "\"";
			}

			return "<t:MimeContent" + attributes + ">" + xml + "</t:MimeContent>";
		}

		public string Text
		{
			get
			{			
				return text; 
			}
			set
			{			
				text = value; 
			}		
		}

		public string CharacterSet
		{
			get
			{			
				return characterSet;
			}
			set
			{
				characterSet = value;
			}		
		}
	}
}
