/*
 * Serializable options holding one flag that asks for a customer order number to be generated.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
  [DataContract]
  public class CustomerOrderOptions : BaseObject
  {
    public CustomerOrderOptions() { }

    [DataMember]
    public bool GenerateCustomerOrderNumber { get; set; }
  }
}
