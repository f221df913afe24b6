/*
 * Result of bill creation: a status, an error message, the bill number and the sales-order data.
 * If Status is never set, it holds the enum's zero value.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class CreateSalesOrderBillResult
    {
        [DataMember]
        public ECreateSalesOrderBillStatus Status { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public string BillNumber { get; set; }

        [DataMember]
        public SalesOrderObjectData Data { get; set; }
    }
}
