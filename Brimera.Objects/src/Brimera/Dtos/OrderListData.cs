/*
 * Carries an optional date range with arrays of order IDs and receipt items; every property is a
 * serialized data member and starts null.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Dtos
{
    [DataContract]
    public class OrderListData
    {
        [DataMember]
        public DateTime? BeginDate { get; set; }

        [DataMember]
        public DateTime? EndDate { get; set; }

        [DataMember]
        public Guid[] OrderIds { get; set; }

        [DataMember]
        public ReceiptItem[] ReceiptItems { get; set; }
    }
}
