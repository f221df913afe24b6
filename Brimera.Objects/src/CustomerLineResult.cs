/*
 * Answer to a customer list query: an array of rows plus a count and balance totals, which are
 * stored as separate fields and not computed from the array.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class CustomerLineResult
    {
        [DataMember]
        public CustomerLine[]? CustomerLines { get; set; }
        [DataMember]
        public int TotalCount { get; set; }
        [DataMember]
        public decimal TotalAccountBalance { get; set; }
        [DataMember]
        public decimal TotalSessionTotalDue { get; set; }
    }
}
