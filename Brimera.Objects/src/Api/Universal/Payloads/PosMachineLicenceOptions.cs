/*
 * Data contract carrying a machine's licence state: validity and demo flags, level, maximum
 * version, an optional end date, a system options integer, a list of named options and a
 * distribution flag.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads;

[DataContract]
public class PosMachineLicenceOptions
{
   [DataMember] public Guid PosMachineId { get; set; }
   [DataMember] public bool IsValid { get; set; }
   [DataMember] public bool IsDemo { get; set; }
   [DataMember] public string Level { get; set; }
   [DataMember] public int MaxVersion { get; set; }
   [DataMember] public DateTime? EndDate { get; set; }
   [DataMember] public int SystemOptions { get; set; }
   [DataMember] public string[] Options { get; set; }
   [DataMember] public bool IsBarDistribution { get; set; }
}
