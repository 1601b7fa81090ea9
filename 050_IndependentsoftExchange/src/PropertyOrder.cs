namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents a sort order by property and direction.
	/// </summary>
	public class PropertyOrder
	{
		private PropertyPath propertyPath;
		/// <summary>
		/// Represents the property path for the designated sort order.
		/// </summary>
		public PropertyPath PropertyPath
		{
			get{return propertyPath;}
			set{propertyPath = value;}
		}


		private SortDirection order;
		/// <summary>
		/// Represents the sort direction.
		/// </summary>
		public SortDirection Order
		{
			get{return order;}
			set{order = value;}
		}


		public PropertyOrder()
		{
		}


		public PropertyOrder(PropertyPath propertyPath)
		{
			this.propertyPath = propertyPath;
		}


		public PropertyOrder(PropertyPath propertyPath, SortDirection order)
		{
			this.propertyPath = propertyPath;
			this.order = order;
		}


		/// <summary>
		/// A null property path still yields a FieldOrder element, one with no field inside it.
		/// </summary>
		public override string ToString()
		{
			string str = "<t:FieldOrder Order=\"" + EnumUtil.ParseSortDirection(order) +"\">";

			if(propertyPath != null)
			{
				str += propertyPath.ToString();
			}

			str += "</t:FieldOrder>";

			return str;
		}
	}
}
