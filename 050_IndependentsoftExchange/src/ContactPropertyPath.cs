/*
 * Builds a fixed catalog of contact property identifiers and a combined list of every property
 * path a contact can use. The static constructor first assigns each public static field: named
 * field URIs, indexed paths made of a URI plus a key, numeric property ids in the Address property
 * set, and two MAPI tags. It then builds the private list by copying the inherited item paths and
 * appending the 90 contact entries. AllPropertyPaths gives callers a fresh copy of that list, so
 * the shared list can't be changed from outside. The fields are assigned before the list is built
 * because the list reads them.
 */
using System;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{	
	/// <summary>
	/// Serves only as a holder for static members, since the sole constructor is internal and has
	/// an empty body. Its catalog extends the one that ItemPropertyPath.AllPropertyPaths exposes.
	/// </summary>
	public class ContactPropertyPath : ItemPropertyPath
	{
	    /// <summary>
	    /// Each UnindexedPropertyPath here is built from a single field URI string with the
	    /// contacts: prefix, so one field names exactly one contact value.
	    /// </summary>
	    public static readonly UnindexedPropertyPath FileAs;                            
	    public static readonly UnindexedPropertyPath FileAsMapping;                     
	    public static readonly UnindexedPropertyPath GivenName;                        
	    public static readonly UnindexedPropertyPath Initials;                          
	    public static readonly UnindexedPropertyPath MiddleName;                        
	    public static readonly UnindexedPropertyPath Nickname;                          
	    public static readonly UnindexedPropertyPath CompleteName;                      
	    public static readonly UnindexedPropertyPath CompanyName;                       

	    /// <summary>
	    /// These three are whole-address properties given as numeric ids with a string type. The
	    /// street, city, state, country and postal code parts below are separate indexed paths.
	    /// </summary>
	    public static readonly PropertyId HomeAddress;                                  
	    public static readonly PropertyId BusinessAddress;                              
	    public static readonly PropertyId OtherAddress;                                 
	    /// <summary>
	    /// Each address part pairs one shared IndexedPropertyPathUri value with a key of "Home",
	    /// "Business" or "Other". The key alone tells, for example, HomeAddressCity apart from
	    /// BusinessAddressCity.
	    /// </summary>
	    public static readonly IndexedPropertyPath HomeAddressStreet;                   
	    public static readonly IndexedPropertyPath HomeAddressCity;                     
	    public static readonly IndexedPropertyPath HomeAddressState;                    
	    public static readonly IndexedPropertyPath HomeAddressCountry;                  
	    public static readonly IndexedPropertyPath HomeAddressPostalCode;               
	    public static readonly IndexedPropertyPath BusinessAddressStreet;               
	    public static readonly IndexedPropertyPath BusinessAddressCity;                 
	    public static readonly IndexedPropertyPath BusinessAddressState;                
	    public static readonly IndexedPropertyPath BusinessAddressCountry;              
	    public static readonly IndexedPropertyPath BusinessAddressPostalCode;           
	    public static readonly IndexedPropertyPath OtherAddressStreet;                  
	    public static readonly IndexedPropertyPath OtherAddressCity;                    
	    public static readonly IndexedPropertyPath OtherAddressState;                   
	    public static readonly IndexedPropertyPath OtherAddressCountry;                 
	    public static readonly IndexedPropertyPath OtherAddressPostalCode;              

	    /// <summary>
	    /// Every phone and fax field uses IndexedPropertyPathUri.PhoneNumber, and only the key
	    /// string differs. Some keys are not the field name; see the constructor.
	    /// </summary>
	    public static readonly IndexedPropertyPath AssistantPhone;                    
	    public static readonly IndexedPropertyPath BusinessFax;                       
	    public static readonly IndexedPropertyPath BusinessPhone;                     
	    public static readonly IndexedPropertyPath BusinessPhone2;                    
	    public static readonly IndexedPropertyPath CallbackPhone;                    
	    public static readonly IndexedPropertyPath CarPhone;                         
	    public static readonly IndexedPropertyPath CompanyPhone;                     
	    public static readonly IndexedPropertyPath HomeFax;                           
	    public static readonly IndexedPropertyPath HomePhone;                        
	    public static readonly IndexedPropertyPath HomePhone2;                         
	    public static readonly IndexedPropertyPath Isdn;                              
	    public static readonly IndexedPropertyPath MobilePhone;                         
	    public static readonly IndexedPropertyPath OtherFax;                          
	    public static readonly IndexedPropertyPath OtherPhone;                        
	    public static readonly IndexedPropertyPath Pager;                             
	    public static readonly IndexedPropertyPath PrimaryPhone;                      
	    public static readonly IndexedPropertyPath RadioPhone;                        
	    public static readonly IndexedPropertyPath Telex;                            
	    public static readonly IndexedPropertyPath TtyTddPhone;                     

	    /// <summary>
	    /// Further single-valued contact fields, each built from one contacts: URI in the static
	    /// constructor.
	    /// </summary>
	    public static readonly UnindexedPropertyPath AssistantName;                     
	    public static readonly UnindexedPropertyPath Birthday;                          
	    public static readonly UnindexedPropertyPath BusinessHomePage;                 
	    public static readonly UnindexedPropertyPath Children;                         
	    public static readonly UnindexedPropertyPath Companies;                         
	    public static readonly UnindexedPropertyPath Department;                       
	    public static readonly UnindexedPropertyPath Generation;                        

	    /// <summary>
	    /// The three messenger addresses share one URI and are told apart by the keys "ImAddress1"
	    /// to "ImAddress3".
	    /// </summary>
	    public static readonly IndexedPropertyPath InstantMessengerAddress1;          
	    public static readonly IndexedPropertyPath InstantMessengerAddress2;          
	    public static readonly IndexedPropertyPath InstantMessengerAddress3;         
	    public static readonly UnindexedPropertyPath JobTitle;                         
	    public static readonly UnindexedPropertyPath Manager;                          
	    public static readonly UnindexedPropertyPath Mileage;                         
	    public static readonly UnindexedPropertyPath OfficeLocation;                   
	    public static readonly UnindexedPropertyPath SelectedMailingAddress;            
	    public static readonly UnindexedPropertyPath Profession;                        
	    public static readonly UnindexedPropertyPath SpouseName;                      
	    public static readonly UnindexedPropertyPath Surname;                          
	    public static readonly UnindexedPropertyPath WeddingAnniversary;              

	    /// <summary>
	    /// More single-valued contact fields, again each built from one contacts: URI.
	    /// </summary>
	    public static readonly UnindexedPropertyPath Alias;                           
	    public static readonly UnindexedPropertyPath DirectoryId;                    
	    public static readonly UnindexedPropertyPath DirectReports;                 
	    public static readonly UnindexedPropertyPath ManagerMailbox;                 
	    public static readonly UnindexedPropertyPath MSExchangeCertificate;        
	    public static readonly UnindexedPropertyPath Notes;                          
	    public static readonly UnindexedPropertyPath PhoneticFullName;              
	    public static readonly UnindexedPropertyPath PhoneticFirstName;             
	    public static readonly UnindexedPropertyPath PhoneticLastName;               
	    public static readonly UnindexedPropertyPath Photo;                       
	    public static readonly UnindexedPropertyPath UserSMIMECertificate;        
	    
	    /// <summary>
	    /// All twelve email properties are numeric ids in the Address property set with a string
	    /// type. Each of the three email slots is 0x10 above the previous one (0x8083, 0x8093,
	    /// 0x80A3 for the addresses), and within a slot the Address, DisplayName, DisplayAs and
	    /// Type ids differ only in the lowest hex digit.
	    /// </summary>
	    public static readonly PropertyId Email1Address;                              
	    public static readonly PropertyId Email2Address;                               
	    public static readonly PropertyId Email3Address;                             
	    public static readonly PropertyId Email1DisplayName;                            
	    public static readonly PropertyId Email2DisplayName;                           
	    public static readonly PropertyId Email3DisplayName;                             
	    public static readonly PropertyId Email1DisplayAs;                             
	    public static readonly PropertyId Email2DisplayAs;                             
	    public static readonly PropertyId Email3DisplayAs;                             
	    public static readonly PropertyId Email1Type;                                   
	    public static readonly PropertyId Email2Type;                                   
	    public static readonly PropertyId Email3Type;                                   
	    /// <summary>
	    /// HasPicture is the one PropertyId in this class typed Boolean rather than String.
	    /// </summary>
	    public static readonly PropertyId HasPicture;                                  
	    /// <summary>
	    /// Gender and Title are PropertyTag values taken from MapiPropertyTag, not built here. Like
	    /// every other field, they can still be stored in the PropertyPath list.
	    /// </summary>
	    public static readonly PropertyTag Gender;                                     
	    public static readonly PropertyTag Title;                                     

	    /// <summary>
	    /// Holds the inherited item paths followed by the 90 contact paths. It is filled once by
	    /// the static constructor and is only read afterwards; the AllPropertyPaths getter copies
	    /// it rather than handing it out.
	    /// </summary>
	    private static IList<PropertyPath> propertyPathsList;
	       
        /// <summary>
        /// Runs once, before the first use of any static member of this class. Every field is
        /// assigned before any Add call, because adding a field that was still unassigned would put
        /// a null entry into the list.
        /// </summary>
        static ContactPropertyPath()
        {   
			// Each unindexed path is keyed by its contacts: URI string. Changing a string changes
			// which field the path names, even though the C# field name stays the same.
			FileAs = new UnindexedPropertyPath("contacts:FileAs"); 
			FileAsMapping = new UnindexedPropertyPath("contacts:FileAsMapping");
			GivenName = new UnindexedPropertyPath("contacts:GivenName");
			Initials = new UnindexedPropertyPath("contacts:Initials");
			MiddleName = new UnindexedPropertyPath("contacts:MiddleName");
			Nickname = new UnindexedPropertyPath("contacts:Nickname");
			CompleteName = new UnindexedPropertyPath("contacts:CompleteName");
			CompanyName = new UnindexedPropertyPath("contacts:CompanyName");
			// Hex ids for the three whole-address properties: Home is 0x801a, Business is 0x801b
			// and Other is 0x801c. All three are in StandardPropertySet.Address and typed String.
			HomeAddress = new PropertyId(0x801a, StandardPropertySet.Address, MapiPropertyType.String);
			BusinessAddress = new PropertyId(0x801b, StandardPropertySet.Address, MapiPropertyType.String);
			OtherAddress = new PropertyId(0x801c, StandardPropertySet.Address, MapiPropertyType.String);
			// The first argument picks the address part and the second picks which address. All
			// fifteen address parts are made from five URI values crossed with three keys.
			HomeAddressStreet = new IndexedPropertyPath(IndexedPropertyPathUri.Street, "Home");
            HomeAddressCity = new IndexedPropertyPath(IndexedPropertyPathUri.City, "Home");
            HomeAddressState = new IndexedPropertyPath(IndexedPropertyPathUri.State, "Home");
            HomeAddressCountry = new IndexedPropertyPath(IndexedPropertyPathUri.Country, "Home");
            HomeAddressPostalCode = new IndexedPropertyPath(IndexedPropertyPathUri.PostalCode, "Home");
            BusinessAddressStreet = new IndexedPropertyPath(IndexedPropertyPathUri.Street, "Business");
            BusinessAddressCity = new IndexedPropertyPath(IndexedPropertyPathUri.City, "Business");
            BusinessAddressState = new IndexedPropertyPath(IndexedPropertyPathUri.State, "Business");
            BusinessAddressCountry = new IndexedPropertyPath(IndexedPropertyPathUri.Country, "Business");
            BusinessAddressPostalCode = new IndexedPropertyPath(IndexedPropertyPathUri.PostalCode, "Business");
            OtherAddressStreet = new IndexedPropertyPath(IndexedPropertyPathUri.Street, "Other");
            OtherAddressCity = new IndexedPropertyPath(IndexedPropertyPathUri.City, "Other");
            OtherAddressState = new IndexedPropertyPath(IndexedPropertyPathUri.State, "Other");
            OtherAddressCountry = new IndexedPropertyPath(IndexedPropertyPathUri.Country, "Other");
            OtherAddressPostalCode = new IndexedPropertyPath(IndexedPropertyPathUri.PostalCode, "Other");
            
			// Phone keys are passed as plain strings with no check here. A key that doesn't match
			// an expected name still builds a path without error.
			AssistantPhone = new IndexedPropertyPath(IndexedPropertyPathUri.PhoneNumber, "AssistantPhone");
            BusinessFax = new IndexedPropertyPath(IndexedPropertyPathUri.PhoneNumber, "BusinessFax");
            BusinessPhone = new IndexedPropertyPath(IndexedPropertyPathUri.PhoneNumber, "BusinessPhone");
            BusinessPhone2 = new IndexedPropertyPath(IndexedPropertyPathUri.PhoneNumber, "BusinessPhone2");            
            // The key for CallbackPhone is "Callback", not the field name.
            CallbackPhone = new IndexedPropertyPath(IndexedPropertyPathUri.PhoneNumber, "Callback");
            CarPhone = new IndexedPropertyPath(IndexedPropertyPathUri.PhoneNumber, "CarPhone");
            // CompanyPhone uses the key "CompanyMainPhone".
            CompanyPhone = new IndexedPropertyPath(IndexedPropertyPathUri.PhoneNumber, "CompanyMainPhone");            
            HomeFax = new IndexedPropertyPath(IndexedPropertyPathUri.PhoneNumber, "HomeFax");
            HomePhone = new IndexedPropertyPath(IndexedPropertyPathUri.PhoneNumber, "HomePhone");
            HomePhone2 = new IndexedPropertyPath(IndexedPropertyPathUri.PhoneNumber, "HomePhone2");            
            Isdn = new IndexedPropertyPath(IndexedPropertyPathUri.PhoneNumber, "Isdn");
            MobilePhone = new IndexedPropertyPath(IndexedPropertyPathUri.PhoneNumber, "MobilePhone");
            OtherFax = new IndexedPropertyPath(IndexedPropertyPathUri.PhoneNumber, "OtherFax");
            // OtherPhone uses the key "OtherTelephone".
            OtherPhone = new IndexedPropertyPath(IndexedPropertyPathUri.PhoneNumber, "OtherTelephone");
            Pager = new IndexedPropertyPath(IndexedPropertyPathUri.PhoneNumber, "Pager");
            PrimaryPhone = new IndexedPropertyPath(IndexedPropertyPathUri.PhoneNumber, "PrimaryPhone");
            RadioPhone = new IndexedPropertyPath(IndexedPropertyPathUri.PhoneNumber, "RadioPhone");
            Telex = new IndexedPropertyPath(IndexedPropertyPathUri.PhoneNumber, "Telex");
            TtyTddPhone = new IndexedPropertyPath(IndexedPropertyPathUri.PhoneNumber, "TtyTddPhone");
			AssistantName = new UnindexedPropertyPath("contacts:AssistantName");
			Birthday = new UnindexedPropertyPath("contacts:Birthday");
			BusinessHomePage = new UnindexedPropertyPath("contacts:BusinessHomePage");
			Children = new UnindexedPropertyPath("contacts:Children");
			Companies = new UnindexedPropertyPath("contacts:Companies");
			Department = new UnindexedPropertyPath("contacts:Department");
			Generation = new UnindexedPropertyPath("contacts:Generation");
			// The messenger keys are numbered 1 to 3 to match the field names.
			InstantMessengerAddress1 = new IndexedPropertyPath(IndexedPropertyPathUri.InstantMessengerAddress, "ImAddress1");
			InstantMessengerAddress2 = new IndexedPropertyPath(IndexedPropertyPathUri.InstantMessengerAddress, "ImAddress2");
			InstantMessengerAddress3 = new IndexedPropertyPath(IndexedPropertyPathUri.InstantMessengerAddress, "ImAddress3");
			JobTitle = new UnindexedPropertyPath("contacts:JobTitle");
			Manager = new UnindexedPropertyPath("contacts:Manager");
			Mileage = new UnindexedPropertyPath("contacts:Mileage");
			OfficeLocation = new UnindexedPropertyPath("contacts:OfficeLocation");
			// SelectedMailingAddress is built from the URI "contacts:PostalAddressIndex", so a
			// search for the field's own name will not find this string.
			SelectedMailingAddress = new UnindexedPropertyPath("contacts:PostalAddressIndex");
			Profession = new UnindexedPropertyPath("contacts:Profession");
			SpouseName = new UnindexedPropertyPath("contacts:SpouseName");
			Surname = new UnindexedPropertyPath("contacts:Surname");
			WeddingAnniversary = new UnindexedPropertyPath("contacts:WeddingAnniversary");
			Alias = new UnindexedPropertyPath("contacts:Alias");
			DirectoryId = new UnindexedPropertyPath("contacts:DirectoryId");
			DirectReports = new UnindexedPropertyPath("contacts:DirectReports");
			ManagerMailbox = new UnindexedPropertyPath("contacts:ManagerMailbox");
			MSExchangeCertificate = new UnindexedPropertyPath("contacts:MSExchangeCertificate");
			Notes = new UnindexedPropertyPath("contacts:Notes");
			PhoneticFullName = new UnindexedPropertyPath("contacts:PhoneticFullName");
			PhoneticFirstName = new UnindexedPropertyPath("contacts:PhoneticFirstName");
			PhoneticLastName = new UnindexedPropertyPath("contacts:PhoneticLastName");
			Photo = new UnindexedPropertyPath("contacts:Photo");
			UserSMIMECertificate = new UnindexedPropertyPath("contacts:UserSMIMECertificate");
			// Worked pattern for slot 1: Address is 0x8083, DisplayName is 0x8084, DisplayAs is
			// 0x8080 and Type is 0x8082. Adding 0x10 gives the matching slot 2 id, and adding 0x20
			// gives slot 3.
			Email1Address = new PropertyId(0x8083, StandardPropertySet.Address, MapiPropertyType.String);    
            Email2Address = new PropertyId(0x8093, StandardPropertySet.Address, MapiPropertyType.String);     
            Email3Address = new PropertyId(0x80A3, StandardPropertySet.Address, MapiPropertyType.String);    
            Email1DisplayName = new PropertyId(0x8084, StandardPropertySet.Address, MapiPropertyType.String);   
            Email2DisplayName = new PropertyId(0x8094, StandardPropertySet.Address, MapiPropertyType.String);  
            Email3DisplayName = new PropertyId(0x80A4, StandardPropertySet.Address, MapiPropertyType.String);    
            Email1DisplayAs = new PropertyId(0x8080, StandardPropertySet.Address, MapiPropertyType.String);     
            Email2DisplayAs = new PropertyId(0x8090, StandardPropertySet.Address, MapiPropertyType.String);     
            Email3DisplayAs = new PropertyId(0x80A0, StandardPropertySet.Address, MapiPropertyType.String);    
            Email1Type = new PropertyId(0x8082, StandardPropertySet.Address, MapiPropertyType.String);     
            Email2Type = new PropertyId(0x8092, StandardPropertySet.Address, MapiPropertyType.String);     
            Email3Type = new PropertyId(0x80A2, StandardPropertySet.Address, MapiPropertyType.String);         
            // HasPicture uses the same Address property set as the email and address ids, but its
            // value type is Boolean.
            HasPicture = new PropertyId(0x8015, StandardPropertySet.Address, MapiPropertyType.Boolean);
            // Gender is assigned the existing MapiPropertyTag.PR_GENDER object instead of a new
            // instance, so both names refer to the same tag.
            Gender = MapiPropertyTag.PR_GENDER;       
            // Title is assigned MapiPropertyTag.PR_DISPLAY_NAME_PREFIX, so it names that tag and
            // not a tag called Title.
            Title = MapiPropertyTag.PR_DISPLAY_NAME_PREFIX;       
            
            // The list is created only after every field above is assigned, so every Add below
            // receives a field that already has its value.
            propertyPathsList = new List<PropertyPath>();
            
            // Reading ItemPropertyPath.AllPropertyPaths here makes sure the base catalog is
            // available before it is copied. Its entries go first, so contact entries begin at the
            // index equal to the base count. For example, with a base count of N, FileAs lands at
            // index N and Title at index N+89.
            for (int i = 0; i < ItemPropertyPath.AllPropertyPaths.Count; i++)
            {
            	propertyPathsList.Add(ItemPropertyPath.AllPropertyPaths[i]);
            }
            
            // The contact entries are appended in the same order as the field declarations, one
            // Add per field, 90 in all. Nothing removes duplicates, so a path already in the base
            // list would appear twice.
            propertyPathsList.Add(FileAs); 
            propertyPathsList.Add(FileAsMapping);
            propertyPathsList.Add(GivenName);
            propertyPathsList.Add(Initials);
            propertyPathsList.Add(MiddleName);
            propertyPathsList.Add(Nickname);
            propertyPathsList.Add(CompleteName);
            propertyPathsList.Add(CompanyName);
            // The three whole-address PropertyId values go in before their indexed parts,
            // following the declaration order.
            propertyPathsList.Add(HomeAddress);
            propertyPathsList.Add(BusinessAddress);
            propertyPathsList.Add(OtherAddress);
            propertyPathsList.Add(HomeAddressStreet);
            propertyPathsList.Add(HomeAddressCity); 
            propertyPathsList.Add(HomeAddressState); 
            propertyPathsList.Add(HomeAddressCountry); 
            propertyPathsList.Add(HomeAddressPostalCode); 
            propertyPathsList.Add(BusinessAddressStreet);
            propertyPathsList.Add(BusinessAddressCity); 
            propertyPathsList.Add(BusinessAddressState); 
            propertyPathsList.Add(BusinessAddressCountry); 
            propertyPathsList.Add(BusinessAddressPostalCode); 
            propertyPathsList.Add(OtherAddressStreet); 
            propertyPathsList.Add(OtherAddressCity); 
            propertyPathsList.Add(OtherAddressState); 
            propertyPathsList.Add(OtherAddressCountry); 
            propertyPathsList.Add(OtherAddressPostalCode); 
            propertyPathsList.Add(AssistantPhone);                 
            propertyPathsList.Add(BusinessFax);                    
            propertyPathsList.Add(BusinessPhone);                     
            propertyPathsList.Add(BusinessPhone2);                    
            propertyPathsList.Add(CallbackPhone);                    
            propertyPathsList.Add(CarPhone);                         
            propertyPathsList.Add(CompanyPhone);                     
            propertyPathsList.Add(HomeFax);                           
            propertyPathsList.Add(HomePhone);                        
            propertyPathsList.Add(HomePhone2);                         
            propertyPathsList.Add(Isdn);                              
            propertyPathsList.Add(MobilePhone);                         
            propertyPathsList.Add(OtherFax);                        
            propertyPathsList.Add(OtherPhone);                       
            propertyPathsList.Add(Pager);                            
            propertyPathsList.Add(PrimaryPhone);                  
            propertyPathsList.Add(RadioPhone);                      
            propertyPathsList.Add(Telex);                             
            propertyPathsList.Add(TtyTddPhone);                    
            propertyPathsList.Add(AssistantName);                
            propertyPathsList.Add(Birthday);                        
            propertyPathsList.Add(BusinessHomePage);               
            propertyPathsList.Add(Children);                      
            propertyPathsList.Add(Companies);                    
            propertyPathsList.Add(Department);                    
            propertyPathsList.Add(Generation); 
            propertyPathsList.Add(InstantMessengerAddress1);  
            propertyPathsList.Add(InstantMessengerAddress2);
            propertyPathsList.Add(InstantMessengerAddress3); 
            propertyPathsList.Add(JobTitle); 
            propertyPathsList.Add(Manager); 
            propertyPathsList.Add(Mileage); 
            propertyPathsList.Add(OfficeLocation); 
            propertyPathsList.Add(SelectedMailingAddress); 
            propertyPathsList.Add(Profession); 
            propertyPathsList.Add(SpouseName); 
            propertyPathsList.Add(Surname); 
            propertyPathsList.Add(WeddingAnniversary); 
            propertyPathsList.Add(Alias); 
            propertyPathsList.Add(DirectoryId); 
            propertyPathsList.Add(DirectReports);
            propertyPathsList.Add(ManagerMailbox);
            propertyPathsList.Add(MSExchangeCertificate);
            propertyPathsList.Add(Notes);
            propertyPathsList.Add(PhoneticFullName);
            propertyPathsList.Add(PhoneticFirstName);
            propertyPathsList.Add(PhoneticLastName);
            propertyPathsList.Add(Photo);
            propertyPathsList.Add(UserSMIMECertificate);
            // The email ids are added slot by slot within each kind: all three Address ids, then
            // all three DisplayName ids, and so on. This is not the numeric order of the ids.
            propertyPathsList.Add(Email1Address);               
            propertyPathsList.Add(Email2Address);              
            propertyPathsList.Add(Email3Address);            
            propertyPathsList.Add(Email1DisplayName);         
            propertyPathsList.Add(Email2DisplayName);        
            propertyPathsList.Add(Email3DisplayName);          
            propertyPathsList.Add(Email1DisplayAs);            
            propertyPathsList.Add(Email2DisplayAs);            
            propertyPathsList.Add(Email3DisplayAs);            
            propertyPathsList.Add(Email1Type);                   
            propertyPathsList.Add(Email2Type);                   
            propertyPathsList.Add(Email3Type);                    
            propertyPathsList.Add(HasPicture);                 
            // The two MAPI tags are added last, so Title is always the final entry of the list.
            propertyPathsList.Add(Gender);                 
            propertyPathsList.Add(Title); 
		}
		
		/// <summary>
		/// Internal and empty, so only code in this assembly can make an instance. Everything in
		/// the class is static and needs no instance.
		/// </summary>
		internal ContactPropertyPath()
		{
		}
		
		/// <summary>
		/// Hides nothing at run time: callers asking ContactPropertyPath get the combined list,
		/// while ItemPropertyPath.AllPropertyPaths still gives only the base entries.
		/// </summary>
		public static IList<PropertyPath> AllPropertyPaths
		{
			get
			{
				// A new list is built on every get, so adding to or removing from the result never
				// changes propertyPathsList or what later callers receive.
				IList<PropertyPath> propertyPaths = new List<PropertyPath>();
				
				// The copy is shallow. The list object is new, but each entry is the same
				// PropertyPath instance held by the static fields.
				for (int i = 0; i < propertyPathsList.Count; i++)
				{
					propertyPaths.Add(propertyPathsList[i]);
				}
				
				// The result has the base item count plus 90 entries, in the same order as the
				// stored list.
				return propertyPaths;
			}
		}
	}
}
