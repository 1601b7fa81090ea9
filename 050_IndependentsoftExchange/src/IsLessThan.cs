/*
 * Forms a less-than restriction between a property and a constant or another property, emitted as
 * an IsLessThan element. The non-string constructors reduce their argument to text and hand it to
 * the string constructor for escaping and wrapping.
 */
namespace Independentsoft.Exchange
{
	public class IsLessThan : Restriction
	{
		private string leftValue;
		private string rightValue;

		public IsLessThan(PropertyPath propertyPath, long value) : this(propertyPath, value.ToString())
		{
		}

		public IsLessThan(PropertyPath propertyPath, double value) : this(propertyPath, value.ToString(System.Globalization.CultureInfo.InvariantCulture))
		{
		}

		public IsLessThan(PropertyPath propertyPath, bool value) : this(propertyPath, value.ToString().ToLower())
		{
		}

		/// <summary>
		/// A local time is shifted to UTC before formatting, so the emitted text ends in Z and
		/// carries three fractional-second digits.
		/// </summary>
		public IsLessThan(PropertyPath propertyPath, System.DateTime value) : this(propertyPath, value.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", System.Globalization.CultureInfo.InvariantCulture))
		{
		}

		/// <summary>
		/// Both arguments must be non-null. Otherwise the object is still created but serializes to
		/// an empty string.
		/// </summary>
		public IsLessThan(PropertyPath propertyPath, string value)
		{
			if (propertyPath != null && value != null)
			{
				leftValue = propertyPath.ToString();
				rightValue = "<t:Constant Value=\"" + Util.EncodeEscapeCharacters(value) + "\"/>";
			}
		}

		public IsLessThan(PropertyPath propertyPath1, PropertyPath propertyPath2)
		{
			if (propertyPath1 != null && propertyPath2 != null)
			{
				leftValue = propertyPath1.ToString();
				rightValue = propertyPath2.ToString();
			}
		}

		/// <summary>
		/// Concatenates the left path, then the right operand within FieldURIOrConstant, all inside
		/// IsLessThan.
		/// </summary>
		public override string ToString()
		{
			string str = "";

			if (leftValue != null && rightValue != null)
			{
				str += "<t:IsLessThan>";
				str += leftValue;
				str += "<t:FieldURIOrConstant>";
				str += rightValue;
				str += "</t:FieldURIOrConstant>";
				str += "</t:IsLessThan>";
			}

			return str;
		}
	}
}
