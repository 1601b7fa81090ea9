namespace Independentsoft.Exchange
{
	/// <summary>
	/// The format of an item body; HTML, Html and HtmlText are one value. None leaves the server default.
	/// </summary>
	public enum BodyType
	{
		None,
		Html,
		HTML = Html,
		HtmlText = Html,
		Text,
		Best
	}
}
