/*
 * Keeps one assembly's processors and components, each keyed by its own Id, and pairs a component
 * with the processor whose Id equals its CommandProcessorId. Every Register call restarts a
 * five-second timer, so a burst of registrations ends in a single RegistrationFinished call on
 * each processor once registration goes quiet. An Id already present is ignored, so the first
 * object registered under it stays.
 */
using ZENLETIX.SimplSharp.Library.Components.Common;
using Crestron.SimplSharp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENLETIX.SimplSharp.Library.Components.Registration
{
    internal class Registrants
    {
        /// <summary>
        /// Shared counter for GetNextComponentId; Interlocked makes each increment atomic, the
        /// first id handed out is 1, and the UInt16 cast turns 65536 back into 0.
        /// </summary>
        private int componentId;
        /// <summary>
        /// Non-null only while a RegistrationFinished notification is pending.
        /// </summary>
        private CTimer debounceTimer;
        private Dictionary<ushort, IComponent> Components;
        private Dictionary<ushort, IProcessor> Processors;

        public Registrants()
        {
            Components = new Dictionary<ushort, IComponent>();
            Processors = new Dictionary<ushort, IProcessor>();
        }

        public void Register(IProcessor processor)
        {
            // Null or duplicate-Id processors are skipped, yet the timer below still restarts.
            if (processor != null && !Processors.ContainsKey(processor.Id))
                Processors.Add(processor.Id, processor);

            //Debounce our registration finished call because, if we call this
            //for every instance, we re-initialize each component (list) every time
            ResetDebounceTimer();
        }

        public void Register(IComponent component)
        {
            if (component != null && !Components.ContainsKey(component.Id))
                Components.Add(component.Id, component);

            //Debounce our registration finished call because, if we call this
            //for every instance, we re-initialize each component (list) every time
            ResetDebounceTimer();
        }

        public void UnRegister(IProcessor processor)
        {
            if (processor != null && Processors.ContainsKey(processor.Id))
                Processors.Remove(processor.Id);
        }

        public void UnRegister(IComponent component)
        {
            if (component != null && Components.ContainsKey(component.Id))
                Components.Remove(component.Id);
        }

        public IProcessor GetMyProcessor(IComponent component)
        {
            // Null when no processor here has the component's CommandProcessorId.
            if (component != null && Processors.ContainsKey(component.CommandProcessorId))
                return Processors[component.CommandProcessorId];
            else
                return null;
        }

        public List<IComponent> GetMyComponents(IProcessor processor)
        {
            var list = new List<IComponent>();

            // A null processor gets the empty list; otherwise a new list of components whose
            // CommandProcessorId matches.
            if (processor != null)
                list = Components.Values.Where(c => c.CommandProcessorId == processor.Id).ToList();

            return list;
        }

        public UInt16 GetNextComponentId()
        {
            return (UInt16)Interlocked.Increment(ref componentId);
        }

        private void StartDebounceTimer()
        {
            if (debounceTimer == null)
            {
                // Due once, 5000 ms after creation.
                debounceTimer = new CTimer(OnDebounceTimerElasped, 5000);
            }
        }

        private void StopDebounceTimer()
        {
            if (debounceTimer != null)
            {
                debounceTimer.Stop();
                debounceTimer.Dispose();
                debounceTimer = null;
            }
        }

        private void ResetDebounceTimer()
        {
            // Dropping the pending timer and starting a new one measures the five seconds from the
            // latest registration rather than the first.
            StopDebounceTimer();
            StartDebounceTimer();
        }

        private void OnDebounceTimerElasped(object sender)
        {
            if(Processors != null)
            {
                foreach (var processor in Processors)
                {
                    processor.Value.RegistrationFinished();
                }
            }
        }
    }
}
