/*
 * Fills an instant-messaging item list response from a reader the caller has already placed on the
 * GetImItemListResponse element, so the ResponseClass attribute comes from that current node
 * before any advance. The main loop tests each node against the status elements and the Groups and
 * Personas containers. Each container has its own inner loop that turns ImGroup or Persona
 * children into objects, in document order, until the container closes. The parse ends at the
 * GetImItemListResponse end tag, or at once if that element is self-closing, leaving the reader
 * there for the caller.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace Independentsoft.Exchange
{
	public class GetImItemListResponse : Response
	{
		/// <summary>
		/// Both lists start empty and stay empty when the reply has no matching container; only Add
		/// is ever called on them, so the properties always return these same instances.
		/// </summary>
		private IList<ImGroup> groups = new List<ImGroup>();
	    private IList<Persona> personas = new List<Persona>();

		private GetImItemListResponse()
		{
			
		}
		
		internal GetImItemListResponse(XmlTextReader reader)
		{ 
			Parse(reader);
		}
		
		private void Parse(XmlTextReader reader)
		{					
			// Read before the first Read call, because the reader is still on the response element
			// that carries this attribute.
			string strResponseClass = reader.GetAttribute("ResponseClass");
			
			if (strResponseClass != null && strResponseClass.Length > 0)
			{
				responseClass = EnumUtil.ParseResponseClass(strResponseClass);
			}
			
			while(true)
			{
				if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					message = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					string strReponseCode = reader.ReadString();
					
					responseCode = EnumUtil.ParseResponseCode(strReponseCode);
				}
				else if (reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					descriptiveLinkKey = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					xmlMessage = reader.ReadInnerXml();
				}
				else if(reader.IsStartElement() && reader.LocalName == "Groups" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{			
					// Groups and its children are matched in the types namespace, while the status
					// elements above use the messages namespace.
					while(true)
					{
						if (reader.IsStartElement() && reader.LocalName == "ImGroup" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							ImGroup imGroup = new ImGroup(reader, "http://schemas.microsoft.com/exchange/services/2006/types");
							groups.Add(imGroup);
						}
																		
						// For <Groups/> the start tag is itself empty, so this test breaks on the
						// first pass and no ImGroup is added.
						if(reader.LocalName == "Groups" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}
								
						reader.Read();
					}
				}	
				else if (reader.IsStartElement() && reader.LocalName == "Personas" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					while(true)
					{
						if(reader.IsStartElement() && reader.LocalName == "Persona" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							Persona persona = new Persona(reader, "http://schemas.microsoft.com/exchange/services/2006/types");
							personas.Add(persona);
						}
						
						if(reader.LocalName == "Personas" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}
						
						reader.Read();
					}
				}
				
				// Only this element's own end tag, or its self-closing start tag seen on the first
				// pass, stops the parse; end tags of children such as Groups fall through to the
				// Read below.
				if(reader.LocalName == "GetImItemListResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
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
		
		public IList<ImGroup> Groups
		{
			get{return groups;}
		}
		
		public IList<Persona> Personas
		{
			get{return personas;}
		}	
	}
}
