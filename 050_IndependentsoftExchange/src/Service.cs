using System;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// This class represents an Exchange service.
    /// </summary>
    public partial class Service
    {
        /// <summary>Finds a collection of items in a standard folder.</summary>
        /// <param name="standardFolder">Standard folder to find items in.</param>
        /// <param name="itemShape">Properties to include in a results.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="propertyOrder">Order of search results.</param>
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(StandardFolder standardFolder, ItemShape itemShape, Restriction restriction, IGroupBy groupBy, IList<PropertyOrder> propertyOrder)
        {
            // This fills in a null view and a Shallow traversal. Because propertyOrder is
            // statically typed IList<PropertyOrder>, the call goes to the standard-folder overload
            // that takes a list of orders, not the one that takes a single order.
            return FindItem(standardFolder, itemShape, restriction, groupBy, propertyOrder, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a standard folder.</summary>
        /// <param name="standardFolder">Standard folder to find items in.</param>
        /// <param name="itemShape">Properties to include in a results.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="propertyOrder">Order of search results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(StandardFolder standardFolder, ItemShape itemShape, Restriction restriction, IGroupBy groupBy, PropertyOrder propertyOrder, View view)
        {
            // This fills in only the traversal, as Shallow. Because propertyOrder is a single
            // PropertyOrder, the call goes to the seven-argument single-order overload.
            return FindItem(standardFolder, itemShape, restriction, groupBy, propertyOrder, view, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a standard folder.</summary>
        /// <param name="standardFolder">Standard folder to find items in.</param>
        /// <param name="itemShape">Properties to include in a results.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="propertyOrder">Order of search results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(StandardFolder standardFolder, ItemShape itemShape, Restriction restriction, IGroupBy groupBy, IList<PropertyOrder> propertyOrder, View view)
        {
            // Same as above, but the list-typed propertyOrder picks the list variant.
            return FindItem(standardFolder, itemShape, restriction, groupBy, propertyOrder, view, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a standard folder.</summary>
        /// <param name="standardFolder">Standard folder to find items in.</param>
        /// <param name="itemShape">Properties to include in a results.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="propertyOrder">Order of search results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <param name="traversal">Type of traversal of folders to be performed.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(StandardFolder standardFolder, ItemShape itemShape, Restriction restriction, IGroupBy groupBy, PropertyOrder propertyOrder, View view, ItemQueryTraversal traversal)
        {
            // The standard folder is turned into a StandardFolderId, which is then used as the
            // folder id for the FolderId-based search. From that point on, standard folders and
            // other folders take the same path. A new id object is built on every call.
            return FindItem(new StandardFolderId(standardFolder), itemShape, restriction, groupBy, propertyOrder, view, traversal);
        }

        /// <summary>Finds a collection of items in a standard folder.</summary>
        /// <param name="standardFolder">Standard folder to find items in.</param>
        /// <param name="itemShape">Properties to include in a results.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="propertyOrder">Order of search results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <param name="traversal">Type of traversal of folders to be performed.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(StandardFolder standardFolder, ItemShape itemShape, Restriction restriction, IGroupBy groupBy, IList<PropertyOrder> propertyOrder, View view, ItemQueryTraversal traversal)
        {
            // The same conversion as in the single-order version. The static type of propertyOrder
            // keeps the list variant.
            return FindItem(new StandardFolderId(standardFolder), itemShape, restriction, groupBy, propertyOrder, view, traversal);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="propertyPaths">Properties to include in a results.</param>
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, IList<PropertyPath> propertyPaths)
        {
            // The cast on the fifth argument is needed because a bare null there fits both the
            // PropertyOrder and the IList<PropertyOrder> overloads, and C# would reject the call
            // as ambiguous. The other nulls need no cast because both full overloads have the same
            // types in those positions. Removing the cast stops the build; casting to
            // PropertyOrder instead sends the call to the single-order overload.
            return FindItem(parentFolderId, propertyPaths, null, null, (IList<PropertyOrder>)null, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="propertyPaths">Properties to include in a results.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, IList<PropertyPath> propertyPaths, Restriction restriction)
        {
            // Apart from the restriction, every option is left null, and the traversal is Shallow.
            // The cast keeps the call unambiguous.
            return FindItem(parentFolderId, propertyPaths, restriction, null, (IList<PropertyOrder>)null, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="propertyPaths">Properties to include in a results.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, IList<PropertyPath> propertyPaths, IGroupBy groupBy)
        {
            // Apart from the grouping, every option is null, and the traversal is Shallow.
            return FindItem(parentFolderId, propertyPaths, null, groupBy, (IList<PropertyOrder>)null, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="propertyPaths">Properties to include in a results.</param>
        /// <param name="propertyOrder">Order of search results.</param>
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, IList<PropertyPath> propertyPaths, PropertyOrder propertyOrder)
        {
            // No cast is needed here because propertyOrder already has the static type
            // PropertyOrder, which selects the single-order overload.
            return FindItem(parentFolderId, propertyPaths, null, null, propertyOrder, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="propertyPaths">Properties to include in a results.</param>
        /// <param name="propertyOrder">Order of search results.</param>
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, IList<PropertyPath> propertyPaths, IList<PropertyOrder> propertyOrder)
        {
            // The argument's type IList<PropertyOrder> selects the list overload, so no cast is
            // needed.
            return FindItem(parentFolderId, propertyPaths, null, null, propertyOrder, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="propertyPaths">Properties to include in a results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, IList<PropertyPath> propertyPaths, View view)
        {
            // Apart from the view, every option is null. The cast on the order slot is still
            // needed because the view is passed as its own argument.
            return FindItem(parentFolderId, propertyPaths, null, null, (IList<PropertyOrder>)null, view, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="propertyPaths">Properties to include in a results.</param>
        /// <param name="traversal">Type of traversal of folders to be performed.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, IList<PropertyPath> propertyPaths, ItemQueryTraversal traversal)
        {
            // Only the traversal comes from the caller. Every other option is null, and the order
            // slot is cast to resolve the overload.
            return FindItem(parentFolderId, propertyPaths, null, null, (IList<PropertyOrder>)null, null, traversal);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="propertyPaths">Properties to include in a results.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, IList<PropertyPath> propertyPaths, Restriction restriction, IGroupBy groupBy)
        {
            // No order and no view are given, and the traversal is Shallow. The cast resolves the
            // order overload.
            return FindItem(parentFolderId, propertyPaths, restriction, groupBy, (IList<PropertyOrder>)null, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="propertyPaths">Properties to include in a results.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="propertyOrder">Order of search results.</param>
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, IList<PropertyPath> propertyPaths, Restriction restriction, PropertyOrder propertyOrder)
        {
            return FindItem(parentFolderId, propertyPaths, restriction, null, propertyOrder, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="propertyPaths">Properties to include in a results.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="propertyOrder">Order of search results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, IList<PropertyPath> propertyPaths, Restriction restriction, PropertyOrder propertyOrder, View view)
        {
            return FindItem(parentFolderId, propertyPaths, restriction, null, propertyOrder, view, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="propertyPaths">Properties to include in a results.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="propertyOrder">Order of search results.</param>
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, IList<PropertyPath> propertyPaths, Restriction restriction, IList<PropertyOrder> propertyOrder)
        {
            return FindItem(parentFolderId, propertyPaths, restriction, null, propertyOrder, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="propertyPaths">Properties to include in a results.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="propertyOrder">Order of search results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, IList<PropertyPath> propertyPaths, Restriction restriction, IList<PropertyOrder> propertyOrder, View view)
        {
            return FindItem(parentFolderId, propertyPaths, restriction, null, propertyOrder, view, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="propertyPaths">Properties to include in a results.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, IList<PropertyPath> propertyPaths, Restriction restriction, View view)
        {
            // No grouping and no order are given. The cast picks the list-order overload for the
            // null.
            return FindItem(parentFolderId, propertyPaths, restriction, null, (IList<PropertyOrder>)null, view, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="propertyPaths">Properties to include in a results.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="propertyOrder">Order of search results.</param>
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, IList<PropertyPath> propertyPaths, IGroupBy groupBy, PropertyOrder propertyOrder)
        {
            return FindItem(parentFolderId, propertyPaths, null, groupBy, propertyOrder, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="propertyPaths">Properties to include in a results.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="propertyOrder">Order of search results.</param>
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, IList<PropertyPath> propertyPaths, IGroupBy groupBy, IList<PropertyOrder> propertyOrder)
        {
            return FindItem(parentFolderId, propertyPaths, null, groupBy, propertyOrder, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="propertyPaths">Properties to include in a results.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, IList<PropertyPath> propertyPaths, IGroupBy groupBy, View view)
        {
            // No restriction and no order are given. The cast resolves the null order.
            return FindItem(parentFolderId, propertyPaths, null, groupBy, (IList<PropertyOrder>)null, view, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="propertyPaths">Properties to include in a results.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="propertyOrder">Order of search results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, IList<PropertyPath> propertyPaths, IGroupBy groupBy, PropertyOrder propertyOrder, View view)
        {
            return FindItem(parentFolderId, propertyPaths, null, groupBy, propertyOrder, view, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="propertyPaths">Properties to include in a results.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="propertyOrder">Order of search results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, IList<PropertyPath> propertyPaths, IGroupBy groupBy, IList<PropertyOrder> propertyOrder, View view)
        {
            return FindItem(parentFolderId, propertyPaths, null, groupBy, propertyOrder, view, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="propertyPaths">Properties to include in a results.</param>
        /// <param name="propertyOrder">Order of search results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, IList<PropertyPath> propertyPaths, PropertyOrder propertyOrder, View view)
        {
            return FindItem(parentFolderId, propertyPaths, null, null, propertyOrder, view, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="propertyPaths">Properties to include in a results.</param>
        /// <param name="propertyOrder">Order of search results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, IList<PropertyPath> propertyPaths, IList<PropertyOrder> propertyOrder, View view)
        {
            return FindItem(parentFolderId, propertyPaths, null, null, propertyOrder, view, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="propertyPaths">Properties to include in a results.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="propertyOrder">Order of search results.</param>
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, IList<PropertyPath> propertyPaths, Restriction restriction, IGroupBy groupBy, PropertyOrder propertyOrder)
        {
            return FindItem(parentFolderId, propertyPaths, restriction, groupBy, propertyOrder, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="propertyPaths">Properties to include in a results.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="propertyOrder">Order of search results.</param>
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, IList<PropertyPath> propertyPaths, Restriction restriction, IGroupBy groupBy, IList<PropertyOrder> propertyOrder)
        {
            return FindItem(parentFolderId, propertyPaths, restriction, groupBy, propertyOrder, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="propertyPaths">Properties to include in a results.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="propertyOrder">Order of search results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, IList<PropertyPath> propertyPaths, Restriction restriction, IGroupBy groupBy, PropertyOrder propertyOrder, View view)
        {
            // All options except the traversal come from the caller. The default is Shallow.
            return FindItem(parentFolderId, propertyPaths, restriction, groupBy, propertyOrder, view, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="propertyPaths">Properties to include in a results.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="propertyOrder">Order of search results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, IList<PropertyPath> propertyPaths, Restriction restriction, IGroupBy groupBy, IList<PropertyOrder> propertyOrder, View view)
        {
            // This is the list-order counterpart of the shortcut above.
            return FindItem(parentFolderId, propertyPaths, restriction, groupBy, propertyOrder, view, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="propertyPaths">Properties to include in a results.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="propertyOrder">Order of search results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <param name="traversal">Type of traversal of folders to be performed.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, IList<PropertyPath> propertyPaths, Restriction restriction, IGroupBy groupBy, PropertyOrder propertyOrder, View view, ItemQueryTraversal traversal)
        {
            // The caller's property paths become a new ItemShape on each call, so the FolderId
            // overloads that take paths and those that take a shape all end up in the same search.
            ItemShape itemShape = new ItemShape(propertyPaths);
            return FindItem(parentFolderId, itemShape, restriction, groupBy, propertyOrder, view, traversal);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="propertyPaths">Properties to include in a results.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="propertyOrder">Order of search results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <param name="traversal">Type of traversal of folders to be performed.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, IList<PropertyPath> propertyPaths, Restriction restriction, IGroupBy groupBy, IList<PropertyOrder> propertyOrder, View view, ItemQueryTraversal traversal)
        {
            // As in the single-order variant, the paths are wrapped in a fresh ItemShape before
            // the search is passed on.
            ItemShape itemShape = new ItemShape(propertyPaths);
            return FindItem(parentFolderId, itemShape, restriction, groupBy, propertyOrder, view, traversal);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId)
        {
            // With no shape given, a new AllProperties shape is built per call, so no two calls
            // share one ItemShape instance. All other options are null, and the traversal is
            // Shallow.
            ItemShape itemShape = new ItemShape(ShapeType.AllProperties);
            return FindItem(parentFolderId, itemShape, null, null, (IList<PropertyOrder>)null, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, Restriction restriction)
        {
            // Callers passing a literal null here must cast it, because the two-argument overloads
            // taking Restriction, IGroupBy, PropertyOrder, IList<PropertyOrder> and View all
            // accept null.
            ItemShape itemShape = new ItemShape(ShapeType.AllProperties);
            return FindItem(parentFolderId, itemShape, restriction, null, (IList<PropertyOrder>)null, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, IGroupBy groupBy)
        {
            // With only a grouping given, the shape is AllProperties and all other options are
            // null.
            ItemShape itemShape = new ItemShape(ShapeType.AllProperties);
            return FindItem(parentFolderId, itemShape, null, groupBy, (IList<PropertyOrder>)null, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="propertyOrder">Order of search results.</param>
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, PropertyOrder propertyOrder)
        {
            ItemShape itemShape = new ItemShape(ShapeType.AllProperties);
            return FindItem(parentFolderId, itemShape, null, null, propertyOrder, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="propertyOrder">Order of search results.</param>
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, IList<PropertyOrder> propertyOrder)
        {
            ItemShape itemShape = new ItemShape(ShapeType.AllProperties);
            return FindItem(parentFolderId, itemShape, null, null, propertyOrder, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, View view)
        {
            // With only a view given, the shape is AllProperties, and there is no order,
            // restriction or grouping.
            ItemShape itemShape = new ItemShape(ShapeType.AllProperties);
            return FindItem(parentFolderId, itemShape, null, null, (IList<PropertyOrder>)null, view, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="traversal">Type of traversal of folders to be performed.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, ItemQueryTraversal traversal)
        {
            // The traversal is the only caller choice. A new AllProperties shape is still built
            // for the search.
            ItemShape itemShape = new ItemShape(ShapeType.AllProperties);
            return FindItem(parentFolderId, itemShape, null, null, (IList<PropertyOrder>)null, null, traversal);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, Restriction restriction, IGroupBy groupBy)
        {
            ItemShape itemShape = new ItemShape(ShapeType.AllProperties);
            // The cast on the null order is needed because both list and single-order full
            // overloads exist.
            return FindItem(parentFolderId, itemShape, restriction, groupBy, (IList<PropertyOrder>)null, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="propertyOrder">Order of search results.</param>
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, Restriction restriction, PropertyOrder propertyOrder)
        {
            ItemShape itemShape = new ItemShape(ShapeType.AllProperties);
            return FindItem(parentFolderId, itemShape, restriction, null, propertyOrder, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="propertyOrder">Order of search results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, Restriction restriction, PropertyOrder propertyOrder, View view)
        {
            ItemShape itemShape = new ItemShape(ShapeType.AllProperties);
            return FindItem(parentFolderId, itemShape, restriction, null, propertyOrder, view, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="propertyOrder">Order of search results.</param>
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, Restriction restriction, IList<PropertyOrder> propertyOrder)
        {
            ItemShape itemShape = new ItemShape(ShapeType.AllProperties);
            return FindItem(parentFolderId, itemShape, restriction, null, propertyOrder, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="propertyOrder">Order of search results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, Restriction restriction, IList<PropertyOrder> propertyOrder, View view)
        {
            ItemShape itemShape = new ItemShape(ShapeType.AllProperties);
            return FindItem(parentFolderId, itemShape, restriction, null, propertyOrder, view, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, Restriction restriction, View view)
        {
            ItemShape itemShape = new ItemShape(ShapeType.AllProperties);
            // With only a restriction and a view, the order is cast null to pick a single
            // overload.
            return FindItem(parentFolderId, itemShape, restriction, null, (IList<PropertyOrder>)null, view, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="propertyOrder">Order of search results.</param>
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, IGroupBy groupBy, PropertyOrder propertyOrder)
        {
            ItemShape itemShape = new ItemShape(ShapeType.AllProperties);
            return FindItem(parentFolderId, itemShape, null, groupBy, propertyOrder, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="propertyOrder">Order of search results.</param>
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, IGroupBy groupBy, IList<PropertyOrder> propertyOrder)
        {
            ItemShape itemShape = new ItemShape(ShapeType.AllProperties);
            return FindItem(parentFolderId, itemShape, null, groupBy, propertyOrder, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, IGroupBy groupBy, View view)
        {
            ItemShape itemShape = new ItemShape(ShapeType.AllProperties);
            // Grouping and view are kept, and the order is cast null.
            return FindItem(parentFolderId, itemShape, null, groupBy, (IList<PropertyOrder>)null, view, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="propertyOrder">Order of search results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, IGroupBy groupBy, PropertyOrder propertyOrder, View view)
        {
            ItemShape itemShape = new ItemShape(ShapeType.AllProperties);
            return FindItem(parentFolderId, itemShape, null, groupBy, propertyOrder, view, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="propertyOrder">Order of search results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, IGroupBy groupBy, IList<PropertyOrder> propertyOrder, View view)
        {
            ItemShape itemShape = new ItemShape(ShapeType.AllProperties);
            return FindItem(parentFolderId, itemShape, null, groupBy, propertyOrder, view, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="propertyOrder">Order of search results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, PropertyOrder propertyOrder, View view)
        {
            ItemShape itemShape = new ItemShape(ShapeType.AllProperties);
            return FindItem(parentFolderId, itemShape, null, null, propertyOrder, view, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="propertyOrder">Order of search results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, IList<PropertyOrder> propertyOrder, View view)
        {
            ItemShape itemShape = new ItemShape(ShapeType.AllProperties);
            return FindItem(parentFolderId, itemShape, null, null, propertyOrder, view, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="propertyOrder">Order of search results.</param>
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, Restriction restriction, IGroupBy groupBy, PropertyOrder propertyOrder)
        {
            ItemShape itemShape = new ItemShape(ShapeType.AllProperties);
            return FindItem(parentFolderId, itemShape, restriction, groupBy, propertyOrder, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="propertyOrder">Order of search results.</param>
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, Restriction restriction, IGroupBy groupBy, IList<PropertyOrder> propertyOrder)
        {
            ItemShape itemShape = new ItemShape(ShapeType.AllProperties);
            return FindItem(parentFolderId, itemShape, restriction, groupBy, propertyOrder, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="propertyOrder">Order of search results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, Restriction restriction, IGroupBy groupBy, PropertyOrder propertyOrder, View view)
        {
            // This passes on to the six-argument overload without an item shape, so the
            // AllProperties default is built there and not repeated here. Only the traversal is
            // defaulted, to Shallow.
            return FindItem(parentFolderId, restriction, groupBy, propertyOrder, view, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="propertyOrder">Order of search results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, Restriction restriction, IGroupBy groupBy, IList<PropertyOrder> propertyOrder, View view)
        {
            // Same routing as the single-order version. Because the argument is typed
            // IList<PropertyOrder>, the list variant of the six-argument overload is chosen.
            return FindItem(parentFolderId, restriction, groupBy, propertyOrder, view, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="propertyOrder">Order of search results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <param name="traversal">Type of traversal of folders to be performed.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, Restriction restriction, IGroupBy groupBy, PropertyOrder propertyOrder, View view, ItemQueryTraversal traversal)
        {
            // Without a caller-supplied shape, every property is requested. The other shape-less
            // FolderId shortcuts either build this same shape or reach this overload.
            ItemShape itemShape = new ItemShape(ShapeType.AllProperties);
            return FindItem(parentFolderId, itemShape, restriction, groupBy, propertyOrder, view, traversal);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="propertyOrder">Order of search results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <param name="traversal">Type of traversal of folders to be performed.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, Restriction restriction, IGroupBy groupBy, IList<PropertyOrder> propertyOrder, View view, ItemQueryTraversal traversal)
        {
            // The same AllProperties default as the single-order variant.
            ItemShape itemShape = new ItemShape(ShapeType.AllProperties);
            return FindItem(parentFolderId, itemShape, restriction, groupBy, propertyOrder, view, traversal);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="itemShape">Properties to include in a results.</param>
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, ItemShape itemShape)
        {
            // Only the caller's shape is passed on, with all other options null and a Shallow
            // traversal. Because FindItem(FolderId, ItemShape) and FindItem(FolderId,
            // IList<PropertyPath>) have the same arity, a caller passing a literal null as the
            // second argument must cast it.
            return FindItem(parentFolderId, itemShape, null, null, (IList<PropertyOrder>)null, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="itemShape">Properties to include in a results.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, ItemShape itemShape, Restriction restriction)
        {
            // Only the restriction is added to the caller's shape.
            return FindItem(parentFolderId, itemShape, restriction, null, (IList<PropertyOrder>)null, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="itemShape">Properties to include in a results.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, ItemShape itemShape, IGroupBy groupBy)
        {
            // Only the grouping is added to the caller's shape.
            return FindItem(parentFolderId, itemShape, null, groupBy, (IList<PropertyOrder>)null, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="itemShape">Properties to include in a results.</param>
        /// <param name="propertyOrder">Order of search results.</param>
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, ItemShape itemShape, PropertyOrder propertyOrder)
        {
            return FindItem(parentFolderId, itemShape, null, null, propertyOrder, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="itemShape">Properties to include in a results.</param>
        /// <param name="propertyOrder">Order of search results.</param>
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, ItemShape itemShape, IList<PropertyOrder> propertyOrder)
        {
            return FindItem(parentFolderId, itemShape, null, null, propertyOrder, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="itemShape">Properties to include in a results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, ItemShape itemShape, View view)
        {
            // Only the view is added to the caller's shape, and the null order is cast to the list
            // type.
            return FindItem(parentFolderId, itemShape, null, null, (IList<PropertyOrder>)null, view, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="itemShape">Properties to include in a results.</param>
        /// <param name="traversal">Type of traversal of folders to be performed.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, ItemShape itemShape, ItemQueryTraversal traversal)
        {
            // The caller's traversal replaces the Shallow default. Everything else is null.
            return FindItem(parentFolderId, itemShape, null, null, (IList<PropertyOrder>)null, null, traversal);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="itemShape">Properties to include in a results.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, ItemShape itemShape, Restriction restriction, IGroupBy groupBy)
        {
            // No order or view is given. The cast on the order slot keeps the call unambiguous.
            return FindItem(parentFolderId, itemShape, restriction, groupBy, (IList<PropertyOrder>)null, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="itemShape">Properties to include in a results.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="propertyOrder">Order of search results.</param>
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, ItemShape itemShape, Restriction restriction, PropertyOrder propertyOrder)
        {
            return FindItem(parentFolderId, itemShape, restriction, null, propertyOrder, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="itemShape">Properties to include in a results.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="propertyOrder">Order of search results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, ItemShape itemShape, Restriction restriction, PropertyOrder propertyOrder, View view)
        {
            return FindItem(parentFolderId, itemShape, restriction, null, propertyOrder, view, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="itemShape">Properties to include in a results.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="propertyOrder">Order of search results.</param>
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, ItemShape itemShape, Restriction restriction, IList<PropertyOrder> propertyOrder)
        {
            return FindItem(parentFolderId, itemShape, restriction, null, propertyOrder, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="itemShape">Properties to include in a results.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="propertyOrder">Order of search results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, ItemShape itemShape, Restriction restriction, IList<PropertyOrder> propertyOrder, View view)
        {
            return FindItem(parentFolderId, itemShape, restriction, null, propertyOrder, view, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="itemShape">Properties to include in a results.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, ItemShape itemShape, Restriction restriction, View view)
        {
            // No grouping or order is given. The cast settles the order overload.
            return FindItem(parentFolderId, itemShape, restriction, null, (IList<PropertyOrder>)null, view, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="itemShape">Properties to include in a results.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="propertyOrder">Order of search results.</param>
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, ItemShape itemShape, IGroupBy groupBy, PropertyOrder propertyOrder)
        {
            return FindItem(parentFolderId, itemShape, null, groupBy, propertyOrder, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="itemShape">Properties to include in a results.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="propertyOrder">Order of search results.</param>
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, ItemShape itemShape, IGroupBy groupBy, IList<PropertyOrder> propertyOrder)
        {
            return FindItem(parentFolderId, itemShape, null, groupBy, propertyOrder, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="itemShape">Properties to include in a results.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, ItemShape itemShape, IGroupBy groupBy, View view)
        {
            // No restriction or order is given. The cast settles the order overload.
            return FindItem(parentFolderId, itemShape, null, groupBy, (IList<PropertyOrder>)null, view, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="itemShape">Properties to include in a results.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="propertyOrder">Order of search results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, ItemShape itemShape, IGroupBy groupBy, PropertyOrder propertyOrder, View view)
        {
            return FindItem(parentFolderId, itemShape, null, groupBy, propertyOrder, view, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="itemShape">Properties to include in a results.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="propertyOrder">Order of search results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, ItemShape itemShape, IGroupBy groupBy, IList<PropertyOrder> propertyOrder, View view)
        {
            return FindItem(parentFolderId, itemShape, null, groupBy, propertyOrder, view, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="itemShape">Properties to include in a results.</param>
        /// <param name="propertyOrder">Order of search results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, ItemShape itemShape, PropertyOrder propertyOrder, View view)
        {
            return FindItem(parentFolderId, itemShape, null, null, propertyOrder, view, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="itemShape">Properties to include in a results.</param>
        /// <param name="propertyOrder">Order of search results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, ItemShape itemShape, IList<PropertyOrder> propertyOrder, View view)
        {
            return FindItem(parentFolderId, itemShape, null, null, propertyOrder, view, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="itemShape">Properties to include in a results.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="propertyOrder">Order of search results.</param>
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, ItemShape itemShape, Restriction restriction, IGroupBy groupBy, PropertyOrder propertyOrder)
        {
            return FindItem(parentFolderId, itemShape, restriction, groupBy, propertyOrder, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="itemShape">Properties to include in a results.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="propertyOrder">Order of search results.</param>
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, ItemShape itemShape, Restriction restriction, IGroupBy groupBy, IList<PropertyOrder> propertyOrder)
        {
            return FindItem(parentFolderId, itemShape, restriction, groupBy, propertyOrder, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="itemShape">Properties to include in a results.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="propertyOrder">Order of search results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, ItemShape itemShape, Restriction restriction, IGroupBy groupBy, PropertyOrder propertyOrder, View view)
        {
            // Everything except the traversal comes from the caller. The traversal defaults to
            // Shallow.
            return FindItem(parentFolderId, itemShape, restriction, groupBy, propertyOrder, view, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="itemShape">Properties to include in a results.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="propertyOrder">Order of search results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, ItemShape itemShape, Restriction restriction, IGroupBy groupBy, IList<PropertyOrder> propertyOrder, View view)
        {
            // This is the list-order version of the shortcut above, also with a Shallow traversal.
            return FindItem(parentFolderId, itemShape, restriction, groupBy, propertyOrder, view, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="itemShape">Properties to include in a results.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="propertyOrder">Order of search results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <param name="traversal">Type of traversal of folders to be performed.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, ItemShape itemShape, Restriction restriction, IGroupBy groupBy, PropertyOrder propertyOrder, View view, ItemQueryTraversal traversal)
        {
            // A single folder id is wrapped in a one-element list so that single-folder and
            // multi-folder searches share one code path. The id goes in unchecked; List<T> accepts
            // a null element, so a null id is not rejected here.
            IList<FolderId> parentFolders = new List<FolderId>();
            parentFolders.Add(parentFolderId);

            // The static type of propertyOrder, a single PropertyOrder here, decides which
            // multi-folder overload runs.
            IList<FindItemResponse> findItemResponses = FindItem(parentFolders, itemShape, restriction, groupBy, propertyOrder, view, traversal);
            // Only one folder was sent, so only entry 0 is read and this method returns a single
            // response instead of a list. The entry is read without checking the count first.
            return findItemResponses[0];
        }

        /// <summary>Finds a collection of items in a parent folder.</summary>
        /// <param name="parentFolderId">Name of items parent folder.</param>
        /// <param name="itemShape">Properties to include in a results.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <param name="propertyOrder">Order of search results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <param name="traversal">Type of traversal of folders to be performed.</param> 
        /// <returns>Struct that represents search results. </returns>
        public FindItemResponse FindItem(FolderId parentFolderId, ItemShape itemShape, Restriction restriction, IGroupBy groupBy, IList<PropertyOrder> propertyOrder, View view, ItemQueryTraversal traversal)
        {
            // This mirrors the single-order version; only the type of the order argument differs.
            IList<FolderId> parentFolders = new List<FolderId>();
            parentFolders.Add(parentFolderId);

            // Same as the single-order version, except that the static type IList<PropertyOrder>
            // picks the multi-folder overload that takes a list of orders.
            IList<FindItemResponse> findItemResponses = FindItem(parentFolders, itemShape, restriction, groupBy, propertyOrder, view, traversal);
            // Only entry 0 is read, as in the single-order version.
            return findItemResponses[0];
        }

        /// <summary>Finds a collection of items in a parent folders.</summary>
        /// <param name="parentFolders">List of parent folders to search items in.</param>
        /// <param name="propertyPaths">Properties to include in a results.</param>
        /// <returns>Struct that represents search results. </returns>
        public IList<FindItemResponse> FindItem(IList<FolderId> parentFolders, IList<PropertyPath> propertyPaths)
        {
            // The multi-folder shortcuts return one response per search instead of a single one.
            // The cast keeps the null order unambiguous.
            return FindItem(parentFolders, propertyPaths, null, null, (IList<PropertyOrder>)null, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folders.</summary>
        /// <param name="parentFolders">List of parent folders to search items in.</param>
        /// <param name="propertyPaths">Properties to include in a results.</param>
        /// <param name="restriction">Search criteria.</param>
        /// <returns>Struct that represents search results. </returns>
        public IList<FindItemResponse> FindItem(IList<FolderId> parentFolders, IList<PropertyPath> propertyPaths, Restriction restriction)
        {
            // Only the restriction is set. The other options are null, and the traversal is
            // Shallow.
            return FindItem(parentFolders, propertyPaths, restriction, null, (IList<PropertyOrder>)null, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folders.</summary>
        /// <param name="parentFolders">List of parent folders to search items in.</param>
        /// <param name="propertyPaths">Properties to include in a results.</param>
        /// <param name="groupBy">Grouping of search results.</param> 
        /// <returns>Struct that represents search results. </returns>
        public IList<FindItemResponse> FindItem(IList<FolderId> parentFolders, IList<PropertyPath> propertyPaths, IGroupBy groupBy)
        {
            // Only the grouping is set. The other options are null, and the traversal is Shallow.
            return FindItem(parentFolders, propertyPaths, null, groupBy, (IList<PropertyOrder>)null, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folders.</summary>
        /// <param name="parentFolders">List of parent folders to search items in.</param>
        /// <param name="propertyPaths">Properties to include in a results.</param>
        /// <param name="propertyOrder">Order of search results.</param>
        /// <returns>Struct that represents search results. </returns>
        public IList<FindItemResponse> FindItem(IList<FolderId> parentFolders, IList<PropertyPath> propertyPaths, PropertyOrder propertyOrder)
        {
            // The static type PropertyOrder picks the single-order multi-folder overload, so no
            // cast is needed.
            return FindItem(parentFolders, propertyPaths, null, null, propertyOrder, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folders.</summary>
        /// <param name="parentFolders">List of parent folders to search items in.</param>
        /// <param name="propertyPaths">Properties to include in a results.</param>
        /// <param name="propertyOrder">Order of search results.</param>
        /// <returns>Struct that represents search results. </returns>
        public IList<FindItemResponse> FindItem(IList<FolderId> parentFolders, IList<PropertyPath> propertyPaths, IList<PropertyOrder> propertyOrder)
        {
            // The static type IList<PropertyOrder> picks the list-order multi-folder overload.
            return FindItem(parentFolders, propertyPaths, null, null, propertyOrder, null, ItemQueryTraversal.Shallow);
        }

        /// <summary>Finds a collection of items in a parent folders.</summary>
        /// <param name="parentFolders">List of parent folders to search items in.</param>
        /// <param name="propertyPaths">Properties to include in a results.</param>
        /// <param name="view">Number of search results to return.</param> 
        /// <returns>Struct that represents search results. </returns>
        public IList<FindItemResponse> FindItem(IList<FolderId> parentFolders, IList<PropertyPath> propertyPaths, View view)
        {
            // Only the view is set. The order slot is cast because a bare null would match both
            // order overloads.
            return FindItem(parentFolders, propertyPaths, null, null, (IList<PropertyOrder>)null, view, ItemQueryTraversal.Shallow);
        }
    }
}
