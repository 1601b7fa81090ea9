using System;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Extended property that a name names inside a property set given by its GUID (PropertySetId).
	/// </summary>
	public class CustomPropertyName : ExtendedPropertyPath
	{
		private string name = null;
		/// <summary>
		/// Represents a named custom extended property based on a property set identifier and property name.
		/// </summary>
		public string Name
		{
			get{return name;}
			set{name = value;}
		}


		private string set;
		/// <summary>
		/// Represents the property set that is associated with a named custom extended property.
		/// </summary>
		public string Set
		{
			get{return set;}
			set{set = value;}
		}


		private MapiPropertyType type = MapiPropertyType.String;
		/// <summary>
		/// Represents the type of the custom extended property.
		/// </summary>
		public MapiPropertyType Type
		{
			get{return type;}
			set{type = value;}
		}


		public CustomPropertyName(string name, string set, MapiPropertyType type)
		{
			this.name = name;
			this.set = set;
			this.type = type;
		}


		public override bool IsEqual(ExtendedPropertyPath propertyPath)
		{
			if(propertyPath is CustomPropertyName)
			{
				CustomPropertyName value = (CustomPropertyName)propertyPath;
				// Names are compared without regard to case. If either name is null, the result is
				// always false, even when the other one is null too.
				if(value.Name != null && name != null && value.Name.ToLower() == name.ToLower() && value.Set == set && value.Type == type)
				{
					return true;
				}
			}

			return false;
		}


		public override string ToString()
		{
			// The name is escaped because it goes inside an XML attribute value.
			return "<t:ExtendedFieldURI PropertySetId=\"" + set + "\" PropertyName=\"" + Util.EncodeEscapeCharacters(name) + "\" PropertyType=\"" + EnumUtil.ParseMapiPropertyType(type) + "\"/>";
		}
	}
}
