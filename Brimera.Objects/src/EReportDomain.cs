/*
 * Area a report covers: sales, products, users, customers or till machines, numbered 0 to 4.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "EReportDomain")]
public enum EReportDomain
{
    [EnumMember] Sales = 0,
    [EnumMember] Products = 1,
    [EnumMember] Users = 2,
    [EnumMember] Customers = 3,
    [EnumMember] PosMachines = 4,
}
