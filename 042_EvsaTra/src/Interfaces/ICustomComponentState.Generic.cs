/*
 * Typed view of a component state, giving its initial and current values.
 */
using ZENLETIX.SimplSharp.Library.Components.Common;
using EvsaTra.Components;

namespace EvsaTra.Interfaces
{
	public interface ICustomComponentState<T> : ICustomComponentState, IInitialize
	{
		T InitialState { get; }
		T State { get; }
	}
}
