/*
 * Serializable result of a gift card sales order detail query: the returned details as an array,
 * plus a numeric result code and a message.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Brimera.Objects
{
    [DataContract]
    public class GiftCardSalesOrderDetailGetResult : BaseObject
    {
        public GiftCardSalesOrderDetailGetResult() { }

        [DataMember]
        public GiftCardSalesOrderDetail[] GiftCardSalesOrderDetails { get; set; }
        [DataMember]
        public int ResultCode { get; set; }
        [DataMember]
        public string ResultMessage { get; set; }
    }
}
