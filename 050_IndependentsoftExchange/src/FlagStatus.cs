namespace Independentsoft.Exchange
{
	/// <summary>
	/// State of a flag: None/NoValue is not set; Marked and Flagged are one value.
	/// </summary>
	public enum FlagStatus
	{
		None,
		NoValue = None,
		NotFlagged,
		Complete,
		Marked,
		Flagged = Marked
	}
}
