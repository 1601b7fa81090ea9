/*
 * Holds an EWS time zone definition read from XML and writes it back out as XML. The internal
 * reader constructor takes the Id and Name attributes, then walks forward through the element. It
 * hands each Period, TransitionsGroup and Transition start element to that type's own reader
 * constructor and collects the results in three lists. ToXml reverses the path: it emits the
 * element under a caller-chosen local name, with escaped attributes and each child's ToString text
 * inside Periods, TransitionsGroups and Transitions wrappers.
 */
using System.Xml;
using System.Xml.XPath;
using System.Collections;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Defines a time zone to use when working with date/time fields in Microsoft Exchange Web Services (EWS).
	/// </summary>
	public class TimeZoneDefinition
	{		
		private string id;			
		private string name;
		/// <summary>
		/// The lists start empty rather than null, so the Count checks in ToXml and the Add calls
		/// in Parse need no null guard.
		/// </summary>
		private IList<Period> periods = new List<Period>();
		private IList<TransitionsGroup> transitionsGroups = new List<TransitionsGroup>();
		private IList<Transition> transitions = new List<Transition>();

		internal TimeZoneDefinition()
		{
		}

		/// <summary>
		/// The reader must sit on the definition's start element, because the Id and Name
		/// attributes are read from the current node. localName names that element so Parse knows
		/// where to stop.
		/// </summary>
		internal TimeZoneDefinition(XmlTextReader reader, string localName)
		{			
			Parse(reader, localName);
		}

		private void Parse(XmlTextReader reader, string localName)
		{
			id = reader.GetAttribute("Id");
			name = reader.GetAttribute("Name");
			
			while(true)
			{
				// Only one wrapper branch runs per pass. When its inner loop ends, the reader
				// rests on that wrapper's end tag or on its self-closing start tag, and the stop
				// check below then moves on with Read.
				if(reader.IsStartElement() && reader.LocalName == "Periods" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					while(true)
					{
						if(reader.IsStartElement() && reader.LocalName == "Period" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{								
							Period period = new Period(reader);
							periods.Add(period);							
						}

						// The IsEmptyElement test covers a self-closing Periods element, which has
						// no end tag; without it the inner loop would keep reading past it.
						if(reader.LocalName == "Periods" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "TransitionsGroups" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					while(true)
					{
						if(reader.IsStartElement() && reader.LocalName == "TransitionsGroup" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{								
							TransitionsGroup transitionsGroup = new TransitionsGroup(reader);
							transitionsGroups.Add(transitionsGroup);							
						}

						if(reader.LocalName == "TransitionsGroups" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "Transitions" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					while(true)
					{
						// Only children named exactly Transition are collected here; any other
						// element inside Transitions is read past.
						if(reader.IsStartElement() && reader.LocalName == "Transition" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{								
							Transition transition = new Transition(reader);
							transitions.Add(transition);							
						}

						if(reader.LocalName == "Transitions" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}

				// The loop ends only on the definition's own end tag, or at once if the definition
				// is a self-closing tag. An element with the same local name in another namespace
				// does not stop it.
				if(reader.LocalName == localName && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" )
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

		internal string ToXml(string localName)
		{
			// Each attribute fragment carries its own leading space, and a null Id or Name leaves
			// that attribute out. Values pass through Util.EncodeEscapeCharacters before they are
			// quoted.
			string rv = "";
            					
			if(id != null)
			{
				rv += " Id=\"" + Util.EncodeEscapeCharacters(id) + "\"";
			}

			if(name != null)
			{
				rv += " Name=\"" + Util.EncodeEscapeCharacters(name) + "\"";
			}
			
			string xml = "<t:" + localName + " " + rv + ">";

			// A wrapper element is written only when its list has items, so a definition with no
			// children yields just the opening and closing tags. Children appear in list order.
			if(periods.Count > 0)
			{
				xml += "<t:Periods>";

				for(int i=0; i < periods.Count; i++)
				{
					xml += periods[i].ToString();
				}

				xml += "</t:Periods>";
			}

			if(transitionsGroups.Count > 0)
			{
				xml += "<t:TransitionsGroups>";

				for(int i=0; i < transitionsGroups.Count; i++)
				{
					xml += transitionsGroups[i].ToString();
				}

				xml += "</t:TransitionsGroups>";
			}

			if(transitions.Count > 0)
			{
				xml += "<t:Transitions>";

				for(int i=0; i < transitions.Count; i++)
				{
					xml += transitions[i].ToString();
				}

				xml += "</t:Transitions>";
			}

			xml += "</t:" + localName + ">";

			return xml;
		}
   
		/// <summary>
		/// Represents a unique identifier for this time zone definition.
		/// </summary>
		public string Id
		{
			get
			{
				return id;
			}							
		}

		/// <summary>
		/// Represents the canonical factory name of the time zone definition. 
		/// </summary>
		public string Name
		{
			get
			{
				return name;
			}							
		}

		/// <summary>
		/// Represents a logical definition of a recurring time zone period, such as "standard time", "Greenwich mean time", or "GMT-5 time". 
		/// </summary>
		public IList<Period> Periods
		{
			get
			{
				// Returns the stored list itself, not a copy, so periods a caller adds or removes
				// here show up in later ToXml output.
				return periods;
			}							
		}

		/// <summary>
		/// Represents a named rule set for time zone transitions. 
		/// </summary>
		public IList<TransitionsGroup> TransitionsGroups
		{
			get
			{
				return transitionsGroups;
			}							
		}

		/// <summary>
		/// Represents the list of transition types and rules that apply to this time zone definition. 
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
