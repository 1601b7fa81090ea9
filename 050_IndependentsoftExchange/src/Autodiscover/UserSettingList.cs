/*
 * Adds to List<UserSetting> an indexer that finds a setting by enum name: EnumUtil turns the enum
 * into a string, and a linear scan returns the first non-null entry whose Name matches exactly, or
 * null.
 */
using System.Xml.Schema;
using System.Security;
using System.Collections.Generic;

namespace Independentsoft.Exchange.Autodiscover
{
	/// <summary>
	/// Contains information about the results of the AutoDiscover request.
	/// </summary>
	public class UserSettingList : List<UserSetting>
	{   
		public UserSetting this[UserSettingName userSettingName]
		{
			get
			{
				string userSettingNameAsString = EnumUtil.ParseUserSettingName(userSettingName);
				
				for (int i = 0; i < base.Count; i++)
				{
                    if(base[i] != null && base[i].Name == userSettingNameAsString)
					{
						return base[i];
					}
				}
					
                return null;
			}
		}
	}
}
