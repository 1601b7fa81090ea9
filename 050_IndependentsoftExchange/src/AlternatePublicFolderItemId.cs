/*
 * Writes a public folder item id, given by a folder id and an item id in one IdFormat, as a
 * self-closing t:AlternatePublicFolderItemId element. Format defaults to EntryId and is always
 * written. FolderId and ItemId are escaped and each left out when null, so either one can appear
 * alone.
 */
namespace Independentsoft.Exchange
{
	public class AlternatePublicFolderItemId : SourceId
	{
		private string folderId;
		private string itemId;
		private IdFormat format = IdFormat.EntryId;

		public AlternatePublicFolderItemId()
		{			
		}

		public AlternatePublicFolderItemId(IdFormat format, string folderId, string itemId)
		{
			this.format = format;
			this.folderId = folderId;
			this.itemId = itemId;
		}
		
		internal override string ToXml()
		{			
			string parameters = "";
			
			// Attributes appear in the order Format, FolderId, ItemId.
			parameters = parameters + " Format=\""+ EnumUtil.ParseIdFormat(format) + "\"";

			if (folderId != null)
			{
				parameters = parameters + " FolderId=\""+ Util.EncodeEscapeCharacters(folderId) + "\"";
			}	

			if (itemId != null)
			{
				parameters = parameters + " ItemId=\""+ Util.EncodeEscapeCharacters(itemId) + "\"";
			}			
			string xml = "<t:AlternatePublicFolderItemId" + parameters + "/>";
			return xml;
		}	
		
		public IdFormat Format
		{
			get
			{
				return format;
			}
			set
			{
				format = value;
			}
		}	

		public string FolderId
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

		public string ItemId
		{
			get
			{
				return itemId;
			}
			set
			{
				itemId = value;
			}
		}		
	}
}
