/*
 * Serializable request holding the year and month of one billing period.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class BillableAccountsRequest
    {
        [DataMember]
        public int Year { get; set; }

        [DataMember]
        public int Month { get; set; }
    }
}
