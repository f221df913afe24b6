/*
 * Data-contract cash automate modes, numbered 0 to 2; None, the type's default value, comes first.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "CashAutomateMode")]
public enum ECashAutomateMode
{
    [EnumMember]
    None,
    [EnumMember]
    OxhooLink,
    [EnumMember]
    SaimaPayCSLink,
}
