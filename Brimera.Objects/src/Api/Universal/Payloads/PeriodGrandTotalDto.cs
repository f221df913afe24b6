/*
 * Data contract describing one period grand total: its id, operation date, archive flag, creating
 * machine name, period number, begin and end dates, and total value.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads;

[DataContract]
public class PeriodGrandTotalDto
{
   [DataMember] public Guid PeriodGrandTotalId { get; set; }
   [DataMember] public DateTime OperationDate { get; set; }
   [DataMember] public bool IsArchived { get; set; }
   [DataMember] public string CreatePosMachineName { get; set; }
   [DataMember] public string PeriodNumber { get; set; }
   [DataMember] public DateTime BeginDate { get; set; }
   [DataMember] public DateTime EndDate { get; set; }
   [DataMember] public decimal GrandTotalValue { get; set; }
}
