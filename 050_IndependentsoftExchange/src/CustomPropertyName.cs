using System;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Extended property that a name names inside a property set given by its GUID (PropertySetId).
	/// </summary>
	public class CustomPropertyName : CustomPropertyPath
	{
		private string name = null;
		/// <summary>
		/// Represents a named custom extended property based on a property set identifier and property name.
		/// </summary>
		public string Name
		{
			get{return name;}
		}


		public CustomPropertyName(string name, string set, MapiPropertyType type)
			: base(set, type)
		{
			this.name = name;
		}


		public override bool IsEqual(ExtendedPropertyPath propertyPath)
		{
			CustomPropertyName value = propertyPath as CustomPropertyName;

			// Names are compared without regard to case. If either name is null, the result is
			// always false, even when the other one is null too.
			return value != null && value.Name != null && name != null && value.Name.ToLower() == name.ToLower() && IsSameSetAndType(value);
		}


		public override string ToString()
		{
			// The name is escaped because it goes inside an XML attribute value.
			return ToXml("PropertyName=\"" + Util.EncodeEscapeCharacters(name) + "\"");
		}
	}
}
