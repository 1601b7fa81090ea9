namespace Independentsoft.Exchange
{
	/// <summary>
	/// What an upload does with an item.
	/// </summary>
	public enum CreateAction
	{
		CreateNew,
		Update,
		UpdateOrCreate
	}
}
