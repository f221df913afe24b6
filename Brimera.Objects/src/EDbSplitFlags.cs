/*
 * Six single-bit states of a database split, 0x1 to 0x20, which can be combined with OR; None is
 * 0.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[Flags]
public enum EDbSplitFlags
{
    [EnumMember]
    None,
    [EnumMember]
    IsToProcess = 0x1,
    [EnumMember]
    IsMoved = 0x2,
    [EnumMember]
    IsCopied = 0x4,
    [EnumMember]
    IsChecked = 0x8,
    [EnumMember]
    IsPurged = 0x10,
    [EnumMember]
    IsWaitingBackup = 0x20
}
