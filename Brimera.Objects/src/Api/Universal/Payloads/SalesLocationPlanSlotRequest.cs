/*
 * Selects which plan save slot an operation uses, matching Save1Date and Save2Date in
 * SalesLocationPlanSaves.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class SalesLocationPlanSlotRequest
    {
        /// <summary>
        /// 1 or 2.
        /// </summary>
        [DataMember]
        public int Slot { get; set; }
    }
}
