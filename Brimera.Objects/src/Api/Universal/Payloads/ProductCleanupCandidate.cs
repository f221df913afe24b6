/*
 * Data contract describing one product proposed for cleanup, with its id, name, internal code,
 * active flag, optional last sale date and line count.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads;

[DataContract]
public class ProductCleanupCandidate
{
   [DataMember] public Guid ProductId { get; set; }
   [DataMember] public string Name { get; set; }
   [DataMember] public string InternalCode { get; set; }
   [DataMember] public bool IsActive { get; set; }
   [DataMember] public DateTime? LastSaleDate { get; set; }
   [DataMember] public int LinesCount { get; set; }
}
