/*
 * Produces an inequality restriction rendered as an IsNotEqualTo element, comparing a property
 * with either a constant or another property. Every typed constructor ends in the string
 * constructor after converting its value to text.
 */
namespace Independentsoft.Exchange
{
	public class IsNotEqualTo : Restriction
	{
		private string leftValue;
		private string rightValue;

		public IsNotEqualTo(PropertyPath propertyPath, long value) : this(propertyPath, value.ToString())
		{
		}

		public IsNotEqualTo(PropertyPath propertyPath, double value) : this(propertyPath, value.ToString(System.Globalization.CultureInfo.InvariantCulture))
		{
		}

		public IsNotEqualTo(PropertyPath propertyPath, bool value) : this(propertyPath, value.ToString().ToLower())
		{
		}

		public IsNotEqualTo(PropertyPath propertyPath, System.DateTime value) : this(propertyPath, value.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", System.Globalization.CultureInfo.InvariantCulture))
		{
		}

		/// <summary>
		/// Util.EncodeEscapeCharacters is applied before the value is placed inside the quoted
		/// Value attribute. A null argument skips this setup entirely.
		/// </summary>
		public IsNotEqualTo(PropertyPath propertyPath, string value)
		{
			if (propertyPath != null && value != null)
			{
				leftValue = propertyPath.ToString();
				rightValue = "<t:Constant Value=\"" + Util.EncodeEscapeCharacters(value) + "\"/>";
			}
		}

		public IsNotEqualTo(PropertyPath propertyPath1, PropertyPath propertyPath2)
		{
			if (propertyPath1 != null && propertyPath2 != null)
			{
				leftValue = propertyPath1.ToString();
				rightValue = propertyPath2.ToString();
			}
		}

		/// <summary>
		/// Both operand strings are fixed at construction time. If either is null, the method
		/// returns an empty string and the restriction adds nothing to the surrounding markup.
		/// </summary>
		public override string ToString()
		{
			string str = "";

			if (leftValue != null && rightValue != null)
			{
				str += "<t:IsNotEqualTo>";
				str += leftValue;
				str += "<t:FieldURIOrConstant>";
				str += rightValue;
				str += "</t:FieldURIOrConstant>";
				str += "</t:IsNotEqualTo>";
			}

			return str;
		}
	}
}
