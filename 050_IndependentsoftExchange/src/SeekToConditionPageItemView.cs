/*
 * A paging view that places the start on the first item matching a restriction. ToXml writes an
 * element with the caller's name that always carries a BasePoint attribute and carries
 * MaxEntriesReturned only when it is positive. When set, the restriction is wrapped in
 * t:Condition.
 */
namespace Independentsoft.Exchange
{
	public class SeekToConditionPageItemView : PageView
	{
        private Restriction restriction;
        private IndexBasePoint basePoint;
		
		public SeekToConditionPageItemView()
		{
        }

        public SeekToConditionPageItemView(Restriction restriction)
        {
            this.restriction = restriction;
        }

        public SeekToConditionPageItemView(Restriction restriction, IndexBasePoint basePoint)
        {
            this.restriction = restriction;
            this.basePoint = basePoint;
        }

        public Restriction Restriction
        {
            get{return restriction;}
            set{this.restriction = value;}
        }

        public IndexBasePoint BasePoint
        {
            get { return basePoint; }
            set { this.basePoint = value; }
        }

        internal override string ToXml(string localName)
		{
            // Always written, even when basePoint was never set and so holds the enum's default
            // value.
            string basePointXml = " BasePoint=\"" + EnumUtil.ParseIndexBasePoint(basePoint) + "\"";
            string maxEntriesReturnedXml = "";

			// Zero or a negative value leaves the attribute out; 10 gives MaxEntriesReturned="10".
			if(maxEntriesReturned > 0)
			{
				maxEntriesReturnedXml = " MaxEntriesReturned=\"" + maxEntriesReturned + "\"";
			}

            string xml = "<" + localName + basePointXml + maxEntriesReturnedXml +">";

            if (restriction != null)
            {
                xml += "<t:Condition>" + restriction.ToString() + "</t:Condition>";
            }

            xml += "</" + localName + ">";
            
			return xml;
		}
	}
}
