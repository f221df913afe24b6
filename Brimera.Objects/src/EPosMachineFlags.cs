/*
 * Data-contract flag set for a POS machine, with three single bits: 1, 2 and 4.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "EPosMachineFlags")]
[Flags]
public enum EPosMachineFlags
{
    [EnumMember]
    None,
    [EnumMember]
    IsSuspended = 1,
    [EnumMember]
    GiftCardEgcMigrationDone = 1 << 1,
    /// <summary>
    /// PrintsThroughMainMachine is 4, so all three flags set give 7.
    /// </summary>
    [EnumMember]
    PrintsThroughMainMachine = 1 << 2
}
