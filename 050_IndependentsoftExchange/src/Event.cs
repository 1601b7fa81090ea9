/*
 * Abstract base for events, carrying a watermark string that only code in this assembly can set.
 */
namespace Independentsoft.Exchange
{
    public abstract class Event
    {
        internal string watermark;

        protected Event()
        {
        }

        public string Watermark
        {
            get { return watermark; }
        }
    }
}
