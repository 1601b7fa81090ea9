/*
 * Holds the identifier of the item a response refers to, exposed as a settable property.
 */
using System.Net.Security;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents Exchange response item. 
	/// </summary>
	public abstract class ResponseItem : Item
	{
		internal ItemId referenceItemId;

		public ItemId ReferenceItemId
		{
			get { return  referenceItemId; }
			set{referenceItemId = value; }
		}
	}
}
