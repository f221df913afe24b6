/*
 * Paged query for treasury rows: the request names a scope and a page index, and the result
 * returns one page of rows together with the overall row count and the amount total. Each row
 * carries a reference, an optional sales order, a date, a party, an amount and an expiry state.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public sealed class TreasuryRowsRequest
    {
        /// <summary>
        /// The page size is a fixed 100 rows, shared as a constant instead of being sent in the
        /// request.
        /// </summary>
        public const int PageSize = 100;

        [DataMember]
        public string Scope { get; set; }

        [DataMember]
        public int PageIndex { get; set; }
    }

    [DataContract]
    public sealed class TreasuryRowsResult
    {
        [DataMember]
        public TreasuryRow[] Rows { get; set; }

        [DataMember]
        public int Total { get; set; }

        [DataMember]
        public decimal TotalAmount { get; set; }
    }

    [DataContract]
    public sealed class TreasuryRow
    {
        [DataMember]
        public string Reference { get; set; }

        [DataMember]
        public Guid? SalesOrderId { get; set; }

        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public string Party { get; set; }

        [DataMember]
        public decimal Amount { get; set; }

        /// <summary>
        /// La limite de validité, pour les avoirs.
        /// </summary>
        [DataMember]
        public DateTime? Until { get; set; }

        [DataMember]
        public bool IsExpired { get; set; }
    }
}
