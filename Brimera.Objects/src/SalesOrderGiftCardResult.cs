/*
 * Result of a gift card operation, carrying the sales order, the gift card payment and a command
 * string, each of which may be null.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Brimera.Objects
{
    [DataContract]
    public class SalesOrderGiftCardResult
    {
        [DataMember]
        public SalesOrder? SalesOrder { get; set; }

        [DataMember]
        public SalesOrderPayment? SalesOrderPaymentGiftCard { get; set; }

        [DataMember]
        public string? Commands { get; set; }
    }
}
