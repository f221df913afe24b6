using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Serialized count of billable customer accounts and tickets for one month.
    /// </summary>
    [DataContract]
    public class BillableMonthCount
    {
        [DataMember]
        public int Year { get; set; }

        [DataMember]
        public int Month { get; set; }

        /// <summary>Nombre de comptes adhérents facturables pour la période.</summary>
        [DataMember]
        public int CustomerCount { get; set; }

        /// <summary>Nombre de tickets concernés par la facturation du mois.</summary>
        [DataMember]
        public int TicketCount { get; set; }
    }
}
