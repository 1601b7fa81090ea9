/*
 * Describes one folder update as XML: the target folder plus properties to set and property paths
 * to delete. The constructors take either a FolderId or a StandardFolder, which they wrap in a
 * StandardFolderId, together with a single property, a single path, or whole lists. ToString emits
 * a t:FolderChange containing the id's XML and a t:Updates block. That block holds a
 * SetFolderField for each usable property, followed by a DeleteFolderField for each path. The list
 * properties have no setters, so callers add to the lists in place after construction.
 */
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
    public class FolderChange
    {
        FolderId folderId;
        /// <summary>
        /// The list constructors replace these initial lists with the caller's own list objects.
        /// Later changes the caller makes to those lists therefore show up in ToString. A null list
        /// leaves the getter returning null, and ToString skips it.
        /// </summary>
        IList<Property> propertiesToSet = new List<Property>();
        IList<PropertyPath> propertiesToDelete = new List<PropertyPath>();
        IList<Property> propertiesToAppend = new List<Property>();

        public FolderChange()
        {
        }

        /// <summary>
        /// Single-item constructors add to the fresh field list, so the item is its first entry and
        /// more can be added through the properties.
        /// </summary>
        public FolderChange(FolderId folderId, Property propertyToSet)
        {
            this.folderId = folderId;
            propertiesToSet.Add(propertyToSet);
        }

        public FolderChange(FolderId folderId, PropertyPath propertyToDelete)
        {
            this.folderId = folderId;
            propertiesToDelete.Add(propertyToDelete);
        }

        public FolderChange(FolderId folderId, Property propertyToSet, PropertyPath propertyToDelete)
        {
            this.folderId = folderId;
            propertiesToSet.Add(propertyToSet);
            propertiesToDelete.Add(propertyToDelete);
        }

        /// <summary>
        /// StandardFolder overloads build the id from the enum value instead of taking a ready-made
        /// FolderId.
        /// </summary>
        public FolderChange(StandardFolder standardFolder, Property propertyToSet)
        {
            folderId = new StandardFolderId(standardFolder);
            propertiesToSet.Add(propertyToSet);
        }

        public FolderChange(StandardFolder standardFolder, PropertyPath propertyToDelete)
        {
            folderId = new StandardFolderId(standardFolder);
            propertiesToDelete.Add(propertyToDelete);
        }

        public FolderChange(StandardFolder standardFolder, Property propertyToSet, PropertyPath propertyToDelete)
        {
            folderId = new StandardFolderId(standardFolder);
            propertiesToSet.Add(propertyToSet);
            propertiesToDelete.Add(propertyToDelete);
        }

        public FolderChange(FolderId folderId, IList<Property> propertiesToSet)
        {
            this.folderId = folderId;
            this.propertiesToSet = propertiesToSet;
        }

        public FolderChange(FolderId folderId, IList<PropertyPath> propertiesToDelete)
        {
            this.folderId = folderId;
            this.propertiesToDelete = propertiesToDelete;
        }

        public FolderChange(FolderId folderId, IList<Property> propertiesToSet, IList<PropertyPath> propertiesToDelete)
        {
            this.folderId = folderId;
            this.propertiesToSet = propertiesToSet;
            this.propertiesToDelete = propertiesToDelete;
        }

        public FolderChange(StandardFolder standardFolder, IList<Property> propertiesToSet)
        {
            folderId = new StandardFolderId(standardFolder);
            this.propertiesToSet = propertiesToSet;
        }

        public FolderChange(StandardFolder standardFolder, IList<PropertyPath> propertiesToDelete)
        {
            folderId = new StandardFolderId(standardFolder);
            this.propertiesToDelete = propertiesToDelete;
        }

        public FolderChange(StandardFolder standardFolder, IList<Property> propertiesToSet, IList<PropertyPath> propertiesToDelete)
        {
            folderId = new StandardFolderId(standardFolder);
            this.propertiesToSet = propertiesToSet;
            this.propertiesToDelete = propertiesToDelete;
        }

        /// <summary>
        /// The Updates element is always written, even when both lists are empty or null, and sets
        /// always come before deletes.
        /// </summary>
        public override string ToString()
        {
            string xml = "<t:FolderChange>";

            if (folderId != null)
            {
                xml += folderId.ToXml();
            }

            xml += "<t:Updates>";

            if (propertiesToSet != null && propertiesToSet.Count > 0)
            {
                for (int i = 0; i < propertiesToSet.Count; i++)
                {
                    if (propertiesToSet[i] != null && propertiesToSet[i].PropertyPath != null)
                    {
                        // A property is written only when it has a path and either a single Value
                        // or at least one entry in Values. For example, a property with a path, a
                        // null Value and empty Values is dropped without notice.
                        if (propertiesToSet[i].Value != null || propertiesToSet[i].Values.Count > 0)
                        {
                            xml += "<t:SetFolderField>";

                            xml += propertiesToSet[i].ToUpdateFolder();

                            xml += "</t:SetFolderField>";
                        }
                    }
                }
            }

            if (propertiesToDelete != null && propertiesToDelete.Count > 0)
            {
                for (int i = 0; i < propertiesToDelete.Count; i++)
                {
                    // Null entries are skipped; each path writes its own markup through ToString
                    // inside the DeleteFolderField wrapper.
                    if (propertiesToDelete[i] != null)
                    {
                        xml += "<t:DeleteFolderField>";

                        xml += propertiesToDelete[i].ToString();

                        xml += "</t:DeleteFolderField>";
                    }
                }
            }

            xml += "</t:Updates>";

            xml += "</t:FolderChange>";

            return xml;
        }

        public FolderId FolderId
        {
            get
            {
                return folderId;
            }
            set
            {
                folderId = value;
            }
        }

        public IList<Property> PropertiesToSet
        {
            get
            {
                return propertiesToSet;
            }
        }

        public IList<PropertyPath> PropertiesToDelete
        {
            get
            {
                return propertiesToDelete;
            }
        }

        public IList<Property> PropertiesToAppend
        {
            get
            {
                return propertiesToAppend;
            }
        }
    }
}
