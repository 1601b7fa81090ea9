using System.Collections.Generic;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents a note item property that is used in a PropertyPath object.
	/// </summary>

	public class NotePropertyPath : ItemPropertyPath
	{
		/// <summary>
		/// NotePropertyPath for note width.
		/// </summary>
		public static readonly CustomPropertyId Width			 = new CustomPropertyId(0x8B02, "0006200e-0000-0000-c000-000000000046", MapiPropertyType.Integer);

		/// <summary>
		/// NotePropertyPath for note height.
		/// </summary>
		public static readonly CustomPropertyId Height			 = new CustomPropertyId(0x8B03, "0006200e-0000-0000-c000-000000000046", MapiPropertyType.Integer);

		/// <summary>
		/// NotePropertyPath for left position of the note.
		/// </summary>
		public static readonly CustomPropertyId Left			 = new CustomPropertyId(0x8B04, "0006200e-0000-0000-c000-000000000046", MapiPropertyType.Integer);

		/// <summary>
		/// NotePropertyPath for top position of the note.
		/// </summary>
		public static readonly CustomPropertyId Top			     = new CustomPropertyId(0x8B05, "0006200e-0000-0000-c000-000000000046", MapiPropertyType.Integer);

		/// <summary>
		/// NotePropertyPath for color of the note.
		/// </summary>
		public static readonly CustomPropertyId Color			 = new CustomPropertyId(0x8B00, "0006200e-0000-0000-c000-000000000046", MapiPropertyType.Integer);

		/// <summary>
		/// NotePropertyPath for contacts of the note.
		/// </summary>

		public static readonly PropertyId		Contacts		 = new PropertyId(0x853A, StandardPropertySet.Common, MapiPropertyType.StringArray);

		/// <summary>
		/// NotePropertyPath for icon color of the note.
		/// </summary>
		public static readonly PropertyTag		IconColor	     = MapiPropertyTag.PR_ACTION;
		


		private static IList<PropertyPath> propertyPathsList;

		/// <summary>
		/// Runs once per type; ItemPropertyPath.AllPropertyPaths must already be usable when this
		/// runs.
		/// </summary>
		static NotePropertyPath()
		{
			propertyPathsList = new List<PropertyPath>();

			for(int i = 0; i < ItemPropertyPath.AllPropertyPaths.Count; i++)
			{
				propertyPathsList.Add(ItemPropertyPath.AllPropertyPaths[i]);
			}
			
			// The note properties are appended after every item property path, so the item paths
			// come first in the list.
			propertyPathsList.Add(Width);	
			propertyPathsList.Add(Height);	
			propertyPathsList.Add(Left);	
			propertyPathsList.Add(Top);		
			propertyPathsList.Add(Color);	
			propertyPathsList.Add(Contacts);
			propertyPathsList.Add(IconColor);
		}

		internal NotePropertyPath()
		{
		}

		/// <summary>
		/// All note property paths.
		/// </summary>

		public static IList<PropertyPath> AllPropertyPaths
		{
			get
			{
				// Returns a fresh copy each call so callers cannot change the shared static list.
				IList<PropertyPath> tempList = new List<PropertyPath>();

				for(int i = 0; i < propertyPathsList.Count; i++)
				{
					tempList.Add(propertyPathsList[i]);
				}

				return tempList;
			}
		}
	}
}
