namespace Independentsoft.IO.StructuredStorage
{
	/// <summary>
	/// Colour of a directory entry in the red-black tree of a compound file.
	/// </summary>
	public enum Color
	{
		Red,
		Black
	}
}
