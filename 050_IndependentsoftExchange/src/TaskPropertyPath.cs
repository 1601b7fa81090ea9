namespace Independentsoft.Exchange
{
    using System.Collections.Generic;

    /// <summary>
    /// Represents a Task property path.
    /// </summary>
    public class TaskPropertyPath : ItemPropertyPath
    {
        /// <summary>
        /// Represents the client-specified value for the duration of time this task actually worked. Units are minutes. This value does not have to match the difference between the start date and the due date. This value is read/write after the task has been delegated.
        /// </summary>
        public static readonly UnindexedPropertyPath ActualWork = new UnindexedPropertyPath("task:ActualWork");

        /// <summary>
        /// Represents the time at which the task was assigned.
        /// </summary>
        public static readonly UnindexedPropertyPath AssignedTime = new UnindexedPropertyPath("task:AssignedTime");

        /// <summary>
        /// Represents the client-specified value for billing information associated with the owner of the task.
        /// </summary>
        public static readonly UnindexedPropertyPath BillingInformation = new UnindexedPropertyPath("task:BillingInformation");

        /// <summary>
        /// Represents the number of times the task has been changed.
        /// </summary>
        public static readonly UnindexedPropertyPath ChangeCount = new UnindexedPropertyPath("task:ChangeCount");

        /// <summary>
        /// Represents the client-specified value identifying the organizations this task is associated with.
        /// </summary>
        public static readonly UnindexedPropertyPath Companies = new UnindexedPropertyPath("task:Companies");

        /// <summary>
        /// Represents the client-specified value for the date and time the recipient completed the task.
        /// </summary>
        public static readonly UnindexedPropertyPath CompleteDate = new UnindexedPropertyPath("task:CompleteDate");

        /// <summary>
        /// Represents the client-specified value identifying one or more contacts this task is associated with.
        /// </summary>
        public static readonly UnindexedPropertyPath Contacts = new UnindexedPropertyPath("task:Contacts");

        /// <summary>
        /// Represents the client-specified value for the delegation state of the task. Possible values are: Unknown, No match, Open, Accepted, Declined, or Max.
        /// </summary>
        public static readonly UnindexedPropertyPath DelegationState = new UnindexedPropertyPath("task:DelegationState");

        /// <summary>
        /// Represents the client-specified value for the recipient who is delegating the task. This is the same person as specified by the Owner property.
        /// </summary>
        public static readonly UnindexedPropertyPath Delegator = new UnindexedPropertyPath("task:Delegator");

        /// <summary>
        /// Represents the client-specified value for the date and time the task is due.
        /// </summary>
        public static readonly UnindexedPropertyPath DueDate = new UnindexedPropertyPath("task:DueDate");

        /// <summary>
        /// Represents a Boolean value which indicates whether or not the client is allowed to change the task's owner. Useful for custom user interfaces where the user shouldn't be allowed to change yet should be able to specify dates, status, or percent complete actions.
        /// </summary>
        public static readonly UnindexedPropertyPath IsAssignmentEditable = new UnindexedPropertyPath("task:IsAssignmentEditable");

        /// <summary>
        /// Represents the client-specified value for the mileage for the trip to where the work would be done.
        /// </summary>
        public static readonly UnindexedPropertyPath Mileage = new UnindexedPropertyPath("task:Mileage");

        /// <summary>
        /// Represents the client-specified value for the percentage (expressed in the range 0-100) of the task that has been completed.
        /// </summary>
        public static readonly UnindexedPropertyPath PercentComplete = new UnindexedPropertyPath("task:PercentComplete");

        /// <summary>
        /// Represents the value for the recurrence pattern for the task.
        /// </summary>
        public static readonly UnindexedPropertyPath Recurrence = new UnindexedPropertyPath("task:Recurrence");

        /// <summary>
        /// Represents the client-specified value for the calendar start date of the task.
        /// </summary>
        public static readonly UnindexedPropertyPath StartDate = new UnindexedPropertyPath("task:StartDate");

        /// <summary>
        /// Represents the client-specified value for the current status of the task. The representation of the task's status is controlled by a client, and can be any string or numeric code that is appropriate for the domain in which the software is used.
        /// </summary>
        public static readonly UnindexedPropertyPath Status = new UnindexedPropertyPath("task:Status");

        /// <summary>
        /// Represents the client-specified value for the description of the task's status.
        /// </summary>
        public static readonly UnindexedPropertyPath StatusDescription = new UnindexedPropertyPath("task:StatusDescription");

        /// <summary>
        /// Represents the client-specified value for the total amount of work that this task will actually take to complete. Units are minutes. This value does not have to match the difference between the start date and the due date.
        /// </summary>
        public static readonly UnindexedPropertyPath TotalWork = new UnindexedPropertyPath("task:TotalWork");

        /// <summary>
        /// Represents the PidLidPrivate named property. The property value is Boolean. This value is true if the Sensitivity property is not 0 and false if the property is 0.
        /// </summary>
        public static readonly PropertyId IsPrivate = new PropertyId(34054, StandardPropertySet.Common, MapiPropertyType.Boolean);

        /// <summary>
        /// Represents the PidLidCommonStart named property. The property value is a datetime formatted according to the constraints specified in [MS-OXCDATA] section 2.2.1.3.
        /// </summary>
        public static readonly PropertyId CommonStartDate = new PropertyId(34070, StandardPropertySet.Common, MapiPropertyType.SystemTime);

        /// <summary>
        /// Represents the PidLidCommonEnd named property. The property value is a datetime formatted according to the constraints specified in [MS-OXCDATA] section 2.2.1.3.
        /// </summary>
        public static readonly PropertyId CommonEndDate = new PropertyId(34071, StandardPropertySet.Common, MapiPropertyType.SystemTime);

        /// <summary>
        /// Represents the PidLidReminderOverride named property. The property value value is Boolean. This property value is true if the task is using a custom reminder sound or false if the task is not using a custom reminder sound.
        /// </summary>
        public static readonly PropertyId ReminderOverrideDefault = new PropertyId(34076, StandardPropertySet.Common, MapiPropertyType.Boolean);

        /// <summary>
        /// Represents the PidLidReminderPlaySound named property. The property value is Boolean. This property being true means that a sound is to play when the reminder for this task occurs. This is modified by the PidLidReminderSoundFile property and the PidLidReminderOverride property.
        /// </summary>
        public static readonly PropertyId ReminderPlaySound = new PropertyId(34078, StandardPropertySet.Common, MapiPropertyType.Boolean);

        /// <summary>
        /// Represents the PidLidReminderSoundFile named property. The property value is a string containing a path to the sound file to play when a task reminder occurs. This property is ignored if the PidLidReminderPlaySound property is false, or if the PidLidReminderOverride property is false.
        /// </summary>
        public static readonly PropertyId ReminderSoundFile = new PropertyId(34079, StandardPropertySet.Common, MapiPropertyType.String);

        /// <summary>
        /// Represents the PidLidReminderTime named property. The property value is a datetime formatted according to the constraints specified in [MS-OXCDATA] section 2.2.1.3. The property is ignored if the PidLidReminderSet property is false.
        /// </summary>
        public static readonly PropertyId ReminderTime = new PropertyId(34050, StandardPropertySet.Common, MapiPropertyType.SystemTime);

        /// <summary>
        /// Represents the PidLidTaskOwner named property. The property value is a string. This property is ignored if the PidLidTaskMode property is not TaskModeAssigner or TaskModeRequester. For a new Task object this property MUST NOT be set. When a Task object is loaded from the Message store this property SHOULD<112> be set to the name of the task assigner, if the task is an assigned task, or the name of the task requester, if the task is a task request. In the latter two cases, the value is the same as the value of either PidTagSenderName or PidTagSentRepresentingName.
        /// </summary>
        public static readonly PropertyId Owner = new PropertyId(33055, StandardPropertySet.Task, MapiPropertyType.String);

        /// <summary>
        /// Represents the named property that indicates whether the task is a team task. The property value is Boolean.
        /// </summary>
        public static readonly PropertyId IsTeamTask = new PropertyId(33027, StandardPropertySet.Task, MapiPropertyType.Boolean);

        /// <summary>
        /// Represents the PidLidTaskComplete named property. The property value is Boolean. A value of true indicates that the assigned task has been completed. This is the same value as the PidLidPercentComplete property when the PidLidPercentComplete property value is 1 (meaning 100%).
        /// </summary>
        public static readonly PropertyId IsComplete = new PropertyId(33052, StandardPropertySet.Task, MapiPropertyType.Boolean);

        /// <summary>
        /// Represents the PidLidTaskFRecurring named property. The property value is Boolean. A value other than 0 indicates that the task is recurring.
        /// </summary>
        public static readonly PropertyId IsRecurring = new PropertyId(33062, StandardPropertySet.Task, MapiPropertyType.Boolean);

        /// <summary>
        /// Represents the PR_PRIORITY property tag. The PidTagPriority property specifies the priority of the message from the sender's point of view.
        /// </summary>
        public static readonly PropertyTag Priority = MapiPropertyTag.PR_PRIORITY;

        /// <summary>
        /// Built once by the static constructor and never handed out directly; AllPropertyPaths
        /// returns copies of it, so callers cannot change what later callers see.
        /// </summary>
        private static IList<PropertyPath> propertyPathsList;

        /// <summary>
        /// Runs once, before the first use of the class. C# runs the static field initializers
        /// above before this body, so none of the task fields read here are still null.
        /// </summary>
        static TaskPropertyPath()
        {
            propertyPathsList = new List<PropertyPath>();

            // General item paths come first and the task-specific paths follow. The base list is
            // read through its getter on every pass of the loop.
            for (int i = 0; i < ItemPropertyPath.AllPropertyPaths.Count; i++)
            {
                propertyPathsList.Add(ItemPropertyPath.AllPropertyPaths[i]);
            }

            // ReminderDueBy and ReminderIsSet are not declared in this class, so they come from
            // the base class. Nothing removes duplicates, so if the item list already holds them
            // they appear twice.
            propertyPathsList.Add(ReminderDueBy);
            propertyPathsList.Add(ReminderIsSet);
            propertyPathsList.Add(ActualWork);
            propertyPathsList.Add(AssignedTime);
            propertyPathsList.Add(BillingInformation);
            propertyPathsList.Add(ChangeCount);
            propertyPathsList.Add(Companies);
            propertyPathsList.Add(CompleteDate);
            propertyPathsList.Add(Contacts);
            propertyPathsList.Add(DelegationState);
            propertyPathsList.Add(Delegator);
            propertyPathsList.Add(DueDate);
            propertyPathsList.Add(IsAssignmentEditable);
            propertyPathsList.Add(Mileage);
            propertyPathsList.Add(PercentComplete);
            propertyPathsList.Add(Recurrence);
            propertyPathsList.Add(StartDate);
            propertyPathsList.Add(Status);
            propertyPathsList.Add(StatusDescription);
            propertyPathsList.Add(TotalWork);
            // From here on, the entries are MAPI named properties (PropertyId) and one property
            // tag rather than "task:" field URIs. They can share the list because it is typed as
            // the common PropertyPath base.
            propertyPathsList.Add(IsPrivate);
            propertyPathsList.Add(CommonStartDate);
            propertyPathsList.Add(CommonEndDate);
            propertyPathsList.Add(ReminderOverrideDefault);
            propertyPathsList.Add(ReminderPlaySound);
            propertyPathsList.Add(ReminderSoundFile);
            propertyPathsList.Add(ReminderTime);
            propertyPathsList.Add(Owner);
            propertyPathsList.Add(IsTeamTask);
            propertyPathsList.Add(IsComplete);
            propertyPathsList.Add(IsRecurring);
            propertyPathsList.Add(Priority);
        }

        /// <summary>
        /// Internal, so code outside the library cannot create an instance; the class is used only
        /// through its static members.
        /// </summary>
        internal TaskPropertyPath()
        {
        }

        /// <summary>
        /// Represents an <see cref="System.Collections.Generic.IList&lt;PropertyPath&gt;"/> instance that contains all fields defined in this class.
        /// </summary>
        /// <value>An <see cref="System.Collections.Generic.IList&lt;PropertyPath&gt;"/> instance that contains all fields defined in this class.</value>
        public static IList<PropertyPath> AllPropertyPaths
        {
            get
            {
                // Builds a new list on every call. Callers may add or remove entries without
                // touching the cached list, but the PropertyPath objects inside are shared. Store
                // the result rather than reading the property inside a loop.
                IList<PropertyPath> paths = new List<PropertyPath>();

                for (int i = 0; i < propertyPathsList.Count; i++)
                {
                    paths.Add(propertyPathsList[i]);
                }

                return paths;
            }
        }
    }
}
