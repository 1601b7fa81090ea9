using System;

using System.Xml;




namespace Independentsoft.Exchange
{
	/// <summary>
	/// Rule read from a protection rules reply; only the internal reader constructor fills it.
	/// </summary>
	public class ProtectionRule
	{
		private string name;
		/// <summary>
		/// The name of the ProtectionRule.
		/// </summary>
		public string Name
		{
			get{return name;}
		}


		private bool isUserOverridable;
		/// <summary>
		/// Whether a user override of this protection rule is allowed.
		/// </summary>
		public bool IsUserOverridable
		{
			get{return isUserOverridable;}
		}


		private int priority;
		/// <summary>
		/// The priority of this protection rule.
		/// </summary>
		public int Priority
		{
			get{return priority;}
		}


		private ProtectionRuleAction action;
		/// <summary>
		/// The action to take when this protection rule is met.
		/// </summary>
		public ProtectionRuleAction Action
		{
			get{return action;}
		}


		private ProtectionRule()
		{
		}


		internal ProtectionRule(XmlTextReader reader)
		{
			Parse(reader);
		}


		/// <summary>
		/// Attributes must be read before the loop, while the reader still sits on the Rule start
		/// element. Missing attributes leave the defaults false and 0, and text that does not parse
		/// throws.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			name = reader.GetAttribute("Name");

			string UserOverridable = reader.GetAttribute("UserOverridable");
			string Priority = reader.GetAttribute("Priority");

			if(UserOverridable != null  && UserOverridable.Length > 0)
			{
				isUserOverridable = bool.Parse(UserOverridable);
			}

			if(Priority != null  && Priority.Length > 0)
			{
				priority = int.Parse(Priority);
			}

			while (true)
			{
				// If more than one Action appears, the last one wins.
				if(reader.IsStartElement("Action","http://schemas.microsoft.com/exchange/services/2006/types"))
				{	
				    action = new ProtectionRuleAction(reader);
				}

				if(reader.LocalName == "Rule" && reader.NamespaceURI =="http://schemas.microsoft.com/exchange/services/2006/types")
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
