using System.Collections.Generic;
using System.IO;

namespace Independentsoft.IO.StructuredStorage
{
	/// <summary>
	/// Represents a collection of directory entries.
	/// </summary>
	public class DirectoryEntryList : List<DirectoryEntry>
	{
		/// <summary>
		/// Directory entry with specified name.
		/// </summary>
		/// <param name="name">the name of directory entry</param>
		/// <returns>return the directory entry</returns>
		public DirectoryEntry this[string name]
		{
			get
			{
				// Linear, case-sensitive search that returns the first match, so with duplicate
				// names later entries are never found. Returns null when nothing matches.
				for (int i = 0; i < this.Count; i++)
				{
					DirectoryEntry entry = this[i];

					if (entry.Name == name)
					{
						return entry;
					}
				}

				return null;
			}
		}


		/// <summary>
		/// Initializes a new instance of the Independentsoft.IO.StructuredStorage.DirectoryEntryList class.
		/// </summary>
		public DirectoryEntryList()
		{
		}
	}
}
