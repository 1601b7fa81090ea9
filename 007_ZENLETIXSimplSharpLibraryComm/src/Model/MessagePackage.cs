/*
 * Pairs a message of any type with the object that sent it.
 */
namespace ZENLETIX.SimplSharp.Library.Comm.Model
{
    public class MessagePackage<T>
    {
        public object Sender { get; set; }
        public T Message { get; set; }
    }
}
