namespace Independentsoft.Exchange
{
    /// <summary>
    /// Specifies the page information for a query. 
    /// </summary>
    public abstract class PageView : View
    {
        /// <summary>
        /// Specifies the page information for a query.
        /// </summary>
        protected PageView()
        {
        }
    }

    /// <summary>
    /// Specifies the page information for a query where the paging view offset is a fraction based on relevance.
    /// </summary>
    public class FractionalPageView : PageView
    {
        private int numerator = 0;
        private int denominator = 0;

        /// <summary>
        /// Initializes a new instance of the FractionalPageView class.
        /// </summary>
        public FractionalPageView()
        {
        }

        /// <summary>
        /// Initializes a new instance of the FractionalPageView class.
        /// </summary>
        /// <param name="numerator">Numerator in a view offset fraction. Must be a number greater than or equal to zero.</param>
        /// <param name="denominator">Denominator in a view offset fraction. Must be a number greater than or equal to 1.</param>
        public FractionalPageView(int numerator, int denominator)
        {
            this.numerator = numerator;
            this.denominator = denominator;
        }

        /// <summary>
        /// Initializes a new instance of the FractionalPageView class.
        /// </summary>
        /// <param name="numerator">Numerator in a view offset fraction. Must be a number greater than or equal to zero.</param>
        /// <param name="denominator">Denominator in a view offset fraction. Must be a number greater than or equal to 1.</param>
        /// <param name="maxEntriesReturned">Maximum number of items to return. Must be a number greater than or equal to zero.</param>
        public FractionalPageView(int numerator, int denominator, int maxEntriesReturned)
        {
            this.numerator = numerator;
            this.denominator = denominator;
            this.maxEntriesReturned = maxEntriesReturned;
        }

        internal override string ToXml(string localName)
        {
            // Writes a self-closing element whose attributes are all optional. Integers are
            // concatenated with the current culture's formatting.
            string soapMessage = "<" + localName;

            // A MaxEntriesReturned of zero or less is left out of the output, so zero does not
            // mean "return nothing" here.
            if (this.maxEntriesReturned > 0)
            {
                soapMessage += " MaxEntriesReturned=\"" + this.maxEntriesReturned + "\"";
            }

            // Unlike MaxEntriesReturned, zero is written for both parts of the fraction. Only
            // negative values are dropped, so setting -1 removes an attribute. For example, 1 over
            // 2 writes Numerator="1" Denominator="2", an offset halfway through the results.
            if (this.numerator > -1)
            {
                soapMessage += " Numerator=\"" + this.numerator + "\"";
            }

            if (this.denominator > -1)
            {
                soapMessage += " Denominator=\"" + this.denominator + "\"";
            }

            soapMessage += "/>";

            return soapMessage;
        }

        /// <summary>
        /// Numerator in a view offset fraction. Must be a number greater than or equal to zero.
        /// </summary>
        public int Numerator
        {
            get { return numerator; }
            // No range check is applied, and negative values only cause the attribute to be left
            // out of ToXml.
            set { numerator = value; }
        }

        /// <summary>
        /// Denominator in a view offset fraction. Must be a number greater than or equal to 1.
        /// </summary>
        public int Denominator
        {
            get { return denominator; }
            set { denominator = value; }
        }
    }
}
