namespace Independentsoft.Exchange
{
	/// <summary>
	/// Colour of a note (MAPI colour code); None is not set.
	/// </summary>
	public enum NoteColor
	{
		None,
		Blue,
		Green,
		Pink,
		Yellow,
		White
	}
}
