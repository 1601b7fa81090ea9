namespace Independentsoft.Exchange
{
	/// <summary>
	/// Extended property inside a property set given by its GUID (PropertySetId): the set and type that
	/// CustomPropertyId and CustomPropertyName share.
	/// </summary>
	public abstract class CustomPropertyPath : ExtendedPropertyPath
	{
		private string set;
		private MapiPropertyType type = MapiPropertyType.String;

		internal CustomPropertyPath(string set, MapiPropertyType type)
		{
			this.set = set;
			this.type = type;
		}

		/// <summary>
		/// Represents the property set that is associated with a custom extended property.
		/// </summary>
		public string Set
		{
			get{return set;}
		}

		/// <summary>
		/// Represents the type of the custom extended property.
		/// </summary>
		public MapiPropertyType Type
		{
			get{return type;}
		}

		internal bool IsSameSetAndType(CustomPropertyPath value)
		{
			return value.Set == set && value.Type == type;
		}

		/// <summary>
		/// The t:ExtendedFieldURI element with the attribute that names the property inside the set.
		/// </summary>
		internal string ToXml(string nameAttribute)
		{
			return "<t:ExtendedFieldURI PropertySetId=\"" + set + "\" " + nameAttribute + " PropertyType=\"" + EnumUtil.ParseMapiPropertyType(type) + "\"/>";
		}
	}
}
