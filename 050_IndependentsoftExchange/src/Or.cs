namespace Independentsoft.Exchange
{
	using System;
	using System.Globalization;
	using System.Collections.Generic;	
	
	/// <summary>
	/// Represents an OR filter.
	/// </summary>
	public class Or : Restriction
	{		
		/// <summary>
		/// Set only by the comparison constructors; ToString uses them only when the restrictions
		/// list is empty.
		/// </summary>
		private string leftValue;
		private string rightValue;

		/// <summary>
		/// Nested restrictions take precedence over leftValue and rightValue in ToString.
		/// </summary>
		private IList<Restriction> restrictions = new List<Restriction>();

		/// <summary>
		/// Inititializes a new instance of the Or class with the specified property path and value.
		/// </summary>
		/// <param name="propertyPath">A property path.</param>
		/// <param name="value">An value.</param>
		public Or(PropertyPath propertyPath, long value)
			: this(propertyPath, value.ToString())
		{
		}

		/// <summary>
		/// Inititializes a new instance of the Or class with the specified property path and value.
		/// </summary>
		/// <param name="propertyPath">A property path.</param>
		/// <param name="value">An value.</param>
		public Or(PropertyPath propertyPath, double value)
			: this(propertyPath, value.ToString(CultureInfo.InvariantCulture))
		{
		}

		/// <summary>
		/// Inititializes a new instance of the Or class with the specified property path and value.
		/// </summary>
		/// <param name="propertyPath">A property path.</param>
		/// <param name="value">An value.</param>
		public Or(PropertyPath propertyPath, bool value)
			: this(propertyPath, value.ToString().ToLower())
		{
		}

		/// <summary>
		/// Inititializes a new instance of the Or class with the specified property path and value.
		/// </summary>
		/// <param name="propertyPath">A property path.</param>
		/// <param name="value">An value.</param>
		public Or(PropertyPath propertyPath, DateTime value)
			: this(propertyPath, value.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture))
		{
		}

		/// <summary>
		/// Inititializes a new instance of the Or class with the specified property path and value.
		/// </summary>
		/// <param name="propertyPath">A property path.</param>
		/// <param name="value">An value.</param>
		public Or(PropertyPath propertyPath, string value)
		{
			// If either argument is null, nothing is stored and ToString returns an empty string.
			if(propertyPath != null && value != null)
			{
				leftValue = propertyPath.ToString();
				// The value is escaped before it is placed in the Value attribute.
				rightValue = "<t:Constant Value=\"" + Util.EncodeEscapeCharacters(value) + "\"/>";
			}
		}

		/// <summary>
		/// Inititializes a new instance of the Or class with the specified property paths.
		/// </summary>
		/// <param name="propertyPath1">A property path.</param>
		/// <param name="propertyPath2">A property path.</param>
		public Or(PropertyPath propertyPath1, PropertyPath propertyPath2)
		{
			if(propertyPath1 != null && propertyPath2 != null)
			{
				leftValue = propertyPath1.ToString();
				rightValue = propertyPath2.ToString();
			}
		}

		/// <summary>
		/// Inititializes a new instance of the Or class with the specified restrictions.
		/// </summary>
		/// <param name="restriction1">A restriction.</param>
		/// <param name="restriction2">A restriction.</param>
		public Or(Restriction restriction1,
					Restriction restriction2)
		{
			// Null restrictions are dropped, so an Or can end up with one child or none.
			if(restriction1 != null)
			{
				restrictions.Add(restriction1);
			}
            if(restriction2 != null)
            {
                restrictions.Add(restriction2);
            }                        			
		}

		/// <summary>
		/// Inititializes a new instance of the Or class with the specified restrictions.
		/// </summary>
		/// <param name="restriction1">A restriction.</param>
		/// <param name="restriction2">A restriction.</param>
		/// <param name="restriction3">A restriction.</param>
		public Or(Restriction restriction1, 
					Restriction restriction2,
					Restriction restriction3)
		{
			if(restriction1 != null)
			{
				restrictions.Add(restriction1);
			}
            if(restriction2 != null)
            {
                restrictions.Add(restriction2);
            }           
			if(restriction3 != null)
			{
				restrictions.Add(restriction3);
			}            			
		}

		/// <summary>
		/// Inititializes a new instance of the Or class with the specified restrictions.
		/// </summary>
		/// <param name="restriction1">A restriction.</param>
		/// <param name="restriction2">A restriction.</param>
		/// <param name="restriction3">A restriction.</param>
		/// <param name="restriction4">A restriction.</param>
		public Or(Restriction restriction1, 
					Restriction restriction2,
					Restriction restriction3,
					Restriction restriction4)
		{
			if(restriction1 != null)
			{
				restrictions.Add(restriction1);
			}
            if(restriction2 != null)
            {
                restrictions.Add(restriction2);
            }           
			if(restriction3 != null)
			{
				restrictions.Add(restriction3);
			}
            if(restriction4 != null)
            {
                restrictions.Add(restriction4);
            }            			
		}

		/// <summary>
		/// Inititializes a new instance of the Or class with the specified restrictions.
		/// </summary>
		/// <param name="restrictions">A restrictions.</param>
		public Or(IList<Restriction> restrictions)
		{
			// The caller's list is kept as given, not copied, so later changes to it show up in
			// the XML. A null list makes ToString throw.
			this.restrictions = restrictions;
		}

		/// <summary>
		/// Returns an empty string when there is neither a child restriction nor a complete
		/// comparison.
		/// </summary>
		public override string ToString()
		{
			string restriction = "";

			if(restrictions.Count > 0)
			{
				restriction += "<t:Or>";

				for(int i = 0; i < restrictions.Count; i++)
				{
					// Null entries are skipped, since a list passed in can contain them.
					if(restrictions[i] != null)
					{
						restriction += restrictions[i].ToString();
					}
				}

				restriction += "</t:Or>";
			}
			else if(leftValue != null && rightValue != null)
			{
				restriction += "<t:Or>";
				restriction += leftValue;
				restriction += "<t:FieldURIOrConstant>";
				restriction += rightValue;
				restriction += "</t:FieldURIOrConstant>";
				restriction += "</t:Or>";
			}

			return restriction;
		}
	}
}
