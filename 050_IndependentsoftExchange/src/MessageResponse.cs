using System.Collections.Generic;
using Independentsoft.Exchange;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents a response that is returned from a message item update operation.
	/// </summary>
	public abstract class MessageResponse : ResponseItem
	{
        /// <summary>
        /// Recipient lists are created here and exposed without setters, so callers fill them in
        /// place and never see null.
        /// </summary>
        internal IList<Mailbox>			toRecipients				= new List<Mailbox>();
        internal IList<Mailbox>			ccRecipients				= new List<Mailbox>();
        internal IList<Mailbox>			bccRecipients				= new List<Mailbox>();
        internal bool					isReadReceiptRequested		= false;
        internal bool					isDeliveryReceiptRequested	= false;
		/// <summary>
		/// Null body and mailboxes mean those values have not been set.
		/// </summary>
		internal Body					newBody						= null;
        internal Mailbox				from						= null;
		/// <summary>
		/// ReceivedBy and ReceivedRepresenting have no setters; only code in this assembly can
		/// assign them.
		/// </summary>
		internal Mailbox				receivedBy					= null;
        internal Mailbox				receivedRepresenting		= null;
		
		/// <summary>
		/// Protected because only concrete reply types derive from this class.
		/// </summary>
		protected MessageResponse()
		{
			
		}

        public IList<Mailbox> ToRecipients
        {
            get
            {
                return toRecipients;
            }
        }
		
        public IList<Mailbox> CcRecipients
        {
            get
            {
                return ccRecipients;
            }
        }

        public IList<Mailbox> BccRecipients
        {
            get
            {
                return bccRecipients;
            }
        }

        /// <summary>
        /// Gets or sets whether a read receipt is requested for this message.
        /// </summary>
        public bool IsReadReceiptRequested
        {
            get
            {
                return isReadReceiptRequested;
            }

            set
            {
                isReadReceiptRequested = value;
            }
        }

        /// <summary>
        /// Gets or sets whether a delivery receipt is requested for this message.
        /// </summary>
        public bool IsDeliveryReceiptRequested
        {
            get
            {
                return isDeliveryReceiptRequested;
            }

            set
            {
                isDeliveryReceiptRequested = value;
            }
        }

        /// <summary>
        /// Represents the body of a message object.
        /// </summary>
        public Body NewBody
        {
            get
            {
                return newBody;
            }

            set
            {
                newBody = value;
            }
        }

		/// <summary>
		/// Represents the mailbox address the message will be originating from.
		/// </summary>
		public Mailbox From
		{
			get
			{					
				return from;
			}
			
			set
			{
				// Null is accepted and clears the sender.
				from = value;
			}
		}
        /// <summary>
        /// Represents the mailbox that received the message.This property is read-only.
        /// </summary>
        public Mailbox ReceivedBy
        {
            get
            {
                return receivedBy;
            }
        }

        /// <summary>
        /// Represents the mailbox that received the message on behalf of another user.This property is read-only.
        /// </summary>
        public Mailbox ReceivedRepresenting
        {
            get
            {
                return receivedRepresenting;
            }
        }
	}
}
