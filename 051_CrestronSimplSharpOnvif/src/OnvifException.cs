using System;

namespace Crestron.SimplSharp.Onvif
{
    /// <summary>
    /// An exception for the ONVIF library.
    /// </summary>
    [Serializable]
    public class OnvifException : SystemException
    {
        /// <summary>
        /// The default constructor for the library exception.
        /// </summary>
        public OnvifException() { }

        /// <summary>
        /// An exception for the ONVIF library.
        /// </summary>
        /// <param name="message">The exception message.</param>
        public OnvifException(string message)
            : base(message) { }

        /// <summary>
        /// An exception for the ONVIF library with an inner exception.
        /// </summary>
        /// <param name="message">The exception message.</param>
        /// <param name="inner">The exception that caused this exception.</param>
        public OnvifException(string message, Exception inner)
            : base(message, inner) { }

        /// <summary>
        /// Copies only Message and InnerException from ex; its type and stack trace are not carried
        /// over.
        /// </summary>
        internal OnvifException(Exception ex)
            : this(ex.Message, ex.InnerException) { }
    }
}
