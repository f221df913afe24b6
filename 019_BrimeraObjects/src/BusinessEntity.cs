using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// An establishment (business entity): its names and legal ids (AltId1 to AltId3: SIRET, VAT
    /// number, NAF code...), as the configuration object carries it.
    /// </summary>
    [DataContract]
    public class BusinessEntity : BaseObject
    {
        [DataMember] public DateTime xModifiedDate { get; set; }
        [DataMember] public Guid BusinessEntityId { get; set; }
        [DataMember] public string Code { get; set; }
        [DataMember] public string BrimeraCode { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public string NameAlias1 { get; set; }
        [DataMember] public string DisplayName { get; set; }
        [DataMember] public string AltId1 { get; set; }
        [DataMember] public string AltId2 { get; set; }
        [DataMember] public string AltId3 { get; set; }
        [DataMember] public string AdditionalInfo { get; set; }
        /// <summary>ISO code of the currency the establishment sells in.</summary>
        [DataMember] public string CurrencyCode { get; set; }
        [DataMember] public string Phone { get; set; }
        /// <summary>The printed header of the establishment, carried with it.</summary>
        [DataMember] public BusinessEntityHeader BusinessEntityHeader { get; set; }
    }

    /// <summary>
    /// What receipts and reports print at the top for an establishment: names, ids and address.
    /// </summary>
    [DataContract]
    public class BusinessEntityHeader : BaseObject
    {
        [DataMember] public DateTime xModifiedDate { get; set; }
        [DataMember] public Guid BusinessEntityId { get; set; }
        [DataMember] public string Code { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public string NameAlias1 { get; set; }
        [DataMember] public string AltId1 { get; set; }
        [DataMember] public string AltId2 { get; set; }
        [DataMember] public string AltId3 { get; set; }
        [DataMember] public string AddressLine1 { get; set; }
        [DataMember] public string AddressLine2 { get; set; }
        [DataMember] public string PostalCode { get; set; }
        [DataMember] public string City { get; set; }
        [DataMember] public string Country { get; set; }
    }

    [DataContract]
    public class Address : BaseObject
    {
        [DataMember] public DateTime xModifiedDate { get; set; }
        [DataMember] public Guid AddressId { get; set; }
        [DataMember] public string AddressLine1 { get; set; }
        [DataMember] public string AddressLine2 { get; set; }
        [DataMember] public string AdditionalInfo { get; set; }
        [DataMember] public string PostalCode { get; set; }
        [DataMember] public string City { get; set; }
        [DataMember] public string Country { get; set; }
    }

    /// <summary>Contact details of a customer.</summary>
    [DataContract]
    public class Person : BaseObject
    {
        [DataMember] public DateTime xModifiedDate { get; set; }
        [DataMember] public Guid PersonId { get; set; }
        [DataMember] public string FirstName { get; set; }
        [DataMember] public string LastName { get; set; }
        [DataMember] public string Email1 { get; set; }
        [DataMember] public string Phone { get; set; }
        [DataMember] public string Mobile { get; set; }
    }

    /// <summary>Link of an address to a person, by address type (like CompanyAddress).</summary>
    [DataContract]
    public class PersonAddress : BaseObject
    {
        [DataMember] public DateTime xModifiedDate { get; set; }
        [DataMember] public Guid PersonId { get; set; }
        [DataMember] public Guid AddressId { get; set; }
        [DataMember] public string AddressTypeId { get; set; }
    }

    /// <summary>Link of an address to a business entity, by address type (like CompanyAddress).</summary>
    [DataContract]
    public class BusinessEntityAddress : BaseObject
    {
        [DataMember] public DateTime xModifiedDate { get; set; }
        [DataMember] public Guid BusinessEntityId { get; set; }
        [DataMember] public Guid AddressId { get; set; }
        [DataMember] public string AddressTypeId { get; set; }
    }
}
