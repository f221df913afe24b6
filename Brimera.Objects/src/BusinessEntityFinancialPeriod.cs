/*
 * Describes one financial year of an establishment for serialization, tied to the establishment by
 * BusinessEntityId and bounded by BeginDate and EndDate; it holds data only, with no checks.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>A financial year of an establishment, from BeginDate to EndDate.</summary>
    [DataContract]
    public class BusinessEntityFinancialPeriod : BaseObject
    {
        [DataMember] public DateTime xModifiedDate { get; set; }
        [DataMember] public Guid BusinessEntityFinancialPeriodId { get; set; }
        [DataMember] public Guid BusinessEntityId { get; set; }
        [DataMember] public DateTime BeginDate { get; set; }
        [DataMember] public DateTime EndDate { get; set; }
    }
}
