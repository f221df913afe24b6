/*
 * Serializable outcome of an action on one gift card sales order detail: the detail, plus a
 * numeric result code and a message.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Brimera.Objects
{
    [DataContract]
    public class GiftCardSalesOrderDetailActionResult : BaseObject
    {
        public GiftCardSalesOrderDetailActionResult() {}

        [DataMember]
        public GiftCardSalesOrderDetail GiftCardSalesOrderDetail { get; set; }
        [DataMember]
        public int ResultCode { get; set; }
        [DataMember]
        public string ResultMessage { get; set; }
    }

}
