namespace Independentsoft.Exchange
{
	/// <summary>
	/// Specifies a property is excluded from query results.
	/// </summary>
	public class Excludes : Restriction
	{
		private PropertyPath propertyPath = null;
		private string bitmask = null;

		/// <summary>
		/// Initializes a new instance of the Excludes class.
		/// </summary>
		public Excludes()
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the Excludes class with the specified property path.
		/// </summary>
		/// <param name="propertyPath">The property path to exclude.</param>
		public Excludes(PropertyPath propertyPath)
		{
			this.propertyPath = propertyPath;
		}
		
		/// <summary>
		/// Initializes a new instance of the Excludes class with the specified property path and bitmask.
		/// </summary>
		/// <param name="propertyPath">The property path to exclude.</param>
		/// <param name="bitmask">The bit mask used for bit comparison against the property.</param>
		public Excludes(PropertyPath propertyPath, string bitmask)
		{
			this.propertyPath = propertyPath;
			this.bitmask = bitmask;
		}
		
		/// <summary>
		/// Emits nothing unless both the path and the bitmask are set, so a half-configured
		/// restriction adds no fragment to the enclosing filter instead of malformed XML.
		/// </summary>
		public override string ToString()
		{
			string xml = "";

			if(propertyPath != null && bitmask != null)
			{
				xml += "<t:Excludes>";
				xml += propertyPath.ToString();
				// The bitmask is escaped because it sits inside an attribute value, while the path
				// writes its own XML element.
				xml += "<t:Bitmask Value=\"" + Util.EncodeEscapeCharacters(bitmask) + "\"/>";
				xml += "</t:Excludes>";
			}

			return xml;
		}
		
		/// <summary>
		/// The property path to exclude.
		/// </summary>
		public PropertyPath PropertyPath
		{
			get
			{
				return propertyPath;
			}

			set
			{
				propertyPath = value;
			}
		}	

		/// <summary>
		/// The bit mask used for bit comparison against the property.
		/// </summary>
		public string Bitmask
		{
			get
			{
				return bitmask;
			}

			set
			{
				bitmask = value;
			}
		}
	}
}
