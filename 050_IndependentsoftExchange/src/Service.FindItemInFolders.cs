namespace Independentsoft.Exchange
{
	public partial  class  Service
	{
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="propertyPaths">Collection of property paths that specifies the properties to retrieve.</param>
		/// <param name="traversal">Specifies the scope of a search in conjunction with parentFolders. Traversal semantics apply whether this operation is used against public folders or private folders.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, System.Collections.Generic.IList<PropertyPath> propertyPaths, ItemQueryTraversal traversal)
		{
			// The cast is needed because a bare null fits both the PropertyOrder and the
			// IList<PropertyOrder> overloads. This is the only short property-path overload that
			// passes the caller's traversal through; the others fix it to Shallow.
			return  FindItem(parentFolders, propertyPaths, null, null, (System.Collections.Generic.IList<PropertyOrder>)null, null, traversal);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="propertyPaths">Collection of property paths that specifies the properties to retrieve.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, System.Collections.Generic.IList<PropertyPath> propertyPaths, Restriction restriction, IGroupBy groupBy)
		{
			// Sorting and paging are left out and traversal is fixed to Shallow. The typed null
			// sends the call down the list route, so no empty order list is made.
			return  FindItem(parentFolders, propertyPaths, restriction, groupBy, (System.Collections.Generic.IList<PropertyOrder>)null, null, ItemQueryTraversal.Shallow);
		}
	
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="propertyPaths">Collection of property paths that specifies the properties to retrieve.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, System.Collections.Generic.IList<PropertyPath> propertyPaths, Restriction restriction, PropertyOrder propertyOrder)
		{
			// The static type of propertyOrder routes this through the single-order overloads. A
			// null order is therefore turned into an empty list further down rather than passed on
			// as null.
			return  FindItem(parentFolders, propertyPaths, restriction, null, propertyOrder, null, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="propertyPaths">Collection of property paths that specifies the properties to retrieve.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <param name="view">Controls pagination.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, System.Collections.Generic.IList<PropertyPath> propertyPaths, Restriction restriction, PropertyOrder propertyOrder, View view)
		{
			// Same single-order route as above with paging added. Grouping is left out and
			// traversal is fixed to Shallow.
			return  FindItem(parentFolders, propertyPaths, restriction, null, propertyOrder, view, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="propertyPaths">Collection of property paths that specifies the properties to retrieve.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, System.Collections.Generic.IList<PropertyPath> propertyPaths, Restriction restriction, System.Collections.Generic.IList<PropertyOrder> propertyOrder)
		{
			// The list overload is chosen by the argument's static type, so the caller's list,
			// null or empty, reaches the end of the chain unchanged.
			return  FindItem(parentFolders, propertyPaths, restriction, null, propertyOrder, null, ItemQueryTraversal.Shallow);
		}
	
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="propertyPaths">Collection of property paths that specifies the properties to retrieve.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <param name="view">Controls pagination.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, System.Collections.Generic.IList<PropertyPath> propertyPaths, Restriction restriction, System.Collections.Generic.IList<PropertyOrder> propertyOrder, View view)
		{
			// Same as the list overload above, with the view passed through for paging and
			// traversal fixed to Shallow.
			return  FindItem(parentFolders, propertyPaths, restriction, null, propertyOrder, view, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="propertyPaths">Collection of property paths that specifies the properties to retrieve.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="view">Controls pagination.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, System.Collections.Generic.IList<PropertyPath> propertyPaths, Restriction restriction, View view)
		{
			// No sort order is given. The cast is needed to choose between the two seven-argument
			// overloads, and it picks the list route.
			return  FindItem(parentFolders, propertyPaths, restriction, null, (System.Collections.Generic.IList<PropertyOrder>)null, view, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="propertyPaths">Collection of property paths that specifies the properties to retrieve.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, System.Collections.Generic.IList<PropertyPath> propertyPaths, IGroupBy groupBy, PropertyOrder propertyOrder)
		{
			// A bare null is accepted for restriction because every seven-argument overload takes
			// a Restriction in that place. Only the sort-order position needs a typed value to
			// pick an overload.
			return  FindItem(parentFolders, propertyPaths, null, groupBy, propertyOrder, null, ItemQueryTraversal.Shallow);
		}
	
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="propertyPaths">Collection of property paths that specifies the properties to retrieve.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, System.Collections.Generic.IList<PropertyPath> propertyPaths, IGroupBy groupBy, System.Collections.Generic.IList<PropertyOrder> propertyOrder)
		{
			// Grouping with a list of sort orders. The list is passed on as given, and traversal
			// is fixed to Shallow.
			return  FindItem(parentFolders, propertyPaths, null, groupBy, propertyOrder, null, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="propertyPaths">Collection of property paths that specifies the properties to retrieve.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <param name="view">Controls pagination.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, System.Collections.Generic.IList<PropertyPath> propertyPaths, IGroupBy groupBy, View view)
		{
			// Grouping with paging but no sort. The cast resolves the overload that a bare null
			// would make ambiguous.
			return  FindItem(parentFolders, propertyPaths, null, groupBy, (System.Collections.Generic.IList<PropertyOrder>)null, view, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="propertyPaths">Collection of property paths that specifies the properties to retrieve.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <param name="view">Controls pagination.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, System.Collections.Generic.IList<PropertyPath> propertyPaths, IGroupBy groupBy, PropertyOrder propertyOrder, View view)
		{
			// Single-order route with grouping and paging. A null order here ends up as an empty
			// list, not null.
			return  FindItem(parentFolders, propertyPaths, null, groupBy, propertyOrder, view, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="propertyPaths">Collection of property paths that specifies the properties to retrieve.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <param name="view">Controls pagination.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, System.Collections.Generic.IList<PropertyPath> propertyPaths, IGroupBy groupBy, System.Collections.Generic.IList<PropertyOrder> propertyOrder, View view)
		{
			// List-order route with grouping and paging. A null list here stays null, unlike in
			// the single-order overload above.
			return  FindItem(parentFolders, propertyPaths, null, groupBy, propertyOrder, view, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="propertyPaths">Collection of property paths that specifies the properties to retrieve.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <param name="view">Controls pagination.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, System.Collections.Generic.IList<PropertyPath> propertyPaths, PropertyOrder propertyOrder, View view)
		{
			// Only sort order and paging are given. Restriction and grouping are both bare nulls,
			// which is allowed because those positions have one type in every overload.
			return  FindItem(parentFolders, propertyPaths, null, null, propertyOrder, view, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="propertyPaths">Collection of property paths that specifies the properties to retrieve.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <param name="view">Controls pagination.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, System.Collections.Generic.IList<PropertyPath> propertyPaths, System.Collections.Generic.IList<PropertyOrder> propertyOrder, View view)
		{
			// List-order counterpart of the overload above. The caller's list is not copied or
			// wrapped.
			return  FindItem(parentFolders, propertyPaths, null, null, propertyOrder, view, ItemQueryTraversal.Shallow);
		}
	
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="propertyPaths">Collection of property paths that specifies the properties to retrieve.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, System.Collections.Generic.IList<PropertyPath> propertyPaths, Restriction restriction, IGroupBy groupBy, PropertyOrder propertyOrder)
		{
			// Restriction, grouping and a single order with no view. Traversal is fixed to
			// Shallow, so subfolders are not searched through this overload.
			return  FindItem(parentFolders, propertyPaths, restriction, groupBy, propertyOrder, null, ItemQueryTraversal.Shallow);
		}
	
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="propertyPaths">Collection of property paths that specifies the properties to retrieve.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, System.Collections.Generic.IList<PropertyPath> propertyPaths, Restriction restriction, IGroupBy groupBy, System.Collections.Generic.IList<PropertyOrder> propertyOrder)
		{
			// List counterpart of the overload above. The list reaches the end of the chain as
			// given.
			return  FindItem(parentFolders, propertyPaths, restriction, groupBy, propertyOrder, null, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="propertyPaths">Collection of property paths that specifies the properties to retrieve.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <param name="view">Controls pagination.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, System.Collections.Generic.IList<PropertyPath> propertyPaths, Restriction restriction, IGroupBy groupBy, PropertyOrder propertyOrder, View view)
		{
			// Every option except traversal and keyword query is passed on. Traversal is fixed to
			// Shallow.
			return  FindItem(parentFolders, propertyPaths, restriction, groupBy, propertyOrder, view, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="propertyPaths">Collection of property paths that specifies the properties to retrieve.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <param name="view">Controls pagination.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, System.Collections.Generic.IList<PropertyPath> propertyPaths, Restriction restriction, IGroupBy groupBy, System.Collections.Generic.IList<PropertyOrder> propertyOrder, View view)
		{
			// List counterpart of the overload above. To choose a different traversal, use the
			// seven-argument overload that follows.
			return  FindItem(parentFolders, propertyPaths, restriction, groupBy, propertyOrder, view, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="propertyPaths">Collection of property paths that specifies the properties to retrieve.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <param name="view">Controls pagination.</param>
		/// <param name="traversal">Specifies the scope of a search in conjunction with parentFolders. Traversal semantics apply whether this operation is used against public folders or private folders.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, System.Collections.Generic.IList<PropertyPath> propertyPaths, Restriction restriction, IGroupBy groupBy, PropertyOrder propertyOrder, View view, ItemQueryTraversal traversal)
		{
			// This overload and its list twin below are the only places where property paths
			// become a shape. Every overload that takes paths ends up at one of them.
			ItemShape itemShape = new  ItemShape(propertyPaths);
			// itemShape is typed ItemShape and propertyOrder is a single PropertyOrder, so the
			// call binds to the shape overload that wraps the order into a list.
			return  FindItem(parentFolders, itemShape, restriction, groupBy, propertyOrder, view, traversal);
		}
	
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="propertyPaths">Collection of property paths that specifies the properties to retrieve.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <param name="view">Controls pagination.</param>
		/// <param name="traversal">Specifies the scope of a search in conjunction with parentFolders. Traversal semantics apply whether this operation is used against public folders or private folders.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, System.Collections.Generic.IList<PropertyPath> propertyPaths, Restriction restriction, IGroupBy groupBy, System.Collections.Generic.IList<PropertyOrder> propertyOrder, View view, ItemQueryTraversal traversal)
		{
			// A new shape is built from the caller's paths on each call, so no shape object is
			// shared between calls.
			ItemShape itemShape = new  ItemShape(propertyPaths);
			// The order is already a list here, so the call goes straight to the list overload and
			// a null list stays null rather than becoming empty.
			return  FindItem(parentFolders, itemShape, restriction, groupBy, propertyOrder, view, traversal);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders)
		{
			// With neither property paths nor a shape given, the default is the AllProperties
			// shape. A new instance is built on each call, so no shape object is shared between
			// calls.
			ItemShape itemShape = new  ItemShape(ShapeType.AllProperties);			
			// A bare null would fit both the PropertyOrder and the IList<PropertyOrder>
			// seven-argument overloads and the call would not compile. The cast picks the list
			// overload, which skips the single-order wrapping and passes the null on as null.
			return  FindItem(parentFolders, itemShape, null, null, (System.Collections.Generic.IList<PropertyOrder>)null, null, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, Restriction restriction)
		{
			// AllProperties is the default shape when no property paths are given. Only the
			// restriction is passed on; sort and view are absent.
			ItemShape itemShape = new  ItemShape(ShapeType.AllProperties);
			// The typed null picks the list route, so the end of the chain sees a null order list
			// rather than an empty one.
			return  FindItem(parentFolders, itemShape, restriction, null, (System.Collections.Generic.IList<PropertyOrder>)null, null, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, IGroupBy groupBy)
		{
			// Fresh AllProperties shape with grouping only. Restriction, sort order and view are
			// left out.
			ItemShape itemShape = new  ItemShape(ShapeType.AllProperties);
			// Typed null for the order list; traversal is fixed to Shallow.
			return  FindItem(parentFolders, itemShape, null, groupBy, (System.Collections.Generic.IList<PropertyOrder>)null, null, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, PropertyOrder propertyOrder)
		{
			// The AllProperties default again. The single order goes through the wrapping step, so
			// a null order reaches the end as an empty list.
			ItemShape itemShape = new  ItemShape(ShapeType.AllProperties);
			// Binds to the shape overload that takes a single PropertyOrder, chosen by the
			// parameter's static type.
			return  FindItem(parentFolders, itemShape, null, null, propertyOrder, null, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, System.Collections.Generic.IList<PropertyOrder> propertyOrder)
		{
			// The AllProperties default, this time with a list of orders.
			ItemShape itemShape = new  ItemShape(ShapeType.AllProperties);
			// The list is passed on as given, null included.
			return  FindItem(parentFolders, itemShape, null, null, propertyOrder, null, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="view">Controls pagination.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, View view)
		{
			// The AllProperties default with paging only.
			ItemShape itemShape = new  ItemShape(ShapeType.AllProperties);
			// The cast picks the list route; no sorting is requested.
			return  FindItem(parentFolders, itemShape, null, null, (System.Collections.Generic.IList<PropertyOrder>)null, view, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="traversal">Specifies the scope of a search in conjunction with parentFolders. Traversal semantics apply whether this operation is used against public folders or private folders.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, ItemQueryTraversal traversal)
		{
			// The AllProperties default, with the only traversal choice that this group of
			// overloads allows.
			ItemShape itemShape = new  ItemShape(ShapeType.AllProperties);
			// The caller's traversal is passed through, while every other option is null. This is
			// the only AllProperties overload with fewer than six arguments that does not fix
			// traversal to Shallow.
			return  FindItem(parentFolders, itemShape, null, null, (System.Collections.Generic.IList<PropertyOrder>)null, null, traversal);
		}
	
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, Restriction restriction, IGroupBy groupBy)
		{
			// AllProperties default with a restriction and grouping.
			ItemShape itemShape = new  ItemShape(ShapeType.AllProperties);
			// Typed null for the sort list; traversal is fixed to Shallow.
			return  FindItem(parentFolders, itemShape, restriction, groupBy, (System.Collections.Generic.IList<PropertyOrder>)null, null, ItemQueryTraversal.Shallow);
		}
	
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, Restriction restriction, PropertyOrder propertyOrder)
		{
			// AllProperties default with a restriction and a single order.
			ItemShape itemShape = new  ItemShape(ShapeType.AllProperties);
			// Single-order route, so a null order is turned into an empty list further down.
			return  FindItem(parentFolders, itemShape, restriction, null, propertyOrder, null, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <param name="view">Controls pagination.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, Restriction restriction, PropertyOrder propertyOrder, View view)
		{
			// AllProperties default with restriction, single order and paging.
			ItemShape itemShape = new  ItemShape(ShapeType.AllProperties);
			// Grouping is left out and traversal is fixed to Shallow.
			return  FindItem(parentFolders, itemShape, restriction, null, propertyOrder, view, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, Restriction restriction, System.Collections.Generic.IList<PropertyOrder> propertyOrder)
		{
			// AllProperties default with restriction and a list of orders.
			ItemShape itemShape = new  ItemShape(ShapeType.AllProperties);
			// The list route leaves a null list as null.
			return  FindItem(parentFolders, itemShape, restriction, null, propertyOrder, null, ItemQueryTraversal.Shallow);
		}
	
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <param name="view">Controls pagination.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, Restriction restriction, System.Collections.Generic.IList<PropertyOrder> propertyOrder, View view)
		{
			// AllProperties default with restriction, a list of orders and paging.
			ItemShape itemShape = new  ItemShape(ShapeType.AllProperties);
			// Grouping is null and traversal is fixed to Shallow.
			return  FindItem(parentFolders, itemShape, restriction, null, propertyOrder, view, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="view">Controls pagination.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, Restriction restriction, View view)
		{
			// AllProperties default with restriction and paging, but no sort.
			ItemShape itemShape = new  ItemShape(ShapeType.AllProperties);
			// The cast resolves the otherwise ambiguous null for the sort order.
			return  FindItem(parentFolders, itemShape, restriction, null, (System.Collections.Generic.IList<PropertyOrder>)null, view, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, IGroupBy groupBy, PropertyOrder propertyOrder)
		{
			// AllProperties default with grouping and a single order.
			ItemShape itemShape = new  ItemShape(ShapeType.AllProperties);
			// Single-order route; restriction and view are null.
			return  FindItem(parentFolders, itemShape, null, groupBy, propertyOrder, null, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, IGroupBy groupBy, System.Collections.Generic.IList<PropertyOrder> propertyOrder)
		{
			// AllProperties default with grouping and a list of orders.
			ItemShape itemShape = new  ItemShape(ShapeType.AllProperties);
			// List route; the list is passed on unchanged.
			return  FindItem(parentFolders, itemShape, null, groupBy, propertyOrder, null, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <param name="view">Controls pagination.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, IGroupBy groupBy, View view)
		{
			// AllProperties default with grouping and paging.
			ItemShape itemShape = new  ItemShape(ShapeType.AllProperties);
			// Typed null picks the list route; traversal is fixed to Shallow.
			return  FindItem(parentFolders, itemShape, null, groupBy, (System.Collections.Generic.IList<PropertyOrder>)null, view, ItemQueryTraversal.Shallow);
		}
	
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <param name="view">Controls pagination.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, IGroupBy groupBy, PropertyOrder propertyOrder, View view)
		{
			// AllProperties default with grouping, a single order and paging.
			ItemShape itemShape = new  ItemShape(ShapeType.AllProperties);
			// Single-order route, so a null order ends up as an empty list.
			return  FindItem(parentFolders, itemShape, null, groupBy, propertyOrder, view, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <param name="view">Controls pagination.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, IGroupBy groupBy, System.Collections.Generic.IList<PropertyOrder> propertyOrder, View view)
		{
			// AllProperties default with grouping, a list of orders and paging.
			ItemShape itemShape = new  ItemShape(ShapeType.AllProperties);
			// List route with restriction null and traversal fixed to Shallow.
			return  FindItem(parentFolders, itemShape, null, groupBy, propertyOrder, view, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <param name="view">Controls pagination.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, PropertyOrder propertyOrder, View view)
		{
			// AllProperties default with a single order and paging.
			ItemShape itemShape = new  ItemShape(ShapeType.AllProperties);
			// Restriction and grouping are bare nulls; the single-order type decides the overload.
			return  FindItem(parentFolders, itemShape, null, null, propertyOrder, view, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <param name="view">Controls pagination.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, System.Collections.Generic.IList<PropertyOrder> propertyOrder, View view)
		{
			// AllProperties default with a list of orders and paging.
			ItemShape itemShape = new  ItemShape(ShapeType.AllProperties);
			// The list is passed on as given.
			return  FindItem(parentFolders, itemShape, null, null, propertyOrder, view, ItemQueryTraversal.Shallow);
		}
	
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, Restriction restriction, IGroupBy groupBy, PropertyOrder propertyOrder)
		{
			// AllProperties default with restriction, grouping and a single order.
			ItemShape itemShape = new  ItemShape(ShapeType.AllProperties);
			// No view is passed, and traversal is fixed to Shallow.
			return  FindItem(parentFolders, itemShape, restriction, groupBy, propertyOrder, null, ItemQueryTraversal.Shallow);
		}
	
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, Restriction restriction, IGroupBy groupBy, System.Collections.Generic.IList<PropertyOrder> propertyOrder)
		{
			// AllProperties default with restriction, grouping and a list of orders.
			ItemShape itemShape = new  ItemShape(ShapeType.AllProperties);
			// List route; no view, and traversal is fixed to Shallow.
			return  FindItem(parentFolders, itemShape, restriction, groupBy, propertyOrder, null, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <param name="view">Controls pagination.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, Restriction restriction, IGroupBy groupBy, PropertyOrder propertyOrder, View view)
		{
			// AllProperties default with every option except traversal.
			ItemShape itemShape = new  ItemShape(ShapeType.AllProperties);
			// Single-order route with traversal fixed to Shallow.
			return  FindItem(parentFolders, itemShape, restriction, groupBy, propertyOrder, view, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <param name="view">Controls pagination.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, Restriction restriction, IGroupBy groupBy, System.Collections.Generic.IList<PropertyOrder> propertyOrder, View view)
		{
			// AllProperties default with every option except traversal, sorting by list.
			ItemShape itemShape = new  ItemShape(ShapeType.AllProperties);
			// List route with traversal fixed to Shallow.
			return  FindItem(parentFolders, itemShape, restriction, groupBy, propertyOrder, view, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <param name="view">Controls pagination.</param>
		/// <param name="traversal">Specifies the scope of a search in conjunction with parentFolders. Traversal semantics apply whether this operation is used against public folders or private folders.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, Restriction restriction, IGroupBy groupBy, PropertyOrder propertyOrder, View view, ItemQueryTraversal traversal)
		{
			// AllProperties default where the caller chooses the traversal as well.
			ItemShape itemShape = new  ItemShape(ShapeType.AllProperties);
			// Every argument is passed through; a null order still becomes an empty list at the
			// wrapping step.
			return  FindItem(parentFolders, itemShape, restriction, groupBy, propertyOrder, view, traversal);
		}
	
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <param name="view">Controls pagination.</param>
		/// <param name="traversal">Specifies the scope of a search in conjunction with parentFolders. Traversal semantics apply whether this operation is used against public folders or private folders.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, Restriction restriction, IGroupBy groupBy, System.Collections.Generic.IList<PropertyOrder> propertyOrder, View view, ItemQueryTraversal traversal)
		{
			// AllProperties default with the caller's traversal and a list of orders.
			ItemShape itemShape = new  ItemShape(ShapeType.AllProperties);
			// Every argument is passed through, and the order list is not wrapped.
			return  FindItem(parentFolders, itemShape, restriction, groupBy, propertyOrder, view, traversal);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="itemShape">Specifies the property set that is returned, either by using the base shape, which returns only a few selected properties, or by using the AllProperties shape.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, ItemShape itemShape)
		{
			// The caller's shape object is passed on as is, not rebuilt. All other options are
			// null and traversal is fixed to Shallow.
			return  FindItem(parentFolders, itemShape, null, null, (System.Collections.Generic.IList<PropertyOrder>)null, null, ItemQueryTraversal.Shallow);
		}
	
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="itemShape">Specifies the property set that is returned, either by using the base shape, which returns only a few selected properties, or by using the AllProperties shape.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, ItemShape itemShape, Restriction restriction)
		{
			// Caller's shape with a restriction only; the typed null picks the list route.
			return  FindItem(parentFolders, itemShape, restriction, null, (System.Collections.Generic.IList<PropertyOrder>)null, null, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="itemShape">Specifies the property set that is returned, either by using the base shape, which returns only a few selected properties, or by using the AllProperties shape.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, ItemShape itemShape, IGroupBy groupBy)
		{
			// Caller's shape with grouping only; the typed null for sort order resolves the
			// overload.
			return  FindItem(parentFolders, itemShape, null, groupBy, (System.Collections.Generic.IList<PropertyOrder>)null, null, ItemQueryTraversal.Shallow);
		}
	
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="itemShape">Specifies the property set that is returned, either by using the base shape, which returns only a few selected properties, or by using the AllProperties shape.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, ItemShape itemShape, PropertyOrder propertyOrder)
		{
			// Caller's shape with a single order, which goes through the wrapping step.
			return  FindItem(parentFolders, itemShape, null, null, propertyOrder, null, ItemQueryTraversal.Shallow);
		}
	
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="itemShape">Specifies the property set that is returned, either by using the base shape, which returns only a few selected properties, or by using the AllProperties shape.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, ItemShape itemShape, System.Collections.Generic.IList<PropertyOrder> propertyOrder)
		{
			// Caller's shape with a list of orders, passed on unchanged.
			return  FindItem(parentFolders, itemShape, null, null, propertyOrder, null, ItemQueryTraversal.Shallow);
		}
	
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="itemShape">Specifies the property set that is returned, either by using the base shape, which returns only a few selected properties, or by using the AllProperties shape.</param>
		/// <param name="view">Controls pagination.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, ItemShape itemShape, View view)
		{
			// Caller's shape with paging only; no sorting.
			return  FindItem(parentFolders, itemShape, null, null, (System.Collections.Generic.IList<PropertyOrder>)null, view, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="itemShape">Specifies the property set that is returned, either by using the base shape, which returns only a few selected properties, or by using the AllProperties shape.</param>
		/// <param name="traversal">Specifies the scope of a search in conjunction with parentFolders. Traversal semantics apply whether this operation is used against public folders or private folders.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, ItemShape itemShape, ItemQueryTraversal traversal)
		{
			// Caller's shape and traversal are passed through, and every other option is null.
			// This is the short shape overload that does not fix traversal to Shallow.
			return  FindItem(parentFolders, itemShape, null, null, (System.Collections.Generic.IList<PropertyOrder>)null, null, traversal);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="itemShape">Specifies the property set that is returned, either by using the base shape, which returns only a few selected properties, or by using the AllProperties shape.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, ItemShape itemShape, Restriction restriction, IGroupBy groupBy)
		{
			// Caller's shape with a restriction and grouping; the cast picks the list route.
			return  FindItem(parentFolders, itemShape, restriction, groupBy, (System.Collections.Generic.IList<PropertyOrder>)null, null, ItemQueryTraversal.Shallow);
		}
	
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="itemShape">Specifies the property set that is returned, either by using the base shape, which returns only a few selected properties, or by using the AllProperties shape.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, ItemShape itemShape, Restriction restriction, PropertyOrder propertyOrder)
		{
			// Caller's shape with a restriction and a single order; grouping and view are null.
			return  FindItem(parentFolders, itemShape, restriction, null, propertyOrder, null, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="itemShape">Specifies the property set that is returned, either by using the base shape, which returns only a few selected properties, or by using the AllProperties shape.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <param name="view">Controls pagination.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, ItemShape itemShape, Restriction restriction, PropertyOrder propertyOrder, View view)
		{
			// As above with paging added; traversal is fixed to Shallow.
			return  FindItem(parentFolders, itemShape, restriction, null, propertyOrder, view, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="itemShape">Specifies the property set that is returned, either by using the base shape, which returns only a few selected properties, or by using the AllProperties shape.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, ItemShape itemShape, Restriction restriction, System.Collections.Generic.IList<PropertyOrder> propertyOrder)
		{
			// Caller's shape with a restriction and a list of orders.
			return  FindItem(parentFolders, itemShape, restriction, null, propertyOrder, null, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="itemShape">Specifies the property set that is returned, either by using the base shape, which returns only a few selected properties, or by using the AllProperties shape.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <param name="view">Controls pagination.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, ItemShape itemShape, Restriction restriction, System.Collections.Generic.IList<PropertyOrder> propertyOrder, View view)
		{
			// As above with paging added; the list is not wrapped.
			return  FindItem(parentFolders, itemShape, restriction, null, propertyOrder, view, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="itemShape">Specifies the property set that is returned, either by using the base shape, which returns only a few selected properties, or by using the AllProperties shape.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="view">Controls pagination.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, ItemShape itemShape, Restriction restriction, View view)
		{
			// Caller's shape with a restriction and paging; the typed null stands for no sort.
			return  FindItem(parentFolders, itemShape, restriction, null, (System.Collections.Generic.IList<PropertyOrder>)null, view, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="itemShape">Specifies the property set that is returned, either by using the base shape, which returns only a few selected properties, or by using the AllProperties shape.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, ItemShape itemShape, IGroupBy groupBy, PropertyOrder propertyOrder)
		{
			// Caller's shape with grouping and a single order; restriction is a bare null.
			return  FindItem(parentFolders, itemShape, null, groupBy, propertyOrder, null, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="itemShape">Specifies the property set that is returned, either by using the base shape, which returns only a few selected properties, or by using the AllProperties shape.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, ItemShape itemShape, IGroupBy groupBy, System.Collections.Generic.IList<PropertyOrder> propertyOrder)
		{
			// Caller's shape with grouping and a list of orders.
			return  FindItem(parentFolders, itemShape, null, groupBy, propertyOrder, null, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="itemShape">Specifies the property set that is returned, either by using the base shape, which returns only a few selected properties, or by using the AllProperties shape.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <param name="view">Controls pagination.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, ItemShape itemShape, IGroupBy groupBy, View view)
		{
			// Caller's shape with grouping and paging; the cast resolves the sort-order overload.
			return  FindItem(parentFolders, itemShape, null, groupBy, (System.Collections.Generic.IList<PropertyOrder>)null, view, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="itemShape">Specifies the property set that is returned, either by using the base shape, which returns only a few selected properties, or by using the AllProperties shape.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <param name="view">Controls pagination.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, ItemShape itemShape, IGroupBy groupBy, PropertyOrder propertyOrder, View view)
		{
			// Caller's shape with grouping, a single order and paging.
			return  FindItem(parentFolders, itemShape, null, groupBy, propertyOrder, view, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="itemShape">Specifies the property set that is returned, either by using the base shape, which returns only a few selected properties, or by using the AllProperties shape.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <param name="view">Controls pagination.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, ItemShape itemShape, IGroupBy groupBy, System.Collections.Generic.IList<PropertyOrder> propertyOrder, View view)
		{
			// Caller's shape with grouping, a list of orders and paging.
			return  FindItem(parentFolders, itemShape, null, groupBy, propertyOrder, view, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="itemShape">Specifies the property set that is returned, either by using the base shape, which returns only a few selected properties, or by using the AllProperties shape.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <param name="view">Controls pagination.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, ItemShape itemShape, PropertyOrder propertyOrder, View view)
		{
			// Caller's shape with a single order and paging; restriction and grouping are null.
			return  FindItem(parentFolders, itemShape, null, null, propertyOrder, view, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="itemShape">Specifies the property set that is returned, either by using the base shape, which returns only a few selected properties, or by using the AllProperties shape.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <param name="view">Controls pagination.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, ItemShape itemShape, System.Collections.Generic.IList<PropertyOrder> propertyOrder, View view)
		{
			// Caller's shape with a list of orders and paging; restriction and grouping are null.
			return  FindItem(parentFolders, itemShape, null, null, propertyOrder, view, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="itemShape">Specifies the property set that is returned, either by using the base shape, which returns only a few selected properties, or by using the AllProperties shape.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, ItemShape itemShape, Restriction restriction, IGroupBy groupBy, PropertyOrder propertyOrder)
		{
			// Caller's shape with restriction, grouping and a single order; no view.
			return  FindItem(parentFolders, itemShape, restriction, groupBy, propertyOrder, null, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="itemShape">Specifies the property set that is returned, either by using the base shape, which returns only a few selected properties, or by using the AllProperties shape.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, ItemShape itemShape, Restriction restriction, IGroupBy groupBy, System.Collections.Generic.IList<PropertyOrder> propertyOrder)
		{
			// Caller's shape with restriction, grouping and a list of orders; no view.
			return  FindItem(parentFolders, itemShape, restriction, groupBy, propertyOrder, null, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="itemShape">Specifies the property set that is returned, either by using the base shape, which returns only a few selected properties, or by using the AllProperties shape.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <param name="view">Controls pagination.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, ItemShape itemShape, Restriction restriction, IGroupBy groupBy, PropertyOrder propertyOrder, View view)
		{
			// Every option except traversal; the single order goes through the wrapping step.
			return  FindItem(parentFolders, itemShape, restriction, groupBy, propertyOrder, view, ItemQueryTraversal.Shallow);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="itemShape">Specifies the property set that is returned, either by using the base shape, which returns only a few selected properties, or by using the AllProperties shape.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <param name="view">Controls pagination.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, ItemShape itemShape, Restriction restriction, IGroupBy groupBy, System.Collections.Generic.IList<PropertyOrder> propertyOrder, View view)
		{
			// Every option except traversal; the order list goes straight on. Traversal is fixed
			// to Shallow.
			return  FindItem(parentFolders, itemShape, restriction, groupBy, propertyOrder, view, ItemQueryTraversal.Shallow);
		}
	
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="itemShape">Specifies the property set that is returned, either by using the base shape, which returns only a few selected properties, or by using the AllProperties shape.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <param name="view">Controls pagination.</param>
		/// <param name="traversal">Specifies the scope of a search in conjunction with parentFolders. Traversal semantics apply whether this operation is used against public folders or private folders.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, ItemShape itemShape, Restriction restriction, IGroupBy groupBy, PropertyOrder propertyOrder, View view, ItemQueryTraversal traversal)
		{	
			// Every single-order overload funnels into this list, so the list overloads always
			// receive a non-null list from this path: a null order becomes an empty list. The
			// IList overloads, by contrast, pass the caller's list on as given, null included, so
			// the next step can see either form.
			System.Collections.Generic.IList<PropertyOrder> propertyOrderList = new  System.Collections.Generic.List<PropertyOrder>();
		
			// A null order is left out rather than added, so the list holds zero or one entries
			// and never a null entry.
			if(propertyOrder != null)
			{
				propertyOrderList.Add(propertyOrder);
			}
			
			// The list is typed IList<PropertyOrder>, so this call binds to the list overload and
			// cannot come back into this one.
			return  FindItem(parentFolders, itemShape, restriction, groupBy, propertyOrderList, view, traversal);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="itemShape">Specifies the property set that is returned, either by using the base shape, which returns only a few selected properties, or by using the AllProperties shape.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <param name="view">Controls pagination.</param>
		/// <param name="traversal">Specifies the scope of a search in conjunction with parentFolders. Traversal semantics apply whether this operation is used against public folders or private folders.</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, ItemShape itemShape, Restriction restriction, IGroupBy groupBy, System.Collections.Generic.IList<PropertyOrder> propertyOrder, View view, ItemQueryTraversal traversal)
		{			
			// The cast types the null so the call binds to the overload that takes a QueryString.
			// Every overload in this file except that one passes no query string, so a keyword
			// query can only be supplied through it.
			return  FindItem(parentFolders, itemShape, restriction, groupBy, propertyOrder, view, traversal, (QueryString)null);
		}
		
		/// <summary>
		/// Finds items in a parent folder.
		/// </summary>
		/// <param name="parentFolders">A folder ID or collection of folder IDs. Folders can, but are not required to be, of the same type, because FindItem identifies and returns items in the same manner whether they belong to one or more folders.</param>
		/// <param name="itemShape">Specifies the property set that is returned, either by using the base shape, which returns only a few selected properties, or by using the AllProperties shape.</param>
		/// <param name="restriction">Contains the restrictions on the items to returned.</param>
		/// <param name="groupBy">Specifies grouping options for the search results.</param>
		/// <param name="propertyOrder">Specifies how items are sorted.</param>
		/// <param name="view">Controls pagination.</param>
		/// <param name="traversal">Specifies the scope of a search in conjunction with parentFolders. Traversal semantics apply whether this operation is used against public folders or private folders.</param>
		/// <param name="queryString">A query text that uses the Keyword Query Language (KQL) syntax</param>
		/// <returns>A collection of items in the parent folder.</returns>
		public System.Collections.Generic.IList<FindItemResponse> FindItem(System.Collections.Generic.IList<FolderId> parentFolders, ItemShape itemShape, Restriction restriction, IGroupBy groupBy, System.Collections.Generic.IList<PropertyOrder> propertyOrder, View view, ItemQueryTraversal traversal, QueryString queryString)
		{			
			// Every overload in this file ends here. The arguments are handed on unchanged,
			// including any nulls for restriction, grouping, sort order, view and query string,
			// and the traversal chosen or defaulted higher up.
			return  FindItemImplementation(parentFolders, itemShape, restriction, groupBy, propertyOrder, view, traversal, queryString);
		}
	}
}
