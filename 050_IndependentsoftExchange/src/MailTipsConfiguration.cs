/*
 * Builds a read-only set of MailTips settings from XML. The internal constructor hands an
 * XmlTextReader to Parse, which moves forward node by node, copying each recognised child of the
 * types namespace into a field until the closing or empty MailTipsConfiguration element of the
 * message namespace; the properties only return those fields. Absent or empty children leave
 * defaults: false, 0 or an empty domain list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace Independentsoft.Exchange
{
	public class MailTipsConfiguration
	{
		#region Member Variables

		private bool isMailTipsEnabled;
		private int maxRecipients;
		private int maxMessageSize;
		private int largeAudienceThreshold;
		private bool showExternalRecipientCount;
		/// <summary>
		/// Starts empty so InternalDomains is never null; the property returns this same list, so
		/// changes made through it alter this object.
		/// </summary>
		private System.Collections.Generic.IList<SmtpDomain> internalDomains = new System.Collections.Generic.List<SmtpDomain>();

		#endregion

		private MailTipsConfiguration()
		{
		}

		internal MailTipsConfiguration(XmlTextReader reader)
		{
			Parse(reader);
		}

		#region Parse

		private void Parse(XmlTextReader reader)
		{
			while (true)
			{
				if (reader.IsStartElement() && reader.LocalName == "MailTipsEnabled" && reader.NamespaceURI == NamespaceUtil.TYPE)
				{
					string val = reader.ReadString();

					if (val != null && val.Length > 0)
					{
						// Boolean.Parse accepts only true or false, in any case; other text such
						// as 1 throws FormatException.
						isMailTipsEnabled = Boolean.Parse(val);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "MaxRecipientsPerGetMailTipsRequest" && reader.NamespaceURI == NamespaceUtil.TYPE)
				{
					string val = reader.ReadString();

					if (val != null && val.Length > 0)
					{
						// Int32.Parse throws FormatException on non-numeric text and
						// OverflowException beyond the int range, such as 3000000000.
						maxRecipients = Int32.Parse(val);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "MaxMessageSize" && reader.NamespaceURI == NamespaceUtil.TYPE)
				{
					string val = reader.ReadString();

					if (val != null && val.Length > 0)
					{
						maxMessageSize = Int32.Parse(val);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "LargeAudienceThreshold" && reader.NamespaceURI == NamespaceUtil.TYPE)
				{
					string val = reader.ReadString();

					if (val != null && val.Length > 0)
					{
						largeAudienceThreshold = Int32.Parse(val);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "ShowExternalRecipientCount" && reader.NamespaceURI == NamespaceUtil.TYPE)
				{
					string val = reader.ReadString();

					if (val != null && val.Length > 0)
					{
						showExternalRecipientCount = Boolean.Parse(val);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "InternalDomains" && reader.NamespaceURI == NamespaceUtil.TYPE)
				{
					// Collects each Domain child until the InternalDomains end tag; an empty
					// InternalDomains element meets the exit test on the first pass and adds
					// nothing.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "Domain" && reader.NamespaceURI == NamespaceUtil.TYPE)
						{
							SmtpDomain item = new SmtpDomain(reader);
							internalDomains.Add(item);
						}

						if (reader.LocalName == "InternalDomains" && reader.NamespaceURI == NamespaceUtil.TYPE && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}

				// Tested on every pass, so a reader starting on an empty MailTipsConfiguration
				// element exits at once with all defaults.
				if (reader.LocalName == "MailTipsConfiguration" && reader.NamespaceURI == NamespaceUtil.MESSAGE)
				{
					if (reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
					else if (reader.IsEmptyElement)
					{
						break;
					}
				}

				reader.Read();
			}
		}

		#endregion

		#region Public Properties

		public bool IsMailTipsEnabled
		{
			get { return isMailTipsEnabled; }
		}

		public int MaxRecipients
		{
			get { return maxRecipients; }
		}

		public int MaxMessageSize
		{
			get { return maxMessageSize; }
		}

		public int LargeAudienceThreshold
		{
			get { return largeAudienceThreshold; }
		}

		public bool ShowExternalRecipientCount
		{
			get { return showExternalRecipientCount; }
		}

		public IList<SmtpDomain> InternalDomains
		{
			get { return internalDomains; }
		}

		#endregion

	}
}
