/*
 * Builds a greater-than restriction that compares a property with a constant or with a second
 * property, and renders it as an IsGreaterThan element. Each typed constructor formats its value
 * as text and delegates to the string overload.
 */
namespace Independentsoft.Exchange
{
	public class IsGreaterThan : Restriction
	{
		private string leftValue;
		private string rightValue;

		public IsGreaterThan(PropertyPath propertyPath, long value) : this(propertyPath, value.ToString())
		{
		}

		/// <summary>
		/// The invariant culture keeps the decimal separator a point, so 2.5 becomes "2.5" on any
		/// machine.
		/// </summary>
		public IsGreaterThan(PropertyPath propertyPath, double value) : this(propertyPath, value.ToString(System.Globalization.CultureInfo.InvariantCulture))
		{
		}

		public IsGreaterThan(PropertyPath propertyPath, bool value) : this(propertyPath, value.ToString().ToLower())
		{
		}

		public IsGreaterThan(PropertyPath propertyPath, System.DateTime value) : this(propertyPath, value.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", System.Globalization.CultureInfo.InvariantCulture))
		{
		}

		/// <summary>
		/// The constant is escaped before it is placed in the Value attribute. With a null path or
		/// a null value, both fields stay null.
		/// </summary>
		public IsGreaterThan(PropertyPath propertyPath, string value)
		{
			if (propertyPath != null && value != null)
			{
				leftValue = propertyPath.ToString();
				rightValue = "<t:Constant Value=\"" + Util.EncodeEscapeCharacters(value) + "\"/>";
			}
		}

		public IsGreaterThan(PropertyPath propertyPath1, PropertyPath propertyPath2)
		{
			if (propertyPath1 != null && propertyPath2 != null)
			{
				leftValue = propertyPath1.ToString();
				rightValue = propertyPath2.ToString();
			}
		}

		/// <summary>
		/// Writes the property path first, then the right side inside FieldURIOrConstant. Nothing
		/// is written when either side is missing.
		/// </summary>
		public override string ToString()
		{
			string str = "";

			if (leftValue != null && rightValue != null)
			{
				str += "<t:IsGreaterThan>";
				str += leftValue;
				str += "<t:FieldURIOrConstant>";
				str += rightValue;
				str += "</t:FieldURIOrConstant>";
				str += "</t:IsGreaterThan>";
			}

			return str;
		}
	}
}
