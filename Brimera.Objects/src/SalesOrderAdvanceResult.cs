/*
 * Data contract that returns a sales order, the advance payment recorded on it, and a commands
 * string together.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class SalesOrderAdvanceResult
    {
        [DataMember]
        public SalesOrder SalesOrder { get; set; }

        [DataMember]
        public SalesOrderPayment SalesOrderPaymentAdvance { get; set; }

        [DataMember]
        public string Commands { get; set; }
    }
}
