/*
 * Describes a page of results that starts at an offset and writes it as one self-closing XML
 * element. Which attributes the element gets depends on the values that are set. The
 * maxEntriesReturned value is held by the PageView base.
 */
namespace Independentsoft.Exchange
{
	public class IndexedPageView : PageView
	{
		private int offset;
		private IndexBasePoint basePoint;

		public IndexedPageView()
		{
		}

		public IndexedPageView(int offset)
		{
			this.offset = offset;
		}

		public IndexedPageView(int offset, IndexBasePoint basePoint)
		{
			this.offset = offset;
			this.basePoint = basePoint;
		}

		public IndexedPageView(int offset, IndexBasePoint basePoint, int maxEntriesReturned)
		{
			this.offset = offset;
			this.basePoint = basePoint;
			this.maxEntriesReturned = maxEntriesReturned;
		}

		/// <summary>
		/// Builds the element by concatenation. MaxEntriesReturned appears only above zero, Offset
		/// whenever it is zero or more, and BasePoint always. Offset defaults to 0, so even a
		/// parameterless instance writes Offset="0". Example: offset 10 and max 5 give
		/// &lt;localName MaxEntriesReturned="5" Offset="10" BasePoint="..."/&gt;.
		/// </summary>
		internal override string ToXml(string localName)
		{
			string xml = "<" + localName;
			
			if (maxEntriesReturned > 0)
			{
				xml += " MaxEntriesReturned=\"" + maxEntriesReturned + "\"";
			}

			if (offset > -1)
			{
				xml += " Offset=\"" + offset + "\"";
			}

			xml += " BasePoint=\"" + EnumUtil.ParseIndexBasePoint(basePoint) + "\"";
			
			xml += "/>";
			return xml;
		}

		public int Offset
		{
			get { return offset; }
			set { offset = value; }
		}
		
		public IndexBasePoint BasePoint
		{
			get { return basePoint; }
			set { basePoint = value; }
		}
	}
}
