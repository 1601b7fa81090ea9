/*
 * Creates a greater-than-or-equal restriction and serializes it as an IsGreaterThanOrEqualTo
 * element holding the left property path and the right operand. Numbers, booleans and dates are
 * converted to strings first and routed through the string constructor.
 */
namespace Independentsoft.Exchange
{
	public class IsGreaterThanOrEqualTo : Restriction
	{
		private string leftValue;
		private string rightValue;

		public IsGreaterThanOrEqualTo(PropertyPath propertyPath, long value) : this(propertyPath, value.ToString())
		{
		}

		public IsGreaterThanOrEqualTo(PropertyPath propertyPath, double value) : this(propertyPath, value.ToString(System.Globalization.CultureInfo.InvariantCulture))
		{
		}

		public IsGreaterThanOrEqualTo(PropertyPath propertyPath, bool value) : this(propertyPath, value.ToString().ToLower())
		{
		}

		public IsGreaterThanOrEqualTo(PropertyPath propertyPath, System.DateTime value) : this(propertyPath, value.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", System.Globalization.CultureInfo.InvariantCulture))
		{
		}

		public IsGreaterThanOrEqualTo(PropertyPath propertyPath, string value)
		{
			if (propertyPath != null && value != null)
			{
				leftValue = propertyPath.ToString();
				rightValue = "<t:Constant Value=\"" + Util.EncodeEscapeCharacters(value) + "\"/>";
			}
		}

		/// <summary>
		/// Comparing two properties writes the second path's own markup as the right operand,
		/// without a Constant wrapper.
		/// </summary>
		public IsGreaterThanOrEqualTo(PropertyPath propertyPath1, PropertyPath propertyPath2)
		{
			if (propertyPath1 != null && propertyPath2 != null)
			{
				leftValue = propertyPath1.ToString();
				rightValue = propertyPath2.ToString();
			}
		}

		/// <summary>
		/// Yields "" unless both operands were captured at construction. The operands are strings
		/// rendered then, so later changes to the path objects do not show up here.
		/// </summary>
		public override string ToString()
		{
			string str = "";

			if (leftValue != null && rightValue != null)
			{
				str += "<t:IsGreaterThanOrEqualTo>";
				str += leftValue;
				str += "<t:FieldURIOrConstant>";
				str += rightValue;
				str += "</t:FieldURIOrConstant>";
				str += "</t:IsGreaterThanOrEqualTo>";
			}

			return str;
		}
	}
}
