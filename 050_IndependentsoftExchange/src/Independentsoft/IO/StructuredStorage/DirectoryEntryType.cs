namespace Independentsoft.IO.StructuredStorage
{
	/// <summary>
	/// Kind of directory entry of a compound file.
	/// </summary>
	public enum DirectoryEntryType
	{
		Invalid,
		Storage,
		Stream,
		LockBytes,
		Property,
		Root
	}
}
