/*
 * Serializable pairing of a Customer with a SalesOrder, returned together.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
  [DataContract]
  public class CustomerSalesOrderResult
  {
    [DataMember]
    public Customer Customer { get; set; }
    [DataMember]
    public SalesOrder SalesOrder { get; set; }
  }
}
