/*
 * Serializable outcome of a customer transaction, returning the resulting sales order, payment and
 * customer.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
  [DataContract]
  public class CustomerTransactionResult
  {
    [DataMember]
    public SalesOrder SalesOrder { get; set; }
    [DataMember]
    public SalesOrderPayment SalesOrderPayment { get; set; }
    [DataMember]
    public Customer Customer { get; set; }
  }
}
