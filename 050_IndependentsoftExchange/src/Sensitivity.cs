namespace Independentsoft.Exchange
{
	/// <summary>
	/// Sensitivity of an item; None is not set.
	/// </summary>
	public enum Sensitivity
	{
		None,
		Normal,
		Personal,
		Private,
		Confidential
	}
}
