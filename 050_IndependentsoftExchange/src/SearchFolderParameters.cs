#region Using directives

using System.Collections.Generic;

#endregion

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents search folder parameters.
	/// </summary>
    public class SearchFolderParameters
    {
		private Restriction restriction;
		private SearchFolderTraversal traversal;
		/// <summary>
		/// This list is replaced by the caller's list in the constructors that take one, so the
		/// caller's changes show up here and a null argument leaves FolderIds null.
		/// </summary>
		private IList<FolderId> folderIds				= new List<FolderId>();

        /// <summary>
        /// Default constructor.
        /// </summary>
        public SearchFolderParameters()
        {

        }

        /// <summary>
        /// Initializes a new instance of the Independentsoft.Exchange.SearchFolderParameters class using the specified values.
        /// </summary>
        /// <param name="folderIds">List of folder identifiers specifies which folders to include in the search. If this collection is empty all folders will be search. Default is empty collection.</param>
        public SearchFolderParameters(IList<FolderId> folderIds)
        {
            // The list is kept as given, not copied.
            this.folderIds = folderIds;
        }

        /// <summary>
        /// Initializes a new instance of the Independentsoft.Exchange.SearchFolderParameters class using the specified values.
        /// </summary>
        /// <param name="folderIds">List of folder identifiers specifies which folders to include in the search. If this collection is empty all folders will be search. Default is empty collection.</param>
        /// <param name="restriction">Restriction specifies search criteria that an item must meet to be included in the search results.</param>
        public SearchFolderParameters(IList<FolderId> folderIds, Restriction restriction)
        {
            this.folderIds = folderIds;
            this.restriction = restriction;
        }

        /// <summary>
        /// Initializes a new instance of the Independentsoft.Exchange.SearchFolderParameters class using the specified values.
        /// </summary>
        /// <param name="folderIds">List of folder identifiers specifies which folders to include in the search. If this collection is empty all folders will be search. Default is empty collection.</param>
        /// <param name="restriction">Restriction specifies search criteria that an item must meet to be included in the search results.</param>
        /// <param name="traversal">Search folder traversal type describes how the folder hierarchy traversal is performed for the search folder.</param>
        public SearchFolderParameters(IList<FolderId> folderIds, Restriction restriction, SearchFolderTraversal traversal)
        {
            this.folderIds = folderIds;
            this.restriction = restriction;
            this.traversal = traversal;
        }

		/// <summary>
		/// Returns the SearchParameters XML fragment rather than a readable description; the
		/// Traversal attribute is always written, with the enum default when traversal was never
		/// set.
		/// </summary>
		public override string ToString()
		{
			string inner = "<t:SearchParameters Traversal=\"" + EnumUtil.ParseSearchFolderTraversal(traversal) + "\" >";
			
			// A null restriction writes no Restriction element, so no search criteria are sent.
			if(restriction != null)
			{
				inner += "<t:Restriction>" + restriction.ToString() + "</t:Restriction>";
			}

			// A null or empty list writes no BaseFolderIds element at all.
			if(folderIds != null && folderIds.Count > 0)
            {
                inner += "<t:BaseFolderIds>";
				// Folder ids are written in list order, each one through its own ToXml.
				for (int i = 0; i < folderIds.Count; i++)				
				{
					inner += folderIds[i].ToXml();
				}
                inner += "</t:BaseFolderIds>";
			}

			inner += "</t:SearchParameters>";
		
			return inner;
		}
		
		/// <summary>
		/// Gets the list of folder identifiers specifies which folders to include in the search. If this collection is empty all folders will be search. Default is empty collection.
		/// </summary>
        public IList<FolderId> FolderIds
		{
			get{return folderIds;}
		}

		/// <summary>
        /// Gets or sets the search restriction.
		/// </summary>
        public Restriction Restriction
		{
			get{return restriction;}
			set{restriction = value;}
		}

        /// <summary>
        /// Gets or sets the search folder traversal type.
        /// </summary>
        public SearchFolderTraversal Traversal
		{
			get{return traversal;}
			set{traversal = value;}
		}
	}
}
