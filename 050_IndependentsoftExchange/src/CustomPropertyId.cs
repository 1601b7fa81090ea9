using System;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Extended property that a numeric id names inside a property set given by its GUID (PropertySetId).
	/// </summary>
	public class CustomPropertyId : CustomPropertyPath
	{
		private int id = 0;
		/// <summary>
		/// Represents a custom extended property based on a property set identifier and property identifier.
		/// </summary>
		public int Id
		{
			get{return id;}
		}


		public CustomPropertyId(int id, string set, MapiPropertyType type)
			: base(set, type)
		{
			this.id = id;
		}


		/// <summary>
		/// True only for another CustomPropertyId whose id, set and type all match; a path of any other
		/// kind never matches, even if it names the same property.
		/// </summary>
		public override bool IsEqual(ExtendedPropertyPath propertyPath)
		{
			CustomPropertyId value = propertyPath as CustomPropertyId;

			return value != null && value.Id == id && IsSameSetAndType(value);
		}


		public override string ToString()
		{
			return ToXml("PropertyId=\"" + id + "\"");
		}
	}
}
