/*
 * Base of a component. The constructor takes an id from the Registrar, Configure stores the
 * command processor id and registers the component, and Dispose unregisters it. Subclasses create
 * their states through InitializeState. IsInitialized and Reinitialize act on all of those states,
 * and responses reach the subclass through the abstract Process methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENLETIX.SimplSharp.Library.Components.Common;
using ZENLETIX.SimplSharp.Library.Components.EventArguments;
using ZENLETIX.SimplSharp.Library.Components.Registration;
using EvsaTra.Interfaces;
using EvsaTra.Protocol;
using EvsaTra.States;

namespace EvsaTra.Components
{
    /// <summary>
    /// A component registered with the Registrar under its command processor's id; it is initialized when all
    /// of its states hold a value.
    /// </summary>
    public abstract class BaseComponent : IDanteEnabledLoudspeakersComponent, IDisposable
    {
        internal List<ICustomComponentState> myStates;

        protected BaseComponent()
        {
            myStates = new List<ICustomComponentState>();
            Id = Registrar.GetNextComponentId(this);
        }

        public ushort Id { get; private set; }

        public ushort CommandProcessorId { get; private set; }

        public IProcessor<DanteEnabledLoudspeakersRequest> Processor { get; private set; }

        public virtual void Configure(ushort commandProcessorID)
        {
            // The id is stored before Register, so the component is registered with it already in
            // place.
            CommandProcessorId = commandProcessorID;
            Registrar.Register(this);
        }

        public void UpdateMainProcess(IProcessor processor)
        {
            // The as cast leaves Processor null when the processor does not take
            // DanteEnabledLoudspeakersRequest.
            Processor = processor as IProcessor<DanteEnabledLoudspeakersRequest>;
        }

        /// <summary>
        /// Creates a state, subscribes the handler to its updates and adds it to this component's states.
        /// </summary>
        internal GenericComponentState<T> InitializeState<T>(GenericEventHandler<T> handler)
        {
            var state = new GenericComponentState<T>();
            state.OnProcessUpdate += handler;
            myStates.Add(state);
            return state;
        }

        public bool IsInitialized()
        {
            // All is true on an empty list, so a component with no states counts as initialized.
            return myStates.All(s => s.IsInitialized());
        }

        public void Reinitialize()
        {
            foreach (var state in myStates)
                state.Reinitialize();
        }

        public abstract void GetInitialized();

        public abstract void ProcessResponse(DanteEnabledLoudspeakersResponse response, DanteEnabledLoudspeakersRequest request);

        public abstract void ProcessSubscription(DanteEnabledLoudspeakersResponse response);

        public virtual void Dispose()
        {
            // Only the registration is undone. The states and their handlers are left as they are.
            Registrar.UnRegister(this);
        }
    }
}
