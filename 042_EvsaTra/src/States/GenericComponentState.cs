/*
 * Holds one value of type T and raises OnProcessUpdate when it changes or when a refresh is
 * requested. The initial value doubles as the not-yet-initialized marker: IsInitialized is false
 * while the state is null or equal to it. Reinitialize pushes the state back to that value through
 * UpdateState, so listeners hear of the reset only when it changes the value.
 */
using ZENLETIX.SimplSharp.Library.Components;
using ZENLETIX.SimplSharp.Library.Components.Common;
using ZENLETIX.SimplSharp.Library.Components.EventArguments;
using EvsaTra.Interfaces;
using System;

namespace EvsaTra.States
{
    class GenericComponentState<T> : ICustomComponentState<T>
    {
        public T State { get; protected set; }

        public T InitialState { get; private set; }

        public event GenericEventHandler<T> OnProcessUpdate; 

        public GenericComponentState() 
        {

            // A reference type with a public parameterless constructor gets a new instance, and
            // InitialState points to that same object, so IsInitialized stays false until a
            // different value arrives; strings and value types fall back to default.
            if (!typeof(T).IsValueType && typeof(T).GetConstructor(Type.EmptyTypes) != null)
            {
                this.State = Activator.CreateInstance<T>();
                this.InitialState = this.State;
            }
            else
            {
                this.State = default;
                this.InitialState = default;
            }
        }

        public GenericComponentState(T state)
        {
            this.State = state;
            this.InitialState = default;
        }

        public GenericComponentState(T state, T initialState)
        {
            this.State = state;
            this.InitialState = initialState;
        }

        public virtual void UpdateState(T value)
        {            
            // Only a change raises the event: for an int state of 5, UpdateState(5) does nothing,
            // while UpdateState(6) stores 6 and fires; a null state is always replaced and
            // announced.
            if (State == null || State.Equals(value) == false)
            {
                State = value;
                OnProcessUpdate?.Invoke(this, new GenericEventArgs<T>(this.State));
            }
        }

        public void Refresh()
        {
            OnProcessUpdate?.Invoke(this, new GenericEventArgs<T>(this.State));
        }

        bool IInitialize.IsInitialized()
        {
            if (State == null || State.Equals(InitialState))
                return false; // Not initialized
            else
                return true; // Initialized
        }

        void IInitialize.Reinitialize()
        {
            if(InitialState != null)
            {
                UpdateState(InitialState);
            }
            else
            {
                if (!typeof(T).IsValueType && typeof(T).GetConstructor(Type.EmptyTypes) != null)
                {
                    this.UpdateState(Activator.CreateInstance<T>());
                }
                else
                {
                    UpdateState(default);
                }
            }
        }
    }
}
