namespace Independentsoft.Exchange
{
	/// <summary>
	/// Delivery state of a tracked message.
	/// </summary>
	public enum MessageTrackingDeliveryStatus
	{
		Unsuccessful,
		Pending,
		Delivered,
		Transferred,
		Read
	}
}
