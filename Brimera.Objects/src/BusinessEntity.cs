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
        [DataMember] public string NameAlias2 { get; set; }
        /// <summary>Legal form, RCS, trades register and share capital.</summary>
        [DataMember] public string Extra1 { get; set; }
        [DataMember] public string Extra2 { get; set; }
        [DataMember] public string Extra3 { get; set; }
        [DataMember] public string Extra4 { get; set; }
        [DataMember] public string Mobile { get; set; }
        [DataMember] public string Fax1 { get; set; }
        [DataMember] public string Fax2 { get; set; }
        [DataMember] public string Email1 { get; set; }
        [DataMember] public string Email2 { get; set; }
        [DataMember] public string WebSite1 { get; set; }
        [DataMember] public string WebSite2 { get; set; }
        /// <summary>The reference establishment of a group.</summary>
        [DataMember] public bool IsRefBusinessEntity { get; set; }
        /// <summary>Tax regime, a plain int on the wire (as FiscalConfigurationState.TaxRegime).</summary>
        [DataMember] public int TaxRegime { get; set; }
        /// <summary>The establishment's profile, as /BusinessEntity/BusinessEntityProfil gives it.</summary>
        [DataMember] public string BusinessEntityProfil { get; set; }
        /// <summary>A shop (no kitchen) or an invoicing-only establishment.</summary>
        public bool IsBoutiqueProfil => string.Equals(BusinessEntityProfil, "BOUTIQUE", StringComparison.OrdinalIgnoreCase);
        public bool IsFacturationProfil => string.Equals(BusinessEntityProfil, "FACTURATION", StringComparison.OrdinalIgnoreCase);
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
        [DataMember] public string NameAlias2 { get; set; }
        [DataMember] public string Extra1 { get; set; }
        [DataMember] public string Extra2 { get; set; }
        [DataMember] public string Extra3 { get; set; }
        [DataMember] public string Extra4 { get; set; }
        [DataMember] public string AddressAdditionalInfo { get; set; }

        /// <summary>True when a printed field (names, ids, address) differs from <paramref name="other"/>'s.</summary>
        public bool HasChanges(BusinessEntityHeader other)
        {
            if (other is null)
                return true;
            return Name != other.Name || NameAlias1 != other.NameAlias1 || NameAlias2 != other.NameAlias2
                || AltId1 != other.AltId1 || AltId2 != other.AltId2 || AltId3 != other.AltId3
                || Extra1 != other.Extra1 || Extra2 != other.Extra2 || Extra3 != other.Extra3 || Extra4 != other.Extra4
                || AddressLine1 != other.AddressLine1 || AddressLine2 != other.AddressLine2 || AddressAdditionalInfo != other.AddressAdditionalInfo
                || PostalCode != other.PostalCode || City != other.City || Country != other.Country;
        }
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
