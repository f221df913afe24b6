/*
 * Data contract reporting, beyond the base gesture result, whether cancellation happened.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class CancelSalesOrderResult : SalesOrderGestureResult
    {
        [DataMember]
        public bool IsCancelled { get; set; }
    }
}
