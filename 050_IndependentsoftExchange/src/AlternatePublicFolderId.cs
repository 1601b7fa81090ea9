/*
 * Writes a public folder id in a chosen IdFormat as a self-closing t:AlternatePublicFolderId
 * element. Format defaults to EntryId and is always written. FolderId is escaped and added only
 * when it is not null.
 */
namespace Independentsoft.Exchange
{
	public class AlternatePublicFolderId : SourceId
	{
		private string folderId;
		private IdFormat format = IdFormat.EntryId;

		public AlternatePublicFolderId()
		{			
		}

		public AlternatePublicFolderId(IdFormat format, string folderId)
		{
			this.format = format;
			this.folderId = folderId;
		}

		internal override string ToXml()
		{			
			string parameters = "";
			
			parameters = parameters + " Format=\""+ EnumUtil.ParseIdFormat(format) + "\"";

			if (folderId != null)
			{
				parameters = parameters + " FolderId=\""+ Util.EncodeEscapeCharacters(folderId) + "\"";
			}			
			
			string xml = "<t:AlternatePublicFolderId" + parameters + "/>";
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
	}
}
