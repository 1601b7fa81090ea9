using System;
using System.Collections.Generic;


namespace Independentsoft.Exchange
{
    /// <summary>
    /// Defines an item that is to be updated.
    /// </summary>
    public class ItemChange
    {
        /// <summary>
        /// Null until set through a constructor or the ItemId property. ToString then writes no
        /// identifier element.
        /// </summary>
        private ItemId itemId;
        /// <summary>
        /// These three lists start empty. Constructors that take an IList replace them with the
        /// caller's instance (which may be null), so later changes the caller makes to that list
        /// show up here.
        /// </summary>
        private IList<Property> propertiesToSet = new List<Property>();
        private IList<PropertyPath> propertiesToDelete = new List<PropertyPath>();
        private IList<Property> propertiesToAppend = new List<Property>();
        


        /// <summary>
        /// Initiates a new instance of the <see cref="ItemChange"/> class.
        /// </summary>
        public ItemChange()
        {
            
        }


        /// <summary>
        /// Initiates a new instance of the <see cref="ItemChange"/> class.
        /// </summary>
        /// <param name="itemId">Identifier for an item.</param>
        public ItemChange(ItemId itemId)
        {
            this.itemId = itemId;
        }


        /// <summary>
        /// Initiates a new instance of the <see cref="ItemChange"/> class.
        /// </summary>
        /// <param name="itemId">Identifier for an item.</param>
        /// <param name="propertyToSet">Instance of the <see cref="Property"/> class.</param>
        public ItemChange(ItemId itemId, Property propertyToSet)
        {
            this.itemId = itemId;
			// A null argument is still added. ToString skips null entries, so it produces no
			// update.
			this.propertiesToSet.Add(propertyToSet);
        }


        /// <summary>
        /// Initiates a new instance of the <see cref="ItemChange"/> class.
        /// </summary>
        /// <param name="itemId">Identifier for an item.</param>
        /// <param name="propertyToDelete">The URI of a property to delete from an item.</param>
        public ItemChange(ItemId itemId, PropertyPath propertyToDelete)
        {
            this.itemId = itemId;
			this.propertiesToDelete.Add(propertyToDelete);
        }


        /// <summary>
        /// Initiates a new instance of the <see cref="ItemChange"/> class.
        /// </summary>
        /// <param name="itemId">Identifier for an item.</param>
		/// <param name="propertyToSet">Instance of the <see cref="Property"/> class.</param>
        /// <param name="propertyToDelete">The URI of a property to delete from an item.</param>
        public ItemChange(ItemId itemId, Property propertyToSet, PropertyPath propertyToDelete)
        {
            this.itemId = itemId;
			this.propertiesToSet.Add(propertyToSet);
            this.propertiesToDelete.Add(propertyToDelete);
        }
        
		
		/// <summary>
        /// Initiates a new instance of the <see cref="ItemChange"/> class.
        /// </summary>
        /// <param name="itemId">Identifier for an item.</param>
		/// <param name="propertyToSet">Instance of the <see cref="Property"/> class.</param>
        /// <param name="propertyToAppend">Instance of the <see cref="Property"/> class.</param>
        public ItemChange(ItemId itemId, Property propertyToSet, Property propertyToAppend)
        {
            this.itemId = itemId;
			this.propertiesToSet.Add(propertyToSet);
            this.propertiesToAppend.Add(propertyToAppend);
        }
		
		
		/// <summary>
        /// Initiates a new instance of the <see cref="ItemChange"/> class.
        /// </summary>
        /// <param name="itemId">Identifier for an item.</param>
		/// <param name="propertyToSet">Instance of the <see cref="Property"/> class.</param>
        /// <param name="propertyToDelete">The URI of a property to delete from an item.</param>
		/// <param name="propertyToAppend">Instance of the <see cref="Property"/> class.</param>
        public ItemChange(ItemId itemId, Property propertyToSet, PropertyPath propertyToDelete, Property propertyToAppend)
        {
            this.itemId = itemId;
			this.propertiesToSet.Add(propertyToSet);
            this.propertiesToDelete.Add(propertyToDelete);
            this.propertiesToAppend.Add(propertyToAppend);
        }


        /// <summary>
        /// Initiates a new instance of the <see cref="ItemChange"/> class.
        /// </summary>
        /// <param name="itemId">Identifier for an item.</param>
        /// <param name="propertiesToSet">A list of properties to set.</param>
        public ItemChange(ItemId itemId, IList<Property> propertiesToSet)
        {
            this.itemId = itemId;
			// The caller's list is stored as given, not copied, and may be null. ToString treats a
			// null list as empty.
			this.propertiesToSet = propertiesToSet;
        }


        /// <summary>
        /// Initiates a new instance of the <see cref="ItemChange"/> class.
        /// </summary>
        /// <param name="itemId">Identifier for an item.</param>
        /// <param name="propertiesToDelete">A list of properties to delete.</param>
        public ItemChange(ItemId itemId, IList<PropertyPath> propertiesToDelete)
        {
            this.itemId = itemId;
			this.propertiesToDelete = propertiesToDelete;
        }


        /// <summary>
        /// Initiates a new instance of the <see cref="ItemChange"/> class.
        /// </summary>
        /// <param name="itemId">Identifier for an item.</param>
		/// <param name="propertiesToSet">A list of properties to set.</param>
        /// <param name="propertiesToDelete">A list of properties to delete.</param>
        public ItemChange(ItemId itemId, IList<Property> propertiesToSet, IList<PropertyPath> propertiesToDelete)
        {
            this.itemId = itemId;
			this.propertiesToSet = propertiesToSet;
            this.propertiesToDelete = propertiesToDelete;
        }
        
		
		/// <summary>
        /// Initiates a new instance of the <see cref="ItemChange"/> class.
        /// </summary>
        /// <param name="itemId">Identifier for an item.</param>
		/// <param name="propertiesToSet">A list of properties to set.</param>
        /// <param name="propertiesToAppend">A list of properties to append.</param>
        public ItemChange(ItemId itemId, IList<Property> propertiesToSet, IList<Property> propertiesToAppend)
        {
            this.itemId = itemId;
			this.propertiesToSet = propertiesToSet;
            this.propertiesToAppend = propertiesToAppend;
        }
		
		
		/// <summary>
        /// Initiates a new instance of the <see cref="ItemChange"/> class.
        /// </summary>
        /// <param name="itemId">Identifier for an item.</param>
		/// <param name="propertiesToSet">A list of properties to set.</param>
        /// <param name="propertiesToDelete">A list of properties to delete.</param>
		/// <param name="propertiesToAppend">A list of properties to append.</param>
        public ItemChange(ItemId itemId, IList<Property> propertiesToSet, IList<PropertyPath> propertiesToDelete, IList<Property> propertiesToAppend)
        {
            this.itemId = itemId;
			this.propertiesToSet = propertiesToSet;
			this.propertiesToDelete = propertiesToDelete;
            this.propertiesToAppend = propertiesToAppend;
        }


        /// <summary>Identifier for an item.</summary>
        public ItemId ItemId
        {
            get { return itemId; }
            set { itemId = value; }
        }

		
		/// <summary>A list of properties to set.</summary>
        public IList<Property> PropertiesToSet
        {
            get { return propertiesToSet; }
        }
		
		
        /// <summary>A list of properties to delete.</summary>
        public IList<PropertyPath> PropertiesToDelete
        {
            get { return propertiesToDelete; }
        }
		
		
		/// <summary>A list of properties to append.</summary>
        public IList<Property> PropertiesToAppend
        {
            get { return propertiesToAppend; }
        }


        /// <summary>
        /// Builds the ItemChange XML element with the t: prefix, for inclusion in a larger request.
        /// Updates always come out in this order: appends, then sets, then deletes, whatever order
        /// the constructor arguments had. With no usable entries the result is an empty
        /// &lt;t:Updates&gt;&lt;/t:Updates&gt;.
        /// </summary>
        public override String ToString()
        {
            String xml = "<t:ItemChange>";
            
			// A null identifier leaves out the ItemId element, but Updates is still written.
			if (itemId != null)
			{
				xml += itemId.ToXml();
			}

			
			xml += "<t:Updates>";
			
			if (propertiesToAppend != null && propertiesToAppend.Count > 0)
			{
				for (int i = 0; i < propertiesToAppend.Count; i ++)
				{
					// Entries that are null or have no PropertyPath are skipped without any error.
					if (propertiesToAppend[i] != null && propertiesToAppend[i].PropertyPath != null)
					{
						// A property with a null Value and an empty Values list is dropped, so it
						// cannot be used to clear a field. Deleting a field goes through
						// PropertiesToDelete instead. This reads Values.Count, which assumes
						// Values is not null whenever Value is null.
						if (propertiesToAppend[i].Value != null || propertiesToAppend[i].Values.Count > 0)
						{
							xml += "<t:AppendToItemField>";
							xml += propertiesToAppend[i].ToUpdateItem();
							xml += "</t:AppendToItemField>";
						}
					}
				}
			}
			
			if (propertiesToSet != null && propertiesToSet.Count > 0)
			{
				for (int i = 0; i < propertiesToSet.Count; i ++)
				{
					if (propertiesToSet[i] != null && propertiesToSet[i].PropertyPath != null)
					{
						// Same filter as for appends: a property needs a Value or at least one
						// entry in Values to produce a SetItemField.
						if (propertiesToSet[i].Value != null || propertiesToSet[i].Values.Count > 0)
						{
							xml += "<t:SetItemField>";
							xml += propertiesToSet[i].ToUpdateItem();
							xml += "</t:SetItemField>";
						}
					}
				}
			}

			
			if (propertiesToDelete != null && propertiesToDelete.Count > 0)
			{
				for (int i = 0; i < propertiesToDelete.Count; i ++)
				{
					if (propertiesToDelete[i] != null)
					{
						xml += "<t:DeleteItemField>";
						// The PropertyPath is written through its ToString, which is expected to
						// produce the field URI element.
						xml += propertiesToDelete[i].ToString();
						xml += "</t:DeleteItemField>";
					}
				}
			}

			xml += "</t:Updates>";
			
			xml += "</t:ItemChange>";
			
            return xml;
        }
    }
}
