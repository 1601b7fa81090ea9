/*
 * Reads the four member counts of a group attendee conflict from the shared XML reader and exposes
 * them as read-only integers. Parse walks the reader until the closing or empty
 * GroupAttendeeConflictData element and parses each count element it meets.
 */
using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Every count stays 0 when an instance is made with the public constructor, since there are no
	/// setters.
	/// </summary>
	public class GroupAttendeeConflict : AttendeeConflict
	{
		/// <summary>
		/// Each count defaults to 0, so a missing or empty element cannot be told apart from a real
		/// count of zero.
		/// </summary>
		private int    numberOfMembers;
		private int    numberOfMembersAvailable;
		private int    numberOfMembersWithConflict;
		private int    numberOfMembersWithNoData;
		
		public GroupAttendeeConflict()
		{

		}

		internal GroupAttendeeConflict(XmlTextReader reader)
		{
			Parse(reader);
		}

		/// <summary>
		/// Unknown elements are skipped by the Read at the end of each pass. A repeated element
		/// overwrites the earlier value.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			while(true)
			{
				if(reader.IsStartElement() && reader.LocalName == "NumberOfMembers" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string numberOfMembersValue = reader.ReadString();

					// Empty text is skipped and leaves the count at 0. Text such as 12 becomes 12,
					// while non-numeric text or a value beyond the int range makes int.Parse
					// throw.
					if(numberOfMembersValue != null && numberOfMembersValue.Length > 0)
					{
						numberOfMembers = int.Parse(numberOfMembersValue);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "NumberOfMembersAvailable" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string numberOfMembersAvailableValue = reader.ReadString();

					if(numberOfMembersAvailableValue != null && numberOfMembersAvailableValue.Length > 0)
					{
						numberOfMembersAvailable = int.Parse(numberOfMembersAvailableValue);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "NumberOfMembersWithConflict" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string numberOfMembersWithConflictValue = reader.ReadString();

					if(numberOfMembersWithConflictValue != null && numberOfMembersWithConflictValue.Length > 0)
					{
						numberOfMembersWithConflict = int.Parse(numberOfMembersWithConflictValue);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "NumberOfMembersWithNoData" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string numberOfMembersWithNoDataValue = reader.ReadString();

					if(numberOfMembersWithNoDataValue != null && numberOfMembersWithNoDataValue.Length > 0)
					{
						numberOfMembersWithNoData = int.Parse(numberOfMembersWithNoDataValue);
					}
				}				

				// Stops at the closing GroupAttendeeConflictData tag, or returns at once when that
				// element is empty.
				if(reader.LocalName == "GroupAttendeeConflictData" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					if(reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
					
					if(reader.IsEmptyElement)
					{
						return;
					}
				}

				reader.Read();
			}
		}

		public int NumberOfMembers 
		{
			get
			{
				return numberOfMembers;
			}
		}

		public int NumberOfMembersAvailable 
		{
			get
			{
				return numberOfMembersAvailable;
			}
		}

		public int NumberOfMembersWithConflict 
		{
			get
			{
				return numberOfMembersWithConflict;
			}
		}

		public int NumberOfMembersWithNoData 
		{
			get
			{
				return numberOfMembersWithNoData;
			}
		}

	}
}
