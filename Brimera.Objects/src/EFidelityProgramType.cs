/*
 * Data-contract fidelity program types, numbered 0 (Product) to 6 (Activation) in declaration
 * order; inserting a member renumbers every member after it.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "FidelityProgramType")]
public enum EFidelityProgramType
{
    [EnumMember]
    Product,
    [EnumMember]
    TotalDue,
    [EnumMember]
    TotalPoint,
    [EnumMember]
    VisitCount,
    [EnumMember]
    ProductCount,
    [EnumMember]
    TotalDueVisitCount,
    [EnumMember]
    Activation,
}
