/*
 * Carries a PowerCheck as an event payload, with a matching handler delegate type for subscribers
 * to declare against.
 */
using ZENLETIX.SimplSharp.Library.Components.EventArguments;
using EvsaTra.Models;

namespace EvsaTra.Events
{
    public class PowerCheckEventArgs : GenericEventArgs<PowerCheck>
    {
        public delegate void PowerCheckEventHandler(object sender, PowerCheckEventArgs args);

        public PowerCheckEventArgs(PowerCheck powerCheck) : base(powerCheck) { }
    }
}
