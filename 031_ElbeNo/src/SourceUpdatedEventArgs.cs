/*
 * Event data for a source change, carrying its id and name.
 */
namespace ElbeNo
{
    public class SourceUpdatedEventArgs : System.EventArgs
    {
        public ushort Id { get; set; }

        public string Name { get; set; }
    }
}
