/*
 * Expresses a less-than-or-equal condition as an IsLessThanOrEqualTo element. The property path
 * goes on the left, and either an escaped constant or a second property path goes on the right.
 * The typed overloads convert their value to text and chain to the string constructor.
 */
namespace Independentsoft.Exchange
{
	public class IsLessThanOrEqualTo : Restriction
	{
		private string leftValue;
		private string rightValue;

		public IsLessThanOrEqualTo(PropertyPath propertyPath, long value) : this(propertyPath, value.ToString())
		{
		}

		public IsLessThanOrEqualTo(PropertyPath propertyPath, double value) : this(propertyPath, value.ToString(System.Globalization.CultureInfo.InvariantCulture))
		{
		}

		/// <summary>
		/// bool.ToString gives "True" or "False", and ToLower turns these into "true" and "false".
		/// </summary>
		public IsLessThanOrEqualTo(PropertyPath propertyPath, bool value) : this(propertyPath, value.ToString().ToLower())
		{
		}

		public IsLessThanOrEqualTo(PropertyPath propertyPath, System.DateTime value) : this(propertyPath, value.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", System.Globalization.CultureInfo.InvariantCulture))
		{
		}

		public IsLessThanOrEqualTo(PropertyPath propertyPath, string value)
		{
			if (propertyPath != null && value != null)
			{
				leftValue = propertyPath.ToString();
				rightValue = "<t:Constant Value=\"" + Util.EncodeEscapeCharacters(value) + "\"/>";
			}
		}

		/// <summary>
		/// Each path contributes its own ToString markup. A null path leaves both operands unset.
		/// </summary>
		public IsLessThanOrEqualTo(PropertyPath propertyPath1, PropertyPath propertyPath2)
		{
			if (propertyPath1 != null && propertyPath2 != null)
			{
				leftValue = propertyPath1.ToString();
				rightValue = propertyPath2.ToString();
			}
		}

		/// <summary>
		/// The operands were rendered to strings at construction, so later changes to the path
		/// objects do not appear in this output.
		/// </summary>
		public override string ToString()
		{
			string str = "";

			if (leftValue != null && rightValue != null)
			{
				str += "<t:IsLessThanOrEqualTo>";
				str += leftValue;
				str += "<t:FieldURIOrConstant>";
				str += rightValue;
				str += "</t:FieldURIOrConstant>";
				str += "</t:IsLessThanOrEqualTo>";
			}

			return str;
		}
	}
}
