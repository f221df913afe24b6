/*
 * Describes an order search as a data contract. It holds an optional date range, optional minimum
 * and maximum due amounts, five text criteria and four flags that name which result parts to
 * include. The nullable bounds and the strings are null on a new instance, and every flag is
 * false.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Dtos
{
    [DataContract]
    public class OrderListFilter
    {
        [DataMember]
        public DateTime? BeginDate { get; set; }

        [DataMember]
        public DateTime? EndDate { get; set; }

        [DataMember]
        public decimal? MinDue { get; set; }

        [DataMember]
        public decimal? MaxDue { get; set; }

        [DataMember]
        public string PaymentDetails { get; set; }

        [DataMember]
        public string ProductName { get; set; }

        [DataMember]
        public string BillNumber { get; set; }

        [DataMember]
        public string ReceiptNumber { get; set; }

        [DataMember]
        public string CustomerInformation { get; set; }

        /// <summary>
        /// WithOrderIds and WithReceiptItems share their names with the two arrays of
        /// OrderListData.
        /// </summary>
        [DataMember]
        public bool WithOrderIds { get; set; }

        [DataMember]
        public bool WithReceiptItems { get; set; }

        [DataMember]
        public bool WithReceiptLines { get; set; }

        [DataMember]
        public bool WithReceiptPayments { get; set; }
    }
}
