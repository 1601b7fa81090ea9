/*
 * Builds an equality restriction between a property and either a constant or another property,
 * serialized as an IsEqualTo element. The typed constructors turn their value into text and pass
 * it to the string constructor, which escapes it and wraps it in a Constant element.
 */
namespace Independentsoft.Exchange
{
	public class IsEqualTo : Restriction
	{
		private string leftValue;
		private string rightValue;

		public IsEqualTo(PropertyPath propertyPath, long value) : this(propertyPath, value.ToString())
		{
		}

		public IsEqualTo(PropertyPath propertyPath, double value) : this(propertyPath, value.ToString(System.Globalization.CultureInfo.InvariantCulture))
		{
		}

		/// <summary>
		/// ToLower turns bool's "True" and "False" into "true" and "false".
		/// </summary>
		public IsEqualTo(PropertyPath propertyPath, bool value) : this(propertyPath, value.ToString().ToLower())
		{
		}

		/// <summary>
		/// Converts to UTC first, with an Unspecified kind treated as local. It then formats with
		/// milliseconds and a trailing Z, independent of the current culture.
		/// </summary>
		public IsEqualTo(PropertyPath propertyPath, System.DateTime value) : this(propertyPath, value.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", System.Globalization.CultureInfo.InvariantCulture))
		{
		}

		public IsEqualTo(PropertyPath propertyPath, string value)
		{
			if (propertyPath != null && value != null)
			{
				leftValue = propertyPath.ToString();
				rightValue = "<t:Constant Value=\"" + Util.EncodeEscapeCharacters(value) + "\"/>";
			}
		}

		public IsEqualTo(PropertyPath propertyPath1, PropertyPath propertyPath2)
		{
			if (propertyPath1 != null && propertyPath2 != null)
			{
				leftValue = propertyPath1.ToString();
				rightValue = propertyPath2.ToString();
			}
		}

		/// <summary>
		/// Returns an empty string if a constructor received a null argument, so the restriction
		/// then contributes nothing.
		/// </summary>
		public override string ToString()
		{
			string str = "";

			if (leftValue != null && rightValue != null)
			{
				str += "<t:IsEqualTo>";
				str += leftValue;
				str += "<t:FieldURIOrConstant>";
				str += rightValue;
				str += "</t:FieldURIOrConstant>";
				str += "</t:IsEqualTo>";
			}

			return str;
		}
	}
}
