/*
 * Abstract base for identifiers, holding an id and change key as internal fields that derived
 * types and parsers in this assembly set directly.
 */
namespace Independentsoft.Exchange
{
    public abstract class Id
    {
        internal string id;
        internal string changeKey;

        public string ChangeKey
        {
            get
            {
                return changeKey;
            }
            set
            {
                changeKey = value;
            }
        }

        protected Id()
        {
        }

    }
}
