/*
 * Tests the component registrar and an analog state. A configured processor raises OnReady once
 * registration ends. Only the component configured with the processor's ID is joined to it, and
 * GetMyComponents and GetMyProcessor then map each way. The state forwards its first value and
 * later changes only.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using EvsaTra;
using EvsaTra.Components;
using Xunit;
using ZENLETIX.SimplSharp.Library.Components.EventArguments;
using ZENLETIX.SimplSharp.Library.Components.Registration;
using ZENLETIX.SimplSharp.Library.Components.States;

namespace Tests.ZenletixComponents
{
    /// <summary>The component framework (008): the registrar joins components to their processor; states report changes.</summary>
    public class RegistrarTests
    {
        [Fact]
        public void RegistrationFinishesWithTheProcessorsOwnComponents()
        {
            var processor = new CommandProcessor();
            var ready = new ManualResetEventSlim();
            processor.OnReady += (s, e) => ready.Set();
            processor.Configure(81, "127.0.0.1");
            var mine = new MasterStatusComponent();
            mine.Configure(81);
            var other = new MasterStatusComponent();
            other.Configure(82);

            // The components are configured after the processor, and registration still finishes
            // within the 15 second wait.
            Assert.True(ready.Wait(15000));
            Assert.Equal(new[] { mine.Id }, Registrar.GetMyComponents(processor).ConvertAll(c => c.Id));
            Assert.Same(processor, mine.Processor);
            Assert.Null(other.Processor);
            Assert.Same(processor, Registrar.GetMyProcessor(mine));
        }

        [Fact]
        public void StateReportsOnlyTheFirstValueAndChanges()
        {
            var state = new AnalogComponentState();
            var seen = new List<ushort>();
            state.OnProcessUpdate += (s, e) => seen.Add(e.Payload);
            Assert.False(state.IsInitialized());
            // Values 5, 5, 7, 7, 5 give updates 5, 7, 5. Repeats of the last value are dropped,
            // and the first value counts as a change.
            foreach (var v in new[] { "5", "5", "7", "7", "5" }) state.UpdateState(v);
            Assert.Equal(new ushort[] { 5, 7, 5 }, seen);
            Assert.True(state.IsInitialized());
            state.Reinitialize();
            Assert.False(state.IsInitialized());
        }
    }
}
