/*
 * Reads one TransitionsGroup element into an Id and an ordered list of transitions, and writes the
 * same shape back as XML. Parse picks the concrete transition type from each child element's name.
 * It stores every one in a single list of the base Transition type, so ToString later emits each
 * through its ToString in the order read.
 */
using System.Xml;
using System.Xml.XPath;
using System.Collections;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{	
	public class TransitionsGroup
	{
		private string id;
		private IList<Transition> transitions = new List<Transition>();

		internal TransitionsGroup()
		{
		}

		internal TransitionsGroup(XmlTextReader reader)
		{
			Parse(reader);
		}

		/// <summary>
		/// Expects the reader on the TransitionsGroup start tag, where the Id attribute lives.
		/// Children are matched only in the EWS types namespace; anything else is read past.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{			
			id = reader.GetAttribute("Id");
			
			while(true)
			{				
				if(reader.IsStartElement() && reader.LocalName == "Transition" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{								
					Transition transition = new Transition(reader);
					transitions.Add(transition);							
				}
				else if(reader.IsStartElement() && reader.LocalName == "AbsoluteDateTransition" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{								
					AbsoluteDateTransition absoluteDateTransition = new AbsoluteDateTransition(reader);
					transitions.Add(absoluteDateTransition);							
				}
				else if(reader.IsStartElement() && reader.LocalName == "RecurringDateTransition" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{								
					RecurringDateTransition recurringDateTransition = new RecurringDateTransition(reader);
					transitions.Add(recurringDateTransition);							
				}
				else if(reader.IsStartElement() && reader.LocalName == "RecurringDayTransition" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{								
					RecurringDayTransition recurringDayTransition = new RecurringDayTransition(reader);
					transitions.Add(recurringDayTransition);							
				}

				// Stopping on the group's end tag leaves the reader there, and the caller resumes
				// its own scan from that node. A self-closing group returns at once with an empty
				// list.
				if(reader.LocalName == "TransitionsGroup" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" )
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

		public override string ToString()
		{
			string rv = "";
            					
			if(id != null)
			{
				rv += " Id=\"" + Util.EncodeEscapeCharacters(id) + "\"";
			}
			
			// A null Id writes a bare TransitionsGroup tag. The end tag is always written, even
			// when there are no transitions.
			string xml =  "<t:TransitionsGroup" + rv + ">";

			if(transitions.Count > 0)
			{
				for(int i=0; i < transitions.Count; i++)
				{
					xml += transitions[i].ToString();
				}
			}
			
			xml += "</t:TransitionsGroup>";

			return xml;
		}
   
		/// <summary>
		/// Represents a unique identifier for a time zone transitions group. 
		/// </summary>
		public string Id
		{
			get
			{
				return id;
			}							
		}       

		/// <summary>
		/// Represents the list of transitions for this group. 
		/// </summary>
		public IList<Transition> Transitions
		{
			get
			{
				return transitions;
			}							
		}                         
	}
}
