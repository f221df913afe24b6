/*
 * Serializable request pairing a customer id with the Address to set as primary.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
  [DataContract]
  public class CustomerPrimaryAddressRequest
  {
    [DataMember]
    public Guid CustomerId { get; set; }
    [DataMember]
    public Address Address { get; set; }
  }
}
