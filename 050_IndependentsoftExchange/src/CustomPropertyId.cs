using System;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Extended property that a numeric id names inside a property set given by its GUID (PropertySetId).
	/// </summary>
	public class CustomPropertyId : ExtendedPropertyPath
	{
		private int id = 0;
		/// <summary>
		/// Represents a custom extended property based on a property set identifier and property identifier.
		/// </summary>
		public int Id
		{
			get{return id;}
			set{id = value;}
		}


		private string set;
		/// <summary>
		/// Represents the property set that is associated with a custom extended property.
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


		public CustomPropertyId(int id, string set, MapiPropertyType type)
		{
			this.id = id;
			this.set = set;
			this.type = type;
		}


		/// <summary>
		/// True only for another PropertyId whose id, set and type all match; a path of any other
		/// kind never matches, even if it names the same property.
		/// </summary>
		public override bool IsEqual(ExtendedPropertyPath propertyPath)
		{
			if(propertyPath is CustomPropertyId)
			{
				CustomPropertyId value = (CustomPropertyId)propertyPath;
				if(value.Id == id && value.Set == set && value.Type == type)
				{
					return true;
				}
			}

			return false;
		}


		public override string ToString()
		{
			return "<t:ExtendedFieldURI PropertySetId=\"" + set + "\" PropertyId=\"" + id + "\" PropertyType=\"" + EnumUtil.ParseMapiPropertyType(type) + "\"/>";
		}
	}
}
