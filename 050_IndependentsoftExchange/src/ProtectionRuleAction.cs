using System;
using System.Collections.Generic;

using System.Xml;




namespace Independentsoft.Exchange
{
	public class ProtectionRuleAction
	{
		private string name;
		/// <summary>
		/// The name of the action.
		/// </summary>
		public string Name
		{
			get{return name;}
		}


		private IList<string> arguments = new List<string>();
		/// <summary>
		/// The list of arguments to be passed to the action method. These are arbitrary strings.
		/// </summary>
		public IList<string> Arguments
		{
			get{return arguments;}
		}

		
		private ProtectionRuleAction()
		{
		}


		internal ProtectionRuleAction(XmlTextReader reader)
		{
			Parse(reader);
		}


		/// <summary>
		/// Name comes from the Action start element, before the reader moves on.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			name = reader.GetAttribute("Name");

			while (true)
			{
				if(reader.IsStartElement("Argument","http://schemas.microsoft.com/exchange/services/2006/types"))
				{					
					// Argument values are taken from the Value attribute in document order; a
					// missing attribute adds null to the list.
					string Value = reader.GetAttribute("Value");
					arguments.Add(Value);
				}

				if(reader.LocalName == "Action" && reader.NamespaceURI =="http://schemas.microsoft.com/exchange/services/2006/types")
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
