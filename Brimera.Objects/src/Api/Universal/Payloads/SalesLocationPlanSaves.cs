/*
 * Dates of the two plan save slots; each is nullable, so a slot can have no date.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class SalesLocationPlanSaves
    {
        [DataMember]
        public DateTime? Save1Date { get; set; }

        [DataMember]
        public DateTime? Save2Date { get; set; }
    }
}
