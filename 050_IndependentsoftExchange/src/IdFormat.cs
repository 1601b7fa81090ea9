namespace Independentsoft.Exchange
{
	/// <summary>
	/// Format of an item or folder id.
	/// </summary>
	public enum IdFormat
	{
		EwsLegacyId,
		EwsId,
		EntryId,
		HexEntryId,
		StoreId,
		OwaId
	}
}
