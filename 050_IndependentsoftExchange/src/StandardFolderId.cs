/*
 * Names a well-known folder by enum rather than by server id, reading it from and writing it to a
 * DistinguishedFolderId element.
 */
using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// A well-known folder named by its distinguished id (t:DistinguishedFolderId Id="inbox").
	/// </summary>
	public class StandardFolderId : FolderId
	{
		private StandardFolder standardFolder = StandardFolder.None;

		public StandardFolderId(StandardFolder standardFolder)
		{
			this.standardFolder = standardFolder;
		}

		internal StandardFolderId(XmlTextReader reader)
			: base(reader.GetAttribute("Id"), reader.GetAttribute("ChangeKey"))
		{
			// The base constructor received the Id attribute, which here is a distinguished name,
			// so it is turned into the enum and the id field is cleared.
			standardFolder = EnumUtil.ParseStandardFolder(id);
			id = null;

			// Moves to the element's end tag, or stays put on a self-closing element, leaving the
			// reader on the element's last node.
			while (!(reader.LocalName == "DistinguishedFolderId" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement)))
			{
				reader.Read();
			}
		}

		internal override string ToXml()
		{
			return "<t:DistinguishedFolderId Id=\"" + EnumUtil.ParseStandardFolder(standardFolder) + "\"/>";
		}

		public override string ToString()
		{
			return EnumUtil.ParseStandardFolder(standardFolder);
		}
	}
}
