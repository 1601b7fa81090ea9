/*
 * Names an extended MAPI property by a numeric tag plus a type, matches another path only when
 * both agree, and writes itself as an ExtendedFieldURI element.
 */
using System;

namespace Independentsoft.Exchange
{
	public class PropertyTag  : ExtendedPropertyPath
	{
		private int tag = 0;
		/// <summary>
		/// Gets or sets an extended MAPI property tag.
		/// </summary> 
		public int Tag
		{
			get{return tag;}
			set{tag = value;}
		}


		private MapiPropertyType type = MapiPropertyType.String;
		/// <summary>
		/// Represents the type of the custom extended property.
		/// </summary>
		public MapiPropertyType Type
		{
			get{return type;}
			set{type = value;}
		}


		public PropertyTag()
		{
		}


		/// <summary>
		/// The upper 16 bits become the tag: 0x0037001F masks to 0x00370000 and shifts to 0x0037.
		/// The type comes from the whole value.
		/// </summary>
		public PropertyTag(long tag)
		{
			this.tag =(int)((tag & (long)0xffff0000) >> 16);
			this.type = Util.GetMapiPropertyType(tag);
		}


		public PropertyTag(int tag, MapiPropertyType type)
		{
			this.tag = tag;
			this.type = type;
		}


		public override bool IsEqual(ExtendedPropertyPath propertyPath)
		{
			if(propertyPath is PropertyTag)
			{
				PropertyTag value = (PropertyTag)propertyPath;
				if(value.Tag == tag && value.Type == type)
				{
					return true;
				}
			}

			return false;
		}


		public override string ToString()
		{
			// X4 pads to at least four hex digits, so tag 55 is written as 0x0037.
			return "<t:ExtendedFieldURI PropertyTag=\"0x" + tag.ToString("X4") + "\" PropertyType=\"" + EnumUtil.ParseMapiPropertyType(type) + "\" />";
		}
	}
}
