using System;
using System.Globalization;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Specifies a reminder action.
    /// </summary>    
    public class ReminderItemAction
    {
        private ReminderActionType                  type;
        private ItemId                              itemId;
        /// <summary>
        /// DateTime.MinValue marks "no new time", and in that case ToXml leaves NewReminderTime
        /// out.
        /// </summary>
        private DateTime                            newReminderTime = DateTime.MinValue;

        /// <summary>
        /// Initializes ReminderItemAction class.
        /// </summary>
        public ReminderItemAction()
        {
        }

        /// <summary>
        /// Initializes a ReminderItemAction class with the specified item, and action type.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        /// <param name="type">A ReminderActionType enumeration value that identifies the action to be performed.</param>
        public ReminderItemAction(ItemId itemId, ReminderActionType type)
        {
            this.itemId = itemId;
            this.type   = type;
        }

        /// <summary>
        /// Initializes a ReminderItemAction class with the specified item, new reminder time and action type.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        /// <param name="type">A ReminderActionType enumeration value that identifies the action to be performed.</param>
        /// <param name="newReminderTime">The new date on which to remind the user associated with this action.</param>
        public ReminderItemAction(ItemId itemId, ReminderActionType type, System.DateTime newReminderTime)
        {
            this.itemId           = itemId;
            this.type             = type;
            this.newReminderTime  = newReminderTime;
        }

        /// <summary>
        /// itemId must be set before this is called, because it is dereferenced without a check.
        /// </summary>
        internal string ToXml()
        {
            string xml = "<t:ReminderItemAction>";

            xml += "<t:ActionType>" + EnumUtil.ParseReminderActionType(type) + "</t:ActionType>";
            xml += itemId.ToXml();

            // Only a time later than MinValue is written, so the two-argument constructor gives an
            // action with no new time.
            if (newReminderTime.CompareTo(DateTime.MinValue) > 0)
            {
                // The time is written in the XML date-time format, independent of the current culture.
                xml += "<t:NewReminderTime>" + newReminderTime.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture) + "</t:NewReminderTime>";
            }

            xml += "</t:ReminderItemAction>";

            return xml;
        }

        /// <summary>
        /// Gets or sets a ReminderActionType enumeration value that identifies the action to be performed.
        /// </summary>
        public ReminderActionType Type
        {
            get{ return type;}
            set{ type = value;}
        }

        /// <summary>
        /// Gets or sets the item identifier.
        /// </summary>
        public ItemId ItemId
        {
            get{ return itemId;}
            set{ itemId = value;}
        }
        
        /// <summary>
        /// Gets or sets the new date on which to remind the user associated with this action.
        /// </summary>
        public System.DateTime NewReminderTime
        {
            get{ return newReminderTime;}
            set{ newReminderTime = value;}
        }
    }
}
