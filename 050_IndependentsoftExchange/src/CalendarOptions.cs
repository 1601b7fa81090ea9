/*
 * Holds seven calendar settings and converts them to and from user-configuration dictionary
 * entries. The internal constructor scans a UserConfiguration's entries and matches each entry's
 * first key value against fixed names. GetUserConfigurationEntries writes the same names back, so
 * one set of names ties reading and writing together. Five settings are booleans and two are
 * integers. The properties give plain read-write access with no validation, and their values are
 * what the next GetUserConfigurationEntries call emits.
 */
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
	public class CalendarOptions
	{
		#region Member Variables

		private bool removeForwardedMeetingNotifications;
		private bool autoProcessNewItems;
		private bool autoProcessExternal;
		private int reminderDefault;
		private int reminderUpgradeTime;
		private bool deleteUpdatedItems;
		/// <summary>
		/// Key mapping used by both Parse and GetUserConfigurationEntries: calAssistAddNewItems to
		/// autoProcessNewItems, calAssistProcessExternal to autoProcessExternal,
		/// calAssistNoiseReduction to deleteUpdatedItems, and piAutoProcess to autoProcess. Every
		/// field starts at false or 0.
		/// </summary>
		private bool autoProcess;
		
		#endregion 

		#region Constructors and Destructors

		public CalendarOptions()
		{	
		}

		internal CalendarOptions(UserConfiguration userConfiguration)
		{
			Parse(userConfiguration);
		}

		#endregion

		#region Mathods

		/// <summary>
		/// Only the first key value and the first value of each entry are inspected. Entries with
		/// unknown or empty keys are ignored, and a setting whose key is absent keeps its default.
		/// For repeated keys, a boolean stays true once set, and for integers the last parsed value
		/// wins.
		/// </summary>
		private void Parse(UserConfiguration userConfiguration)
		{
			foreach(UserConfigurationDictionaryEntry entry in userConfiguration.Entries)
			{
				if(entry.Key.Values.Count > 0 && entry.Key.Values[0] == "RemoveForwardedMeetingNotifications")
				{
					// Only the exact lowercase string "true" turns the flag on. "True", "1" or a
					// missing value leave it false, and a later "false" entry never clears it.
					if(entry.Value.Values.Count > 0 && entry.Value.Values[0] == "true")
					{
						removeForwardedMeetingNotifications = true;
					}
				}
				else if(entry.Key.Values.Count > 0 && entry.Key.Values[0] == "calAssistAddNewItems")
				{
					if(entry.Value.Values.Count > 0 && entry.Value.Values[0] == "true")
					{
						autoProcessNewItems = true;
					}
				}
				else if(entry.Key.Values.Count > 0 && entry.Key.Values[0] == "calAssistProcessExternal")
				{
					if(entry.Value.Values.Count > 0 && entry.Value.Values[0] == "true")
					{
						autoProcessExternal = true;
					}
				}
				else if(entry.Key.Values.Count > 0 && entry.Key.Values[0] == "piRemindDefault")
				{
					if(entry.Value.Values.Count > 0)
					{
						// int.Parse throws FormatException on an empty or non-numeric value, which
						// aborts the constructor. The Count check only covers an entry with no
						// value at all.
						reminderDefault = int.Parse(entry.Value.Values[0]);
					}
				}
				else if(entry.Key.Values.Count > 0 && entry.Key.Values[0] == "piReminderUpgradeTime")
				{
					if(entry.Value.Values.Count > 0)
					{
						reminderUpgradeTime = int.Parse(entry.Value.Values[0]);
					}
				}
				else if(entry.Key.Values.Count > 0 && entry.Key.Values[0] == "calAssistNoiseReduction")
				{
					if(entry.Value.Values.Count > 0 && entry.Value.Values[0] == "true")
					{
						deleteUpdatedItems = true;
					}
				}
				else if(entry.Key.Values.Count > 0 && entry.Key.Values[0] == "piAutoProcess")
				{
					if(entry.Value.Values.Count > 0 && entry.Value.Values[0] == "true")
					{
						autoProcess = true;
					}
				}	
			}
		}

		/// <summary>
		/// Always returns seven entries in a fixed order, every key typed String. Booleans are
		/// typed Boolean with "true" or "false", and the two integers are typed Integer32 with
		/// their ToString text. Each call builds new objects and a new list, so editing the result
		/// does not change this instance.
		/// </summary>
		internal IList<UserConfigurationDictionaryEntry> GetUserConfigurationEntries()
		{
			UserConfigurationDictionaryKey removeForwardedMeetingNotificationKey	= new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "RemoveForwardedMeetingNotifications");
			UserConfigurationDictionaryValue removeForwardedMeetingNotificationValue= new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "false");

			UserConfigurationDictionaryKey autoProcessNewItemsKey					= new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "calAssistAddNewItems");
			UserConfigurationDictionaryValue autoProcessNewItemsValue				= new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "false");

			UserConfigurationDictionaryKey autoProcessExternalKey					= new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "calAssistProcessExternal");
			UserConfigurationDictionaryValue autoProcessExternalValue				= new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "false");

			UserConfigurationDictionaryKey piRemindDefaultKey						= new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "piRemindDefault");
			// The starting value already carries the current number, so 0 is written as "0" and -5
			// as "-5"; for example, 15 becomes "15".
			UserConfigurationDictionaryValue piRemindDefaultValue					= new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Integer32, reminderDefault.ToString());

			UserConfigurationDictionaryKey piReminderUpgradeTimeKey					= new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "piReminderUpgradeTime");
			UserConfigurationDictionaryValue piReminderUpgradeTimeValue				= new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Integer32, reminderUpgradeTime.ToString());

			UserConfigurationDictionaryKey deleteUpdatedItemsKey					= new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "calAssistNoiseReduction");
			UserConfigurationDictionaryValue deleteUpdatedItemsValue				= new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "false");

			UserConfigurationDictionaryKey automProcessKey							= new UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType.String, "piAutoProcess");
			UserConfigurationDictionaryValue automProcessValue						= new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "false");


			// Each boolean value starts as "false" and is replaced by a "true" value only when its
			// flag is set.
			if(removeForwardedMeetingNotifications)
			{
				removeForwardedMeetingNotificationValue = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "true");
			}
			if(autoProcessNewItems)
			{
				autoProcessNewItemsValue = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "true");
			}
			if(autoProcessExternal)
			{
				autoProcessExternalValue = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "true");
			}
			if(reminderDefault > 0)
			{
				piRemindDefaultValue = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Integer32, reminderDefault.ToString());
			}
			if(reminderUpgradeTime > 0)
			{
				piReminderUpgradeTimeValue = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Integer32, reminderUpgradeTime.ToString());
			}
			if(deleteUpdatedItems)
			{
				deleteUpdatedItemsValue = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "true");
			}
			if(autoProcess)
			{
				automProcessValue = new UserConfigurationDictionaryValue(UserConfigurationDictionaryObjectType.Boolean, "true");
			}

			UserConfigurationDictionaryEntry removeForwardedMeetingNotificationEntry	= new UserConfigurationDictionaryEntry(removeForwardedMeetingNotificationKey, removeForwardedMeetingNotificationValue);
			UserConfigurationDictionaryEntry autoProcessNewItemsEntry					= new UserConfigurationDictionaryEntry(autoProcessNewItemsKey, autoProcessNewItemsValue);
			UserConfigurationDictionaryEntry autoProcessExternalEntry					= new UserConfigurationDictionaryEntry(autoProcessExternalKey, autoProcessExternalValue);
			UserConfigurationDictionaryEntry piRemindDefaultEntry						= new UserConfigurationDictionaryEntry(piRemindDefaultKey, piRemindDefaultValue);
			UserConfigurationDictionaryEntry piReminderUpgradeTimeEntry					= new UserConfigurationDictionaryEntry(piReminderUpgradeTimeKey, piReminderUpgradeTimeValue);
			UserConfigurationDictionaryEntry deleteUpdatedItemsEntry					= new UserConfigurationDictionaryEntry(deleteUpdatedItemsKey, deleteUpdatedItemsValue);
			UserConfigurationDictionaryEntry automProcessEntry							= new UserConfigurationDictionaryEntry(automProcessKey, automProcessValue);

			IList<UserConfigurationDictionaryEntry> entries = new List<UserConfigurationDictionaryEntry>();
			entries.Add(removeForwardedMeetingNotificationEntry);
			entries.Add(autoProcessNewItemsEntry);
			entries.Add(autoProcessExternalEntry);
			entries.Add(piRemindDefaultEntry);
			entries.Add(piReminderUpgradeTimeEntry);
			entries.Add(deleteUpdatedItemsEntry);
			entries.Add(automProcessEntry);

			return entries;
		}

		#endregion

		#region Properties

		public bool RemoveForwardedMeetingNotifications
		{
			get
			{
				return removeForwardedMeetingNotifications;
			}
			set
			{
				removeForwardedMeetingNotifications = value;
			}
		}

		public bool AutoProcessNewItems
		{
			get
			{
				return autoProcessNewItems;
			}
			set
			{
				autoProcessNewItems = value;
			}
		}

		public bool AutoProcessExternal
		{
			get
			{
				return autoProcessExternal;
			}
			set
			{
				autoProcessExternal = value;
			}
		}

		public int ReminderDefault
		{
			get
			{
				return reminderDefault;
			}
			set
			{
				reminderDefault = value;
			}
		}

		public int ReminderUpgradeTime
		{
			get
			{
				return reminderUpgradeTime;
			}
			set
			{
				reminderUpgradeTime = value;
			}
		}

		public bool DeleteUpdatedItems
		{
			get
			{
				return deleteUpdatedItems;
			}
			set
			{
				deleteUpdatedItems = value;
			}
		}

		public bool AutoProcess
		{
			get
			{
				return autoProcess;
			}
			set
			{
				autoProcess = value;
			}
		}
		#endregion
	}
}
