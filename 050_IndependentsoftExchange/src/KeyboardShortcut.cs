namespace Independentsoft.Exchange
{
	/// <summary>
	/// Shortcut key of a category.
	/// </summary>
	public enum KeyboardShortcut
	{
		None,
		CtrlF2,
		CtrlF3,
		CtrlF4,
		CtrlF5,
		CtrlF6,
		CtrlF7,
		CtrlF8,
		CtrlF9,
		CtrlF10,
		CtrlF11,
		CtrlF12
	}
}
