/*
 * Holds a fixed table of persona property paths, each a shared UnindexedPropertyPath built once
 * from a prefixed name string, which callers pick from to name the persona properties a request
 * should return, for example by adding them to a PersonaShape. The static constructor copies only
 * PersonaId and PersonaType into a private list. AllPropertyPaths hands out a fresh copy of that
 * list on each read, so it yields those two paths and none of the other fields. Instances carry no
 * state; everything is reached through the static members.
 */
namespace Independentsoft.Exchange
{
    public class PersonaPropertyPath
    {
        /// <summary>
        /// Every field is static readonly, so each path object is created once, when the class is
        /// first used, and all callers share that one instance per path.
        /// </summary>
        public static readonly UnindexedPropertyPath PersonaId = new UnindexedPropertyPath("persona:PersonaId");
        public static readonly UnindexedPropertyPath PersonaType = new UnindexedPropertyPath("persona:PersonaType");
        public static readonly UnindexedPropertyPath PersonaObjectStatus = new UnindexedPropertyPath("persona:PersonaObjectStatus");
        public static readonly UnindexedPropertyPath CreationTime = new UnindexedPropertyPath("persona:CreationTime");
        public static readonly UnindexedPropertyPath DisplayName = new UnindexedPropertyPath("persona:DisplayName");
        public static readonly UnindexedPropertyPath FileAs = new UnindexedPropertyPath("persona:FileAs");
        public static readonly UnindexedPropertyPath FileAsId = new UnindexedPropertyPath("persona:FileAsId");
        public static readonly UnindexedPropertyPath DisplayNamePrefix = new UnindexedPropertyPath("persona:DisplayNamePrefix");
        public static readonly UnindexedPropertyPath GivenName = new UnindexedPropertyPath("persona:GivenName");
        /// <summary>
        /// MiddleName uses the contacts: prefix rather than persona:, as do Generation, Nickname
        /// and Department below, so the strings for these four differ in prefix from their
        /// neighbours.
        /// </summary>
        public static readonly UnindexedPropertyPath MiddleName = new UnindexedPropertyPath("contacts:MiddleName");
        public static readonly UnindexedPropertyPath Surname = new UnindexedPropertyPath("persona:Surname");
        public static readonly UnindexedPropertyPath Generation = new UnindexedPropertyPath("contacts:Generation");
        public static readonly UnindexedPropertyPath Nickname = new UnindexedPropertyPath("contacts:Nickname");
        public static readonly UnindexedPropertyPath YomiCompanyName = new UnindexedPropertyPath("persona:YomiCompanyName");
        public static readonly UnindexedPropertyPath YomiFirstName = new UnindexedPropertyPath("persona:YomiFirstName");
        public static readonly UnindexedPropertyPath YomiLastName = new UnindexedPropertyPath("persona:YomiLastName");
        public static readonly UnindexedPropertyPath Title = new UnindexedPropertyPath("persona:Title");
        public static readonly UnindexedPropertyPath Department = new UnindexedPropertyPath("contacts:Department");
        public static readonly UnindexedPropertyPath CompanyName = new UnindexedPropertyPath("persona:CompanyName");
        public static readonly UnindexedPropertyPath EmailAddress = new UnindexedPropertyPath("persona:EmailAddress");
        public static readonly UnindexedPropertyPath EmailAddresses = new UnindexedPropertyPath("persona:EmailAddresses");
        public static readonly UnindexedPropertyPath PhoneNumber = new UnindexedPropertyPath("persona:PhoneNumber");
        public static readonly UnindexedPropertyPath ImAddress = new UnindexedPropertyPath("persona:ImAddress");
        public static readonly UnindexedPropertyPath HomeCity = new UnindexedPropertyPath("persona:HomeCity");
        public static readonly UnindexedPropertyPath WorkCity = new UnindexedPropertyPath("persona:WorkCity");
        public static readonly UnindexedPropertyPath RelevanceScore = new UnindexedPropertyPath("persona:RelevanceScore");
        public static readonly UnindexedPropertyPath FolderIds = new UnindexedPropertyPath("persona:FolderIds");
        public static readonly UnindexedPropertyPath Attributions = new UnindexedPropertyPath("persona:Attributions");
        /// <summary>
        /// From here on most names are plural forms of the singular paths above, such as
        /// DisplayName and DisplayNames; each plural is its own separate path string and is not
        /// derived from the singular one.
        /// </summary>
        public static readonly UnindexedPropertyPath DisplayNames = new UnindexedPropertyPath("persona:DisplayNames");
        public static readonly UnindexedPropertyPath FileAses = new UnindexedPropertyPath("persona:FileAses");
        public static readonly UnindexedPropertyPath FileAsIds = new UnindexedPropertyPath("persona:FileAsIds");
        public static readonly UnindexedPropertyPath DisplayNamePrefixes = new UnindexedPropertyPath("persona:DisplayNamePrefixes");
        public static readonly UnindexedPropertyPath GivenNames = new UnindexedPropertyPath("persona:GivenNames");
        /// <summary>
        /// MiddleNames, Generations and Nicknames use the persona: prefix even though their
        /// singular forms above use contacts:.
        /// </summary>
        public static readonly UnindexedPropertyPath MiddleNames = new UnindexedPropertyPath("persona:MiddleNames");
        public static readonly UnindexedPropertyPath Surnames = new UnindexedPropertyPath("persona:Surnames");
        public static readonly UnindexedPropertyPath Generations = new UnindexedPropertyPath("persona:Generations");
        public static readonly UnindexedPropertyPath Nicknames = new UnindexedPropertyPath("persona:Nicknames");
        public static readonly UnindexedPropertyPath Initials = new UnindexedPropertyPath("persona:Initials");
        public static readonly UnindexedPropertyPath YomiCompanyNames = new UnindexedPropertyPath("persona:YomiCompanyNames");
        public static readonly UnindexedPropertyPath YomiFirstNames = new UnindexedPropertyPath("persona:YomiFirstNames");
        public static readonly UnindexedPropertyPath YomiLastNames = new UnindexedPropertyPath("persona:YomiLastNames");
        /// <summary>
        /// Numbered names such as BusinessPhoneNumbers2, or Emails1 to Emails3, are separate path
        /// strings; the digit is part of the name passed in, not an index into a shared property.
        /// </summary>
        public static readonly UnindexedPropertyPath BusinessPhoneNumbers = new UnindexedPropertyPath("persona:BusinessPhoneNumbers");
        public static readonly UnindexedPropertyPath BusinessPhoneNumbers2 = new UnindexedPropertyPath("persona:BusinessPhoneNumbers2");
        public static readonly UnindexedPropertyPath HomePhones = new UnindexedPropertyPath("persona:HomePhones");
        public static readonly UnindexedPropertyPath HomePhones2 = new UnindexedPropertyPath("persona:HomePhones2");
        public static readonly UnindexedPropertyPath MobilePhones = new UnindexedPropertyPath("persona:MobilePhones");
        public static readonly UnindexedPropertyPath MobilePhones2 = new UnindexedPropertyPath("persona:MobilePhones2");
        public static readonly UnindexedPropertyPath AssistantPhoneNumbers = new UnindexedPropertyPath("persona:AssistantPhoneNumbers");
        public static readonly UnindexedPropertyPath CallbackPhones = new UnindexedPropertyPath("persona:CallbackPhones");
        public static readonly UnindexedPropertyPath CarPhones = new UnindexedPropertyPath("persona:CarPhones");
        public static readonly UnindexedPropertyPath HomeFaxes = new UnindexedPropertyPath("persona:HomeFaxes");
        public static readonly UnindexedPropertyPath OrganizationMainPhones = new UnindexedPropertyPath("persona:OrganizationMainPhones");
        public static readonly UnindexedPropertyPath OtherFaxes = new UnindexedPropertyPath("persona:OtherFaxes");
        public static readonly UnindexedPropertyPath OtherTelephones = new UnindexedPropertyPath("persona:OtherTelephones");
        public static readonly UnindexedPropertyPath OtherPhones2 = new UnindexedPropertyPath("persona:OtherPhones2");
        public static readonly UnindexedPropertyPath Pagers = new UnindexedPropertyPath("persona:Pagers");
        public static readonly UnindexedPropertyPath RadioPhones = new UnindexedPropertyPath("persona:RadioPhones");
        public static readonly UnindexedPropertyPath TelexNumbers = new UnindexedPropertyPath("persona:TelexNumbers");
        public static readonly UnindexedPropertyPath WorkFaxes = new UnindexedPropertyPath("persona:WorkFaxes");
        public static readonly UnindexedPropertyPath Emails1 = new UnindexedPropertyPath("persona:Emails1");
        public static readonly UnindexedPropertyPath Emails2 = new UnindexedPropertyPath("persona:Emails2");
        public static readonly UnindexedPropertyPath Emails3 = new UnindexedPropertyPath("persona:Emails3");
        public static readonly UnindexedPropertyPath BusinessHomePages = new UnindexedPropertyPath("persona:BusinessHomePages");
        public static readonly UnindexedPropertyPath PersonalHomePages = new UnindexedPropertyPath("persona:PersonalHomePages");
        public static readonly UnindexedPropertyPath OfficeLocations = new UnindexedPropertyPath("persona:OfficeLocations");
        public static readonly UnindexedPropertyPath ImAddresses = new UnindexedPropertyPath("persona:ImAddresses");
        public static readonly UnindexedPropertyPath ImAddresses2 = new UnindexedPropertyPath("persona:ImAddresses2");
        public static readonly UnindexedPropertyPath ImAddresses3 = new UnindexedPropertyPath("persona:ImAddresses3");
        public static readonly UnindexedPropertyPath BusinessAddresses = new UnindexedPropertyPath("persona:BusinessAddresses");
        public static readonly UnindexedPropertyPath HomeAddresses = new UnindexedPropertyPath("persona:HomeAddresses");
        public static readonly UnindexedPropertyPath OtherAddresses = new UnindexedPropertyPath("persona:OtherAddresses");
        public static readonly UnindexedPropertyPath Titles = new UnindexedPropertyPath("persona:Titles");
        public static readonly UnindexedPropertyPath Departments = new UnindexedPropertyPath("persona:Departments");
        public static readonly UnindexedPropertyPath CompanyNames = new UnindexedPropertyPath("persona:CompanyNames");
        public static readonly UnindexedPropertyPath Managers = new UnindexedPropertyPath("persona:Managers");
        public static readonly UnindexedPropertyPath AssistantNames = new UnindexedPropertyPath("persona:AssistantNames");
        public static readonly UnindexedPropertyPath Professions = new UnindexedPropertyPath("persona:Professions");
        public static readonly UnindexedPropertyPath SpouseNames = new UnindexedPropertyPath("persona:SpouseNames");
        public static readonly UnindexedPropertyPath Children = new UnindexedPropertyPath("persona:Children");
        /// <summary>
        /// The field is named Schools, but the string passed is persona:School, in the singular.
        /// </summary>
        public static readonly UnindexedPropertyPath Schools = new UnindexedPropertyPath("persona:School");
        public static readonly UnindexedPropertyPath Hobbies = new UnindexedPropertyPath("persona:Hobbies");
        public static readonly UnindexedPropertyPath WeddingAnniversaries = new UnindexedPropertyPath("persona:WeddingAnniversaries");
        public static readonly UnindexedPropertyPath Birthdays = new UnindexedPropertyPath("persona:Birthdays");
        public static readonly UnindexedPropertyPath Locations = new UnindexedPropertyPath("persona:Locations");
        /// <summary>
        /// ExtendedProperties is only another unindexed path string here; nothing in this class
        /// ties specific extended property definitions to it.
        /// </summary>
        public static readonly UnindexedPropertyPath ExtendedProperties = new UnindexedPropertyPath("persona:ExtendedProperties");

        /// <summary>
        /// Backing list for AllPropertyPaths, never exposed directly. C# runs static field
        /// initializers in textual order before the static constructor body, so this list and the
        /// path fields declared above it already exist when the constructor adds to it.
        /// </summary>
        private static System.Collections.Generic.IList<PropertyPath> propertyPathsList = new System.Collections.Generic.List<PropertyPath>();

        /// <summary>
        /// Runs once, before the class is first used. It adds only PersonaId and PersonaType, so
        /// the list has exactly two entries in that order; a path meant to come back from
        /// AllPropertyPaths must be added here as well as declared above.
        /// </summary>
        static PersonaPropertyPath()
        {
            propertyPathsList.Add(PersonaId);
            propertyPathsList.Add(PersonaType);
        }

        /// <summary>
        /// Internal, so only code in this assembly can create an instance, and such an instance
        /// holds nothing because every member is static.
        /// </summary>
        internal PersonaPropertyPath()
        {

        }

        /// <summary>
        /// Builds a new list on every read by copying the shared list entry by entry, so a caller
        /// can add or remove items without changing what later callers get. The path objects
        /// themselves are the same shared instances. With the current static constructor the result
        /// holds two items: PersonaId, then PersonaType.
        /// </summary>
        public static System.Collections.Generic.IList<PropertyPath> AllPropertyPaths
        {
            get
            {
                System.Collections.Generic.IList<PropertyPath> list = new System.Collections.Generic.List<PropertyPath>();

                for (int i = 0; i < propertyPathsList.Count; i++)
                {
                    list.Add(propertyPathsList[i]);
                }

                return list;
            }
        }
    }
}
