/*
 * Reads a protection rules configuration from an XmlTextReader placed on its start element. It
 * reads the RefreshInterval attribute first, then hands each Rule inside Rules and each Domain
 * inside InternalDomains to ProtectionRule and SmtpDomain, which consume their own elements. The
 * walk ends on the outer element's end tag, which sits in the messages namespace while its
 * children sit in the types namespace.
 */
using System.Collections.Generic;

using System.Xml;

namespace Independentsoft.Exchange
{
	public class ProtectionRulesConfiguration
	{
		private int refreshInterval;
		/// <summary> 
		/// The recommended client refresh interval in minutes.
		/// </summary>
		public int RefreshInterval
		{
			get{return refreshInterval;}
		}


		private IList<ProtectionRule> rules = new List<ProtectionRule>();
		/// <summary>
		/// The list of available ProtectionRule objects.
		/// </summary>
		public IList<ProtectionRule> Rules
		{
			get{return rules;}
		}


		private IList<SmtpDomain> internalDomains = new List<SmtpDomain>();
		/// <summary>
		/// The list of all internal domains.
		/// </summary>
		public IList<SmtpDomain> InternalDomains
		{
			get{return internalDomains;}
		}


		private ProtectionRulesConfiguration()
		{
		}


		internal ProtectionRulesConfiguration(XmlTextReader reader)
		{
			Parse(reader);
		}


		private void Parse(XmlTextReader reader)
		{
			// Attributes are read before the loop moves the reader off the start element. A
			// missing or empty value leaves the interval at 0.
			string value = reader.GetAttribute("RefreshInterval");
			if(value != null  && value.Length > 0)
			{
				refreshInterval = int.Parse(value);
			}

			while (true)
			{
				if(reader.IsStartElement("Rules","http://schemas.microsoft.com/exchange/services/2006/types"))
				{
				    while (true)
					{
						if(reader.IsStartElement("Rule","http://schemas.microsoft.com/exchange/services/2006/types"))
						{					
						    ProtectionRule rule = new ProtectionRule(reader);
							rules.Add(rule);
						}

						// An empty Rules element has no end tag, so IsEmptyElement also ends this
						// inner loop.
						if(reader.LocalName == "Rules" && reader.NamespaceURI =="http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						// Each step moves one node. After a Rule is parsed, the reader sits on
						// that Rule's end tag, and this read passes it to reach the next sibling.
						reader.Read();
					}
				}
				else if(reader.IsStartElement("InternalDomains","http://schemas.microsoft.com/exchange/services/2006/types"))
				{
				    while (true)
					{
						if(reader.IsStartElement("Domain","http://schemas.microsoft.com/exchange/services/2006/types"))
						{					
						    SmtpDomain domain = new SmtpDomain(reader);
							internalDomains.Add(domain);
						}

						if(reader.LocalName == "InternalDomains" && reader.NamespaceURI =="http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}

				// A self-closing outer element returns with both lists empty.
				if(reader.LocalName == "ProtectionRulesConfiguration" && reader.NamespaceURI =="http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					if(reader.NodeType ==  XmlNodeType.EndElement)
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
	}
}
