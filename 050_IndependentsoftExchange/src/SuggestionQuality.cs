namespace Independentsoft.Exchange
{
	/// <summary>
	/// Quality of a meeting time suggestion.
	/// </summary>
	public enum SuggestionQuality
	{
		None,
		Excellent,
		Good,
		Fair,
		Poor
	}
}
