namespace Independentsoft.Exchange
{
	/// <summary>
	/// Colour of a category (None is no colour).
	/// </summary>
	public enum CategoryColor
	{
		None,
		Red,
		Orange,
		Peach,
		Yellow,
		Green,
		Teal,
		Olive,
		Blue,
		Purple,
		Maroon,
		Steel,
		DarkSteel,
		Gray,
		DarkGray,
		Black,
		DarkRed,
		DarkOrange,
		DarkPeach,
		DarkYellow,
		DarkGreen,
		DarkTeal,
		DarkOlive,
		DarkBlue,
		DarkPurple,
		DarkMaroon
	}
}
