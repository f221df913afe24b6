/*
 * Data contract for asking for cleanup candidates, carrying a user login, a count of months
 * without sales and an inactive-only switch.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads;

[DataContract]
public class ProductCleanupCandidatesRequest
{
   [DataMember] public string UserLogin { get; set; }
   [DataMember] public int NotSoldMonths { get; set; }
   [DataMember] public bool InactiveOnly { get; set; }
}
