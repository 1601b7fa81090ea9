/*
 * Defines static property ids for journal fields and a combined list of every property path that
 * applies to a journal. Five ids share one custom property set GUID, and five belong to the Common
 * standard set; each one carries a MAPI type. The static constructor fills a private list with the
 * item paths followed by these ten ids. AllPropertyPaths hands out a new copy on every read, so
 * callers can change their copy without affecting the shared list.
 */
using System;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents all the available number of property paths for journal entry.
    /// </summary>
    public class JournalPropertyPath : ItemPropertyPath
    {
        /// <summary>
        /// The StartTime.
        /// </summary>
        public static readonly CustomPropertyId StartTime = new CustomPropertyId(34566, "0006200a-0000-0000-c000-000000000046", MapiPropertyType.SystemTime);

        /// <summary>
        /// The EndTime.
        /// </summary>
        public static readonly CustomPropertyId EndTime = new CustomPropertyId(34568, "0006200a-0000-0000-c000-000000000046", MapiPropertyType.SystemTime);

        /// <summary>
        /// The Type.
        /// </summary>
        public static readonly CustomPropertyId Type = new CustomPropertyId(34560, "0006200a-0000-0000-c000-000000000046", MapiPropertyType.String);

        /// <summary>
        /// The TypeDescription.
        /// </summary>
        public static readonly CustomPropertyId TypeDescription = new CustomPropertyId(34578, "0006200a-0000-0000-c000-000000000046", MapiPropertyType.String);
        
        /// <summary>
        /// The Duration.
        /// </summary>
        public static readonly CustomPropertyId Duration = new CustomPropertyId(34567, "0006200a-0000-0000-c000-000000000046", MapiPropertyType.Integer);

        /// <summary>
        /// Gets the Companies.
        /// </summary>
        public static readonly PropertyId Companies = new PropertyId(34105, StandardPropertySet.Common, MapiPropertyType.StringArray);

        /// <summary>
        /// Gets the Contacts.
        /// </summary>
        public static readonly PropertyId Contacts = new PropertyId(34106, StandardPropertySet.Common, MapiPropertyType.StringArray);

        /// <summary>
        /// Gets the IsPrivate.
        /// </summary>
        public static readonly PropertyId IsPrivate = new PropertyId(34054, StandardPropertySet.Common, MapiPropertyType.Boolean);

        /// <summary>
        /// The CommonStartTime.
        /// </summary>
        public static readonly PropertyId CommonStartTime = new PropertyId(34070, StandardPropertySet.Common, MapiPropertyType.SystemTime);

        /// <summary>
        /// The CommonEndTime.
        /// </summary>
        public static readonly PropertyId CommonEndTime = new PropertyId(34071, StandardPropertySet.Common, MapiPropertyType.SystemTime);

        /// <summary>
        /// The constructor is internal, so outside code cannot create instances; every member used
        /// here is static.
        /// </summary>
        internal JournalPropertyPath()
        { 
        }

        /// <summary>
        /// This list is filled once by the static constructor and never exposed directly.
        /// </summary>
        private static IList<PropertyPath> propertyPathsList;

        /// <summary>
        /// Gets the all property paths for <see cref="Journal"/> object.
        /// </summary>
        public static IList<PropertyPath> AllPropertyPaths
        {
            get
            {
                // Each read returns a fresh list, so adding or removing entries affects only the
                // caller's copy.
                IList<PropertyPath> propertyPathsListCopy = new List<PropertyPath>();
                for (int i = 0; i < propertyPathsList.Count; i++)
                {
                    propertyPathsListCopy.Add(propertyPathsList[i]);
                }
                return propertyPathsListCopy;
            }
        }

        /// <summary>
        /// The static constructor runs before the first access to any static member. It puts the
        /// item paths first and the ten journal ids after them.
        /// </summary>
        static JournalPropertyPath() 
        { 
            propertyPathsList = new List<PropertyPath>();
            // The name must be qualified with ItemPropertyPath. The unqualified AllPropertyPaths
            // means this class's property, which would read the list still being built.
            for (int i = 0; i < ItemPropertyPath.AllPropertyPaths.Count; i++)
            {
                propertyPathsList.Add(ItemPropertyPath.AllPropertyPaths[i]);
            }
            propertyPathsList.Add(StartTime);
            propertyPathsList.Add(EndTime);
            propertyPathsList.Add(Type);
            propertyPathsList.Add(TypeDescription);
            propertyPathsList.Add(Duration);
            propertyPathsList.Add(Companies);
            propertyPathsList.Add(Contacts);
            propertyPathsList.Add(IsPrivate);
            propertyPathsList.Add(CommonStartTime);
            propertyPathsList.Add(CommonEndTime);
        }
    }
}
