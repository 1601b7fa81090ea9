using System;
using System.Globalization;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Defines a constraint that evaluates whether a constraint is false.
	/// </summary>
    public class Not : Restriction
    {
		private string leftValue;
		private string rightValue;
		private Restriction restriction;

		/// <summary>
		/// Constructs a new instance of the Not class.
		/// </summary>
		/// <param name="propertyPath">PropertyPath object. Specifies the property to compare.</param>
		/// <param name="value">Long value to compare with the property.</param>
		public Not(PropertyPath propertyPath, long value)
			: this (propertyPath, value.ToString())
		{
			
		}

		/// <summary>
		/// Constructs a new instance of the Not class.
		/// </summary>
		/// <param name="propertyPath">PropertyPath object. Specifies the property to compare.</param>
		/// <param name="value">Double value to compare with the property.</param>
		public Not(PropertyPath propertyPath, double value)
			: this (propertyPath, value.ToString(CultureInfo.InvariantCulture))
		{
			
		}


		/// <summary>
		/// Constructs a new instance of the Not class.
		/// </summary>
		/// <param name="propertyPath">PropertyPath object. Specifies the property to compare.</param>
		/// <param name="value">Bool value to compare with the property.</param>

		public Not(PropertyPath propertyPath, bool value)
			: this (propertyPath, value.ToString().ToLower()) 
		{
			
		}

		/// <summary>
		/// Constructs a new instance of the Not class.
		/// </summary>
		/// <param name="propertyPath">PropertyPath object. Specifies the property to compare.</param>
		/// <param name="value">DateTime value to compare with the property.</param>
		public Not(PropertyPath propertyPath, DateTime value)
			: this (propertyPath, value.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture))
		{
			
		}

		/// <summary>
		/// Constructs a new instance of the Not class.
		/// </summary>
		/// <param name="propertyPath">PropertyPath object. Specifies the property to compare.</param>
		/// <param name="value">String value to compare with the property.</param>
		public Not(PropertyPath propertyPath, string value)
		{
			// If either argument is null, both sides stay null and ToString returns an empty
			// string.
			if(propertyPath != null && value != null)
			{	
				leftValue = propertyPath.ToString();
				// The value is escaped so quotes or angle brackets in it cannot break the
				// attribute.
				rightValue = "<t:Constant Value=\"" +Util.EncodeEscapeCharacters(value) + "\"/>";
			}
		}

		/// <summary>
		/// Constructs a new instance of the Not class.
		/// </summary>
		/// <param name="propertyPath1">PropertyPath1 object.</param>
		/// <param name="propertyPath2">PropertyPath2 object.</param>
		public Not(PropertyPath propertyPath1, PropertyPath propertyPath2)
		{
			if(propertyPath1 != null && propertyPath2 != null)
			{	
				leftValue = propertyPath1.ToString();
				rightValue = propertyPath2.ToString();
			}
		}

		/// <summary>
		/// Constructs a new instance of the Not class.
		/// </summary>
		/// <param name="restriction">Restriction object.</param>
		public Not(Restriction restriction)
		{
			this.restriction = restriction;
		}

        public override string ToString()
        {
            string xml = "";

			// A wrapped restriction takes precedence over the property comparison form.
			if(restriction != null)
			{
				xml += "<t:Not>";
				xml += restriction.ToString();
				xml += "</t:Not>";
			}
			else if(leftValue != null && rightValue != null)
			{
				xml += "<t:Not>";
				xml += leftValue;
				xml += "<t:FieldURIOrConstant>";
				xml += rightValue;
				xml += "</t:FieldURIOrConstant>";
				xml += "</t:Not>";
			}

			// Returns an empty string when nothing was set, so callers may emit no filter at all.
			return xml;
        }
    }
}
