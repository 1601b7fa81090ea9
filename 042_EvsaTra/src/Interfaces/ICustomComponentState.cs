/*
 * A component state that can be refreshed as well as initialized.
 */
using ZENLETIX.SimplSharp.Library.Components.Common;
using EvsaTra.Components;

namespace EvsaTra.Interfaces
{
	public interface ICustomComponentState : IInitialize
	{
		void Refresh();
	}
}
