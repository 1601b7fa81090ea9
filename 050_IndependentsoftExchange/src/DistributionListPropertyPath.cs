/*
 * Lists the property paths that can be requested for a distribution list: the generic item paths
 * followed by the contact and distribution-list specific ones.
 */
namespace Independentsoft.Exchange
{
    public class DistributionListPropertyPath : ItemPropertyPath
    {
        public static readonly UnindexedPropertyPath FileAs = new UnindexedPropertyPath("contacts:FileAs");
        public static readonly UnindexedPropertyPath ContactSource = new UnindexedPropertyPath("contacts:ContactSource");
        public static readonly UnindexedPropertyPath Members = new UnindexedPropertyPath("distributionlist:Members");

        private static System.Collections.Generic.IList<PropertyPath> propertyPathsList;

        /// <summary>
        /// Static field initializers run before this body, so FileAs and Members are already set
        /// when added. The list holds the item paths followed by FileAs and Members; ContactSource
        /// is declared but not added.
        /// </summary>
        static DistributionListPropertyPath()
        {
            propertyPathsList = new System.Collections.Generic.List<PropertyPath>();
                      
            for (int i = 0; i < ItemPropertyPath.AllPropertyPaths.Count; i++)
			{
                propertyPathsList.Add(ItemPropertyPath.AllPropertyPaths[i]);
			}
            
            propertyPathsList.Add(FileAs);
            propertyPathsList.Add(Members);
        }   

        internal DistributionListPropertyPath()
        {
        
        }

        /// <summary>
        /// Copies the shared static list on each call, so changes made by a caller do not reach it
        /// or other callers.
        /// </summary>
        public static System.Collections.Generic.IList<PropertyPath> AllPropertyPaths
        {
            get
            {
                System.Collections.Generic.IList<PropertyPath> paths = new System.Collections.Generic.List<PropertyPath>();

                for(int i = 0; i < propertyPathsList.Count; i++)
                {
                    paths.Add(propertyPathsList[i]);
                }

                return paths;
            }
        }
    }
}
