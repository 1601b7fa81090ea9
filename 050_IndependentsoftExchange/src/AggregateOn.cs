/*
 * Builds the t:AggregateOn XML fragment from a property path and an Aggregate choice, which
 * defaults to Maximum. The Aggregate attribute is always written. A null property path is omitted,
 * which leaves only the open and close tags.
 */
namespace Independentsoft.Exchange
{	
	public class AggregateOn
	{
		private PropertyPath propertyPath;
        private Aggregate aggregate = Independentsoft.Exchange.Aggregate.Maximum;
		
		public AggregateOn()
		{
		}

		public AggregateOn(PropertyPath propertyPath)
		{
			this.propertyPath = propertyPath;
		}

		public AggregateOn(PropertyPath propertyPath, Aggregate aggregate)
		{
			this.propertyPath = propertyPath;
			this.aggregate = aggregate;
		}

		public override string ToString()
		{
			// EnumUtil.ParseAggregate gives the attribute text for the chosen Aggregate value.
			string xml = "<t:AggregateOn Aggregate=\"" + EnumUtil.ParseAggregate(aggregate) + "\">";

			if (propertyPath != null)
			{
				xml += propertyPath.ToString();
			}

			xml += "</t:AggregateOn>";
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

        public Aggregate Aggregate
        {
            get
            {
                return aggregate;
            }
            set
            {
                aggregate = value;
            }
        }
    }
}
