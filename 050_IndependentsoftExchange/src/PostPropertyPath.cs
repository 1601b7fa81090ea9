/*
 * Lists the field URIs that address post properties in requests. Eight post-specific paths are
 * exposed as static fields, and a static list joins them after every item path so callers can
 * request all post properties as one set. The list is built once in the static constructor and
 * handed out only as copies.
 */
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
    public class PostPropertyPath : ItemPropertyPath
    {
        /// <summary>
        /// Seven of these use the message: prefix, and PostedTime uses postitem:. The strings are
        /// passed to UnindexedPropertyPath as given.
        /// </summary>
        public static readonly UnindexedPropertyPath ConversationIndex = new UnindexedPropertyPath("message:ConversationIndex");
        public static readonly UnindexedPropertyPath ConversationTopic = new UnindexedPropertyPath("message:ConversationTopic");
        public static readonly UnindexedPropertyPath From = new UnindexedPropertyPath("message:From");
        public static readonly UnindexedPropertyPath InternetMessageId = new UnindexedPropertyPath("message:InternetMessageId");
        public static readonly UnindexedPropertyPath IsRead = new UnindexedPropertyPath("message:IsRead");
        public static readonly UnindexedPropertyPath PostedTime = new UnindexedPropertyPath("postitem:PostedTime");
        public static readonly UnindexedPropertyPath References = new UnindexedPropertyPath("message:References");
        public static readonly UnindexedPropertyPath Sender = new UnindexedPropertyPath("message:Sender");

        /// <summary>
        /// Built once and shared by every caller; it is never returned directly.
        /// </summary>
        private static IList<PropertyPath> propertyPathsList;

        /// <summary>
        /// Static field initializers run before this body, so the eight paths are already non-null
        /// when added. The item paths come first in their own order, then the eight post paths, so
        /// the count is the item count plus eight.
        /// </summary>
        static PostPropertyPath()
        {
            propertyPathsList = new List<PropertyPath>();

            for (int i = 0; i < ItemPropertyPath.AllPropertyPaths.Count; i++)
            {
                propertyPathsList.Add(ItemPropertyPath.AllPropertyPaths[i]);
            }

            propertyPathsList.Add(ConversationIndex);
            propertyPathsList.Add(ConversationTopic);
            propertyPathsList.Add(From);
            propertyPathsList.Add(InternetMessageId);
            propertyPathsList.Add(IsRead);
            propertyPathsList.Add(PostedTime);
            propertyPathsList.Add(References);
            propertyPathsList.Add(Sender);
        }

        /// <summary>
        /// Internal, so code outside this assembly uses the static members instead of creating
        /// instances.
        /// </summary>
        internal PostPropertyPath()
        {

        }

        /// <summary>
        /// Hides the base property with new. Each call returns a fresh List copy, so adding to or
        /// removing from the result leaves the shared list and later callers unchanged.
        /// </summary>
        public static new IList<PropertyPath> AllPropertyPaths
        {
            get 
            {
                IList<PropertyPath> list = new List<PropertyPath>();

                for (int i = 0; i < propertyPathsList.Count; i++)
                {
                    list.Add(propertyPathsList[i]);
                }

                return list; 
            }
        }
    }
}
