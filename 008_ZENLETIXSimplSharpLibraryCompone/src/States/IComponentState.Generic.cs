/*
 * Typed view of a component state exposing current and initial values read-only.
 */
namespace ZENLETIX.SimplSharp.Library.Components.States
{
    public interface IComponentState<T> : IComponentState
    {
        T State { get; }
        T InitialState { get; }
    }
}
