using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents a meeting response item that declines a meeting to the sender. It carries what an
	/// AcceptItem carries, under the t:DeclineItem element.
	/// </summary>
	public class DeclineItem : AcceptItem
	{
        /// <summary>
        /// Expects the reader positioned at or inside a DeclineItem element; parsing stops at its
        /// end tag or on an empty element.
        /// </summary>
        internal DeclineItem(XmlTextReader reader)
            : base(reader, "DeclineItem")
        {
        }
	}
}
