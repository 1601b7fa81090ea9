/*
 * Base for typed component states: it holds the current value and an initial value to return to,
 * treats a null State as not initialized, and leaves parsing of incoming text to subclasses
 * through UpdateState.
 */
using ZENLETIX.SimplSharp.Library.Components.Common;

namespace ZENLETIX.SimplSharp.Library.Components.States
{
    public abstract class ComponentState<T> : IComponentState<T>
    {
        public T State { get; protected set; }
        public T InitialState { get; private set; }

        public ComponentState()
        {
            State = default(T);
            InitialState = default(T);
        }

        public ComponentState(T state)
        {
            State = state;
            InitialState = default(T);
        }

        public ComponentState(T state, T initialState)
        {
            State = state;
            InitialState = initialState;
        }

        public bool IsInitialized()
        {
            // With a nullable T, the parameterless constructor leaves State null, so the state
            // counts as uninitialized until UpdateState stores a value.
            if (State == null)
                return false;

            return true;
        }

        public void Reinitialize()
        {
            if (InitialState != null)
                State = InitialState;
            else
                State = default(T);
        }

        public abstract void UpdateState(string value);
    }
}
