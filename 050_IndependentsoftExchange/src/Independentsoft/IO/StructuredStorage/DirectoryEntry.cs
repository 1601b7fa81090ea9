namespace Independentsoft.IO.StructuredStorage
{
	/// <summary>
	/// An entry (storage or stream) of a compound file's directory, found by name in a DirectoryEntryList.
	/// </summary>
	public class DirectoryEntry
	{
		private string name;

		public string Name
		{
			get { return name; }
			set { name = value; }
		}
	}
}
