namespace Independentsoft.Exchange
{
	/// <summary>
	/// Specifies a property exists.
	/// </summary>
	public class Exists : Restriction
	{
		private PropertyPath propertyPath = null;
		
		/// <summary>
		/// Initializes a new instance of the Exists class.
		/// </summary>
		public Exists()
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the Exists class with the specified property path.
		/// </summary>
		/// <param name="propertyPath">The existing property path.</param>
		public Exists(PropertyPath propertyPath)
		{
			this.propertyPath = propertyPath;
		}
		
		/// <summary>
		/// Returns an empty string when no path is set, so the enclosing filter simply leaves this
		/// restriction out.
		/// </summary>
		public override string ToString()
		{
			string xml = "";

			if(propertyPath != null)
			{
				xml += "<t:Exists>";
				xml += propertyPath.ToString();
				xml += "</t:Exists>";
			}
			
			return xml;
		}
		
		/// <summary>
		/// The existing property path.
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
	}
}
