/*
 * Holds grouping settings (property path, sort order and aggregate) and writes them as a GroupBy
 * XML fragment. The constructors only preset these values; ToString combines whatever is set at
 * the time it is called.
 */
namespace Independentsoft.Exchange
{
	public class GroupBy : IGroupBy
	{
		private PropertyPath   propertyPath;
		/// <summary>
		/// When no order is passed in, this holds the enum's default value, and ToString still
		/// writes it.
		/// </summary>
		private SortDirection  order;
		private AggregateOn    aggregateOn;
		
		public GroupBy()
		{

		}
			
		public GroupBy(PropertyPath propertyPath)
		{
			this.propertyPath = propertyPath;
		}

		public GroupBy(PropertyPath propertyPath, SortDirection order)
		{
			this.propertyPath = propertyPath;
			this.order        = order;
		}

		public GroupBy(PropertyPath propertyPath, AggregateOn aggregateOn)
		{
			this.propertyPath = propertyPath;
			this.aggregateOn  = aggregateOn;
		}

		public GroupBy(PropertyPath propertyPath, SortDirection order, AggregateOn aggregateOn)
		{
			this.propertyPath = propertyPath;
			this.order        = order;
			this.aggregateOn  = aggregateOn;
		}

		/// <summary>
		/// The Order attribute is always written. The path and then the aggregate are appended only
		/// when not null, so a bare GroupBy yields an element carrying just the attribute.
		/// </summary>
		public override string ToString()
		{
			string xml = "<GroupBy Order=\"" + EnumUtil.ParseSortDirection(order) + "\">";
			
			if(propertyPath != null)
			{
				xml += propertyPath.ToString();
			}

			if(aggregateOn != null)
			{
				xml += aggregateOn.ToString();
			}

			xml += "</GroupBy>";
			
			return xml;
		}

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

		public SortDirection Order 
		{
			get
			{
				return order;
			}
			set
			{
				order = value;
			}
		}

		public AggregateOn AggregateOn 
		{
			get
			{
				return aggregateOn;
			}
			set
			{
				aggregateOn = value;
			}
		}

	}
}
