/*
 * Event data for a destination change: its id, current source and name.
 */
namespace ElbeNo
{
    public class DestinationUpdatedEventArgs : System.EventArgs
    {
        public ushort Id { get; set; }

        public ushort CurrentSource { get; set; }

        public string Name { get; set; }
    }
}
