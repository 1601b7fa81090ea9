/*
 * Provides a fixed catalog of folder properties that requests can name: twelve schema paths built
 * from "folder:" URIs and eleven properties taken from MAPI property tags. A static constructor
 * sets every field once and then collects all of them except the obsolete Id into a shared private
 * list. AllPropertyPaths hands out a fresh copy of that list on each call. The class cannot be
 * instantiated, so everything is reached through its static members.
 */
using System;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
    public class FolderPropertyPath
    {
        /// <summary>
        /// Built from the same URI as FolderId but as a separate object, and left out of the list
        /// that AllPropertyPaths returns.
        /// </summary>
        [Obsolete("Use FolderId")]
        public static readonly UnindexedPropertyPath Id;

        public static readonly UnindexedPropertyPath FolderId;
        public static readonly UnindexedPropertyPath ParentId;
        public static readonly UnindexedPropertyPath FolderClass;
        public static readonly UnindexedPropertyPath DisplayName;
        public static readonly UnindexedPropertyPath ManagedFolderInformation;
        public static readonly UnindexedPropertyPath EffectiveRights;
        public static readonly UnindexedPropertyPath PermissionSet;
        public static readonly UnindexedPropertyPath DistinguishedFolderId;
        public static readonly UnindexedPropertyPath RetentionTag;
        public static readonly UnindexedPropertyPath ArchiveTag;
        public static readonly UnindexedPropertyPath TotalCount;
        public static readonly UnindexedPropertyPath ChildFolderCount;

        /// <summary>
        /// Unlike the URI-based paths above, these fields take their values from MapiPropertyTag
        /// rather than being constructed here.
        /// </summary>
        public static readonly PropertyTag UnreadCount;
        public static readonly PropertyTag Comment;
        
        public static readonly PropertyTag EntryId;
        public static readonly PropertyTag CreationTime;
        public static readonly PropertyTag LastModifiedTime;
        public static readonly PropertyTag Size;
        public static readonly PropertyTag IsHidden;
        public static readonly PropertyTag IsReadOnly;
        public static readonly PropertyTag IsSystem;
        public static readonly PropertyTag HasSubFolders;
        public static readonly PropertyTag SearchKey;

        /// <summary>
        /// Holds 23 entries, filled once by the static constructor and never exposed directly, so
        /// callers cannot change its contents.
        /// </summary>
        private static IList<PropertyPath> propertyPathsList;

        /// <summary>
        /// Runs once before any static member is first used, so every field is set before it is
        /// read.
        /// </summary>
        static FolderPropertyPath()
        {
            Id = new UnindexedPropertyPath("folder:FolderId");
            FolderId = new UnindexedPropertyPath("folder:FolderId");
            ParentId = new UnindexedPropertyPath("folder:ParentFolderId");
            FolderClass = new UnindexedPropertyPath("folder:FolderClass");
            DisplayName = new UnindexedPropertyPath("folder:DisplayName");
            ManagedFolderInformation = new UnindexedPropertyPath("folder:ManagedFolderInformation");
            EffectiveRights = new UnindexedPropertyPath("folder:EffectiveRights");
            PermissionSet = new UnindexedPropertyPath("folder:PermissionSet");
            DistinguishedFolderId = new UnindexedPropertyPath("folder:DistinguishedFolderId");
            // The field is named RetentionTag but maps to the "folder:PolicyTag" URI, so the name
            // and the URI differ.
            RetentionTag = new UnindexedPropertyPath("folder:PolicyTag");
            ArchiveTag = new UnindexedPropertyPath("folder:ArchiveTag");
            TotalCount = new UnindexedPropertyPath("folder:TotalCount");
            ChildFolderCount = new UnindexedPropertyPath("folder:ChildFolderCount");
            
            UnreadCount = MapiPropertyTag.PR_CONTENT_UNREAD;
            Comment = MapiPropertyTag.PR_COMMENT;
            EntryId = MapiPropertyTag.PR_ENTRYID;
            CreationTime = MapiPropertyTag.PR_CREATION_TIME;
            LastModifiedTime = MapiPropertyTag.PR_LAST_MODIFICATION_TIME;
            Size = MapiPropertyTag.PR_MESSAGE_SIZE_EXTENDED;
            IsHidden = MapiPropertyTag.PR_ATTR_HIDDEN;
            IsReadOnly = MapiPropertyTag.PR_ATTR_READONLY;
            IsSystem = MapiPropertyTag.PR_ATTR_SYSTEM;
            HasSubFolders = MapiPropertyTag.PR_SUBFOLDERS;
            SearchKey=MapiPropertyTag.PR_SEARCH_KEY;
            

            // The list is filled after all fields are assigned, because Add stores each field's
            // current value and an earlier call would store null. The order here is the order
            // AllPropertyPaths returns: the twelve URI paths first, then the eleven tag-based
            // properties.
            propertyPathsList = new List<PropertyPath>();
            propertyPathsList.Add(FolderId);
            propertyPathsList.Add(ParentId);
            propertyPathsList.Add(FolderClass);
            propertyPathsList.Add(DisplayName);
            propertyPathsList.Add(ManagedFolderInformation);
            propertyPathsList.Add(EffectiveRights);
            propertyPathsList.Add(PermissionSet);
            propertyPathsList.Add(DistinguishedFolderId);
            propertyPathsList.Add(RetentionTag);
            propertyPathsList.Add(ArchiveTag);
            propertyPathsList.Add(TotalCount);
            propertyPathsList.Add(ChildFolderCount);
            
            propertyPathsList.Add(UnreadCount);
            propertyPathsList.Add(Comment);
            propertyPathsList.Add(EntryId);
            propertyPathsList.Add(CreationTime);
            propertyPathsList.Add(LastModifiedTime);
            propertyPathsList.Add(Size);
            propertyPathsList.Add(IsHidden);
            propertyPathsList.Add(IsReadOnly);
            propertyPathsList.Add(IsSystem);
            propertyPathsList.Add(HasSubFolders);
            propertyPathsList.Add(SearchKey);
        }
     
        /// <summary>
        /// Private so that the class serves only as a holder of static members.
        /// </summary>
        private FolderPropertyPath()
        {
        }

        public static IList<PropertyPath> AllPropertyPaths
        {
            get 
            {
                 // A new list is built on every call, so callers may add or remove entries without
                 // touching the shared list, though the elements are the same objects.
                 IList<PropertyPath> copyPropertyPathsList=new List<PropertyPath>();

                 for (int i = 0; i < propertyPathsList.Count; i++)
                 {
                     copyPropertyPathsList.Add(propertyPathsList[i]);
                 }

                return copyPropertyPathsList; 
            }
        }
    }
}
