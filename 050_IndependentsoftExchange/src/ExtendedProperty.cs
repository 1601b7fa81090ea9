using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents a property that is defined by an application.
	/// </summary>
	public class ExtendedProperty : Property
	{
		/// <summary>
		/// Initializes a new instance of the ExtendedProperty class.
		/// </summary>
		public ExtendedProperty() 
		{

		}
				
		/// <summary>
		/// Initializes a new instance of the ExtendedProperty class with the extended property path.
		/// </summary>
		/// <param name="propertyPath">The extended property path.</param>
		public ExtendedProperty(ExtendedPropertyPath propertyPath)
		{
			this.propertyPath = propertyPath;
		}

		/// <summary>
		/// Initializes a new instance of the ExtendedProperty class with the extended property path and value.
		/// </summary>
		/// <param name="propertyPath">The extended property path.</param>
		/// <param name="value">The value of the property.</param>
		public ExtendedProperty(ExtendedPropertyPath propertyPath, string value)
		{
			this.propertyPath = propertyPath;
			this.value = value;
		}
		
		/// <summary>
		/// Initializes a new instance of the ExtendedProperty class with the extended property path and value.
		/// </summary>
		/// <param name="propertyPath">The extended property path.</param>
		/// <param name="value">The value of the property.</param>
		public ExtendedProperty(ExtendedPropertyPath propertyPath, long value)
		{
			this.propertyPath = propertyPath;
			this.value = value.ToString();
		}
		
		/// <summary>
		/// Initializes a new instance of the ExtendedProperty class with the extended property path and value.
		/// </summary>
		/// <param name="propertyPath">The extended property path.</param>
		/// <param name="value">The value of the property.</param>
		public ExtendedProperty(ExtendedPropertyPath propertyPath, double value)
		{
			this.propertyPath = propertyPath;
			this.value = value.ToString(CultureInfo.InvariantCulture);
		}
		
		/// <summary>
		/// Initializes a new instance of the ExtendedProperty class with the extended property path and value.
		/// </summary>
		/// <param name="propertyPath">The extended property path.</param>
		/// <param name="value">The value of the property.</param>
		public ExtendedProperty(ExtendedPropertyPath propertyPath, bool value)
		{
			this.propertyPath = propertyPath;
			this.value = value.ToString().ToLower();
		}
		
		/// <summary>
		/// Initializes a new instance of the ExtendedProperty class with the extended property path and value.
		/// </summary>
		/// <param name="propertyPath">The extended property path.</param>
		/// <param name="value">The value of the proeprty.</param>
		public ExtendedProperty(ExtendedPropertyPath propertyPath, DateTime value)
		{
			this.propertyPath = propertyPath;
			this.value = value.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture);
		}
		
		/// <summary>
		/// Initializes a new instance of the ExtendedProperty class with the extended property path and values.
		/// </summary>
		/// <param name="propertyPath">The extended property path.</param>
		/// <param name="values">The values of the indexed property.</param>
		public ExtendedProperty(ExtendedPropertyPath propertyPath, IList<string> values)
		{
			this.propertyPath = propertyPath;
			this.values = values;
		}

		internal ExtendedProperty(XmlTextReader reader)
		{
			Parse(reader);
		}

        /// <summary>
        /// Reads until the ExtendedProperty end tag; an empty element stops parsing at once.
        /// </summary>
        private void Parse(XmlTextReader reader)
		{
			while(true)
			{
				if(reader.IsStartElement() && reader.LocalName == "ExtendedFieldURI" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string propertyTagString = reader.GetAttribute("PropertyTag");
					string distinguishedPropertySetIdString = reader.GetAttribute("DistinguishedPropertySetId");
					string customPropertySetIdString = reader.GetAttribute("PropertySetId");
					string propertyNameString = reader.GetAttribute("PropertyName");
					string propertyIdString = reader.GetAttribute("PropertyId");
					string propertyTypeString = reader.GetAttribute("PropertyType");

					// Only one path is built, in this precedence: PropertyTag, then distinguished
					// set, then custom set id.
					if(propertyTagString != null)
					{
						// The tag is hexadecimal; "0x1000" gives 4096.
						int propertyTag = Convert.ToInt32(propertyTagString, 16);
						MapiPropertyType propertyType = EnumUtil.ParseMapiPropertyType(propertyTypeString);
						propertyPath = new PropertyTag(propertyTag, propertyType);
					}
					else if(distinguishedPropertySetIdString != null)
					{
						if(propertyNameString != null)
						{
							StandardPropertySet propertySetId = EnumUtil.ParseStandardPropertySet(distinguishedPropertySetIdString);
							MapiPropertyType propertyType = EnumUtil.ParseMapiPropertyType(propertyTypeString);
							propertyPath = new PropertyName(propertyNameString, propertySetId, propertyType);
						}
						else
						{
							// Without a name, PropertyId must be present and decimal, or int.Parse
							// throws.
							int propertyId = int.Parse(propertyIdString);
							StandardPropertySet propertySetId = EnumUtil.ParseStandardPropertySet(distinguishedPropertySetIdString);
							MapiPropertyType propertyType = EnumUtil.ParseMapiPropertyType(propertyTypeString);
							propertyPath = new PropertyId(propertyId, propertySetId, propertyType);
						}
					}
					else if(customPropertySetIdString != null)
					{
						if(propertyNameString != null)
						{
							MapiPropertyType propertyType = EnumUtil.ParseMapiPropertyType(propertyTypeString);
							propertyPath = new CustomPropertyName(propertyNameString, customPropertySetIdString, propertyType);
						}
						else
						{
							int propertyId = int.Parse(propertyIdString);
							MapiPropertyType propertyType = EnumUtil.ParseMapiPropertyType(propertyTypeString);
							propertyPath = new CustomPropertyId(propertyId, customPropertySetIdString, propertyType);
						}
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "Value" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					value = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "Values" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// A Values element replaces any earlier list; each Value is appended in order.
					values = new List<string>();

					while(true)
					{
						if(reader.IsStartElement() && reader.LocalName == "Value" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							string valueString = reader.ReadString();
							values.Add(valueString);
						}

						if(reader.LocalName == "Values" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}

				if(reader.LocalName == "ExtendedProperty" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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

		/// <summary>
		/// Unlike the base class, the output is wrapped in its own ExtendedProperty element.
		/// </summary>
		public override string ToString()
		{
			string xml = "<t:ExtendedProperty>";

			if(propertyPath != null)
			{
				xml += propertyPath.ToString();
			}
			
			if(value != null)
			{
				xml += "<t:Value>" + Util.EncodeEscapeCharacters(value) + "</t:Value>";
			}
			else if(values != null)
			{
				xml += "<t:Values>";

				for(int i = 0; i < values.Count; i++)
				{
					if(values[i] != null)
					{
						xml += "<t:Value>" + Util.EncodeEscapeCharacters(values[i]) + "</t:Value>";
					}
				}
				
				xml += "</t:Values>";
			}

			xml += "</t:ExtendedProperty>";

			return xml;
		}
		
		/// <summary>
		/// Writes the path followed by the property inside an Item element; no RTF wrapping happens
		/// here.
		/// </summary>
		internal override string ToUpdateItem()
		{
			string xml = "";

			if(propertyPath != null)
			{
				xml += propertyPath.ToString();
			}
			
			xml += "<t:Item>";
			xml += ToString();
			xml += "</t:Item>";
			
			return xml;			
		}

		internal override string ToUpdateFolder()
		{
			string xml = "";

			if(propertyPath != null)
			{
				xml += propertyPath.ToString();
			}
			
			xml += "<t:Folder>";
			xml += ToString();
			xml += "</t:Folder>";
			
			return xml;			
		}

		public new ExtendedPropertyPath PropertyPath
		{
			get
			{
				// Throws InvalidCastException if a non-extended path was set through the base
				// PropertyPath property.
				return (ExtendedPropertyPath)propertyPath;
			}
			
			set
			{
				propertyPath = value;
			}
		}	
	}
}
