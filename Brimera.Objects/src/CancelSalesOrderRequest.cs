/*
 * Data contract for cancelling a sales order, adding a security code.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class CancelSalesOrderRequest : SalesOrderReasonGestureRequest
    {
        [DataMember]
        public string SecurityCode { get; set; }
    }
}
