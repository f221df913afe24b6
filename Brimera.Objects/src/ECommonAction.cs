/*
 * Data-contract common actions, numbered 0 (None) to 9 (DoNothing) in declaration order.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "CommonAction")]
public enum ECommonAction
{
    [EnumMember]
    None,
    [EnumMember]
    Open,
    [EnumMember]
    Print,
    [EnumMember]
    Send,
    [EnumMember]
    Save,
    [EnumMember]
    Delete,
    [EnumMember]
    Close,
    [EnumMember]
    Copy,
    [EnumMember]
    OpenFolder,
    /// <summary>
    /// DoNothing (9) is a separate value from None (0), so a test for one does not match the other.
    /// </summary>
    [EnumMember]
    DoNothing
}
