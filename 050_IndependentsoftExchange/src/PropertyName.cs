using System;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Extended property that a name string identifies inside a distinguished property set.
	/// </summary>
	public class PropertyName : ExtendedPropertyPath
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


		private StandardPropertySet set = StandardPropertySet.PublicStrings;
		/// <summary>
		/// Represents the property set that is associated with a named custom extended property.
		/// </summary>
		public StandardPropertySet Set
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


		public PropertyName()
		{
		}


		public PropertyName(string name)
		{
			this.name = name;
		}


		public PropertyName(string name, StandardPropertySet set)
		{
			this.name = name;
			this.set = set;
		}


		public PropertyName(string name, StandardPropertySet set, MapiPropertyType type)
		{
			this.name = name;
			this.set = set;
			this.type = type;
		}


		public override bool IsEqual(ExtendedPropertyPath propertyPath)
		{
			if(propertyPath is PropertyName)
			{
				PropertyName value = (PropertyName)propertyPath;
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
			return "<t:ExtendedFieldURI DistinguishedPropertySetId=\"" + EnumUtil.ParseStandardPropertySet(set) + "\" PropertyName=\"" + Util.EncodeEscapeCharacters(name) + "\" PropertyType=\"" + EnumUtil.ParseMapiPropertyType(type) + "\"/>";
		}
	}
}
