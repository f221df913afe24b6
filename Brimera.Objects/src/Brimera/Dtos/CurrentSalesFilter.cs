/*
 * Selects parts of a CurrentSalesData result through nine boolean flags named after its member
 * groups, plus a POS machine filter string. Every flag is false on a new instance.
 */
using System.Runtime.Serialization;

namespace Brimera.Dtos
{
    [DataContract]
    public class CurrentSalesFilter
    {
        [DataMember]
        public bool WithTotalDue { get; set; }  // Includes session and closed totals

        [DataMember]
        public bool WithGuestCount { get; set; }  // Includes session and closed guest counts

        [DataMember]
        public bool WithOperationCount { get; set; }  // Includes session and closed operation counts

        /// <summary>
        /// From here on, each flag matches one CurrentSalesData array; the three flags above each
        /// cover a session field and a closed field.
        /// </summary>
        [DataMember]
        public bool WithRevenueByHour { get; set; }

        [DataMember]
        public bool WithRevenueBySalesType { get; set; }

        [DataMember]
        public bool WithRevenueByProductCategory { get; set; }

        [DataMember]
        public bool WithCashInByPaymentType { get; set; }

        [DataMember]
        public bool WithOfferedByUser { get; set; }

        [DataMember]
        public bool WithDiscountByUser { get; set; }

        [DataMember]
        public string PosMachineFilter { get; set; }
    }
}
