/*
 * Serializable customer data for creation or update. Every text field defaults to an empty string
 * rather than null, Country defaults to "FRANCE" and IsSociety to true.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
  /// <summary>
  /// Données de création/modification d'un client.
  /// </summary>
  [DataContract]
  public class CustomerUpsertPayload
  {
    /// <summary>
    /// True by default, so a new payload has IsSociety set unless a caller clears it.
    /// </summary>
    [DataMember]
    public bool IsSociety { get; set; } = true;
    [DataMember]
    public string Siren { get; set; } = string.Empty;
    [DataMember]
    public string CompanyName { get; set; } = string.Empty;
    [DataMember]
    public string ContactName { get; set; } = string.Empty;
    [DataMember]
    public string LastName { get; set; } = string.Empty;
    [DataMember]
    public string FirstName { get; set; } = string.Empty;
    [DataMember]
    public string Phone { get; set; } = string.Empty;
    [DataMember]
    public string AddressLine1 { get; set; } = string.Empty;
    [DataMember]
    public string AddressLine2 { get; set; } = string.Empty;
    [DataMember]
    public string PostalCode { get; set; } = string.Empty;
    [DataMember]
    public string City { get; set; } = string.Empty;
    /// <summary>
    /// The only text field with a non-empty default.
    /// </summary>
    [DataMember]
    public string Country { get; set; } = "FRANCE";
    [DataMember]
    public string NafCode { get; set; } = string.Empty;
    [DataMember]
    public string LegalCategory { get; set; } = string.Empty;
    [DataMember]
    public string VatNumber { get; set; } = string.Empty;
    [DataMember]
    public string Email { get; set; } = string.Empty;
  }
}
