using System;
using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Indicates changes made to recurring appointment on an occurrence.
	/// </summary>
	public class ChangeHighlights
	{
		bool hasLocationChanged;
		/// <summary>
		/// Indicates whether the location of an occurrence has changed.
		/// </summary>
		public bool HasLocationChanged
		{
			get { return hasLocationChanged; }
			set { hasLocationChanged = value; }
		}

		string location;
		/// <summary>
		/// Indicates the original location of this occurrence.
		/// </summary>
		public string Location
		{
			get { return location; }
			set { location = value; }
		}

		bool hasStartTimeChanged;
		/// <summary>
		/// Indicates whether the start time of the occurrence has changed.
		/// </summary>
		public bool HasStartTimeChanged
		{
			get { return hasStartTimeChanged; }
			set { hasStartTimeChanged = value; }
		}

		DateTime startTime;
		/// <summary>
		/// Indicates the original starting date and time of this occurrence.
		/// </summary>
		public DateTime StartTime
		{
			get { return startTime; }
			set { startTime = value; }
		}

		bool hasEndTimeChanged;
		/// <summary>
		/// Indicates whether the end time of the occurrence has changed.
		/// </summary>
		public bool HasEndTimeChanged
		{
			get { return hasEndTimeChanged; }
			set { hasEndTimeChanged = value; }
		}

		DateTime endTime;
		/// <summary>
		/// Indicates the original ending date and time of this occurrence.
		/// </summary>
		public DateTime EndTime
		{
			get { return endTime; }
			set { endTime = value; }
		}

		/// <summary>
		/// Initializes a new instance of the ChangeHighlights class.
		/// </summary>
		public ChangeHighlights()
		{
		}

		/// <summary>
		/// Initializes a new instance of the ChangeHighlights class.
		/// </summary>
		/// <param name="reader">XmlTextReader object.</param>
		internal ChangeHighlights(XmlTextReader reader)
		{
			Parse(reader);
		}

		/// <summary>
		/// Starts at the current node and walks forward until the ChangeHighlights end tag, or
		/// returns at once if that element is empty. Children can appear in any order, and unknown
		/// ones are passed over.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			while (true)
			{
				if (reader.IsStartElement() && reader.LocalName == "HasLocationChanged" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
                    // ReadString moves the reader to the end of this child, so the end-tag check
                    // and Read below start from there.
                    string hasLocationChangedElement = reader.ReadString();
					
                    if (hasLocationChangedElement != null && hasLocationChangedElement.Length > 0)
                    {
                        // Boolean.Parse accepts "true" or "false" in any case, with surrounding
                        // whitespace, and throws on "1" or "0".
                        hasLocationChanged = Boolean.Parse(hasLocationChangedElement);
                    }
				}
				else if (reader.IsStartElement() && reader.LocalName == "Location" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					location = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "HasStartTimeChanged" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
                    string hasStartTimeChangedElement = reader.ReadString();

                    if (hasStartTimeChangedElement != null && hasStartTimeChangedElement.Length > 0)
                    {
                        hasStartTimeChanged = Boolean.Parse(hasStartTimeChangedElement);
                    }
				}
				else if (reader.IsStartElement() && reader.LocalName == "Start" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string startTimeElement = reader.ReadString();

                    if (startTimeElement != null && startTimeElement.Length > 0)
                    {
                        startTime = Util.ParseDateTime(startTimeElement);
                    }
				}
				else if (reader.IsStartElement() && reader.LocalName == "HasEndTimeChanged" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string hasEndTimeChangedElement = reader.ReadString();

                    if (hasEndTimeChangedElement != null && hasEndTimeChangedElement.Length > 0)
                    {
                        hasEndTimeChanged = Boolean.Parse(hasEndTimeChangedElement);
                    }
				}
				else if (reader.IsStartElement() && reader.LocalName == "End" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string endTimeElement = reader.ReadString();
					
                    if (endTimeElement != null && endTimeElement.Length > 0)
                    {
                        endTime = Util.ParseDateTime(endTimeElement);
                    }
				}

				// Checked after the child handlers so that, once the last child has been read, the
				// closing ChangeHighlights tag stops the loop before the reader moves past it.
				if (reader.LocalName == "ChangeHighlights" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					if (reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
					else if (reader.IsEmptyElement)
					{
						// An empty ChangeHighlights element has no end tag, so without this return
						// the loop would read on into the following elements.
						return;
					}
				}

				// If the document ends before the closing tag, Read keeps returning false and the
				// loop never exits.
				reader.Read();
			}
		}
	}
}
