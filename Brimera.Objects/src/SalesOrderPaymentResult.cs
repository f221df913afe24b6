/*
 * Bundles a sales order, one payment and a customer as a data-contract result.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContractAttribute()]
    public class SalesOrderPaymentResult
    {
        [DataMemberAttribute()]
        public SalesOrder SalesOrder { get; set; }

        [DataMemberAttribute()]
        public SalesOrderPayment SalesOrderPayment { get; set; }

        [DataMemberAttribute()]
        public Customer Customer { get; set; }
    }
}
