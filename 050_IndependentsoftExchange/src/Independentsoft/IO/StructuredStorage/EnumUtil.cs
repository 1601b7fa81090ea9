/*
 * Converts the Color and DirectoryEntryType enums to and from single byte codes through paired
 * overloads whose byte values mirror each other, so a value encoded and decoded again comes back
 * unchanged.
 */
namespace Independentsoft.IO.StructuredStorage
{
	internal class EnumUtil
	{
		internal static byte ParseColor(Color color)
		{
			if (color == Color.Red)
			{
				return 0x00;
			}
			else
			{
				return 0x01;
			}
		}

		/// <summary>
		/// Only 0x00 decodes to Red; any other byte becomes Black, so decoding never fails.
		/// </summary>
		internal static Color ParseColor(byte color)
		{
			if (color == 0x00)
			{
				return Color.Red;
			}
			else
			{
				return Color.Black;
			}
		}

		internal static byte ParseDirectoryEntryType(DirectoryEntryType type)
		{
			if (type == DirectoryEntryType.Root)
			{
				return 0x05;
			}
			else if (type == DirectoryEntryType.Property)
			{
				return 0x04;
			}
			else if (type == DirectoryEntryType.LockBytes)
			{
				return 0x03;
			}
			else if (type == DirectoryEntryType.Stream)
			{
				return 0x02;
			}
			else if (type == DirectoryEntryType.Storage)
			{
				return 0x01;
			}
			else
			{
				// Invalid and any unlisted value encode as 0x00, which the byte overload maps back
				// to Invalid.
				return 0x00;
			}
		}

		internal static DirectoryEntryType ParseDirectoryEntryType(byte type)
		{
			if (type == 0x05)
			{
				return DirectoryEntryType.Root;
			}
			else if (type == 0x04)
			{
				return DirectoryEntryType.Property;
			}
			else if (type == 0x03)
			{
				return DirectoryEntryType.LockBytes;
			}
			else if (type == 0x02)
			{
				return DirectoryEntryType.Stream;
			}
			else if (type == 0x01)
			{
				return DirectoryEntryType.Storage;
			}
			else
			{
				// Both 0x00 and any byte above 0x05 yield Invalid instead of throwing.
				return DirectoryEntryType.Invalid;
			}
		}
	}
}
