/*
 * Flag set of control data types, with one distinct bit per member from 1 up to 2^28, plus two
 * combined masks; members can be OR-ed together.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[Flags]
[DataContract(Name = "ControlDataType")]
public enum EControlDataType
{
    [EnumMember]
    EnteteTicket = 1,
    [EnumMember]
    LigneTicket = 2,
    [EnumMember]
    TotalTicket = 4,
    [EnumMember]
    MontantTotalTicket = 8,
    [EnumMember]
    CompteClientTicket = 16,
    [EnumMember]
    ComplementFactureTicket = 32,
    [EnumMember]
    ReglementTicket = 64,
    [EnumMember]
    Duplicata = 128,
    [EnumMember]
    GrandTotalTicket = 256,
    [EnumMember]
    GrandTotalService = 512,
    [EnumMember]
    GrandTotalPeriode = 1024,
    [EnumMember]
    GrandTotalMensuel = 2048,
    [EnumMember]
    GrandTotalExercice = 4096,
    /// <summary>
    /// GrandCumul is 2^15, so bits are not declared in value order; 2^19 is the only bit up to 2^28
    /// with no member.
    /// </summary>
    [EnumMember]
    GrandCumul = 32768,
    [EnumMember]
    PisteAudit = 8192,
    [EnumMember]
    JournalTechnique = 16384,
    [EnumMember]
    EnteteNote = 65536,
    [EnumMember]
    LigneNote = 131072,
    [EnumMember]
    MontantTotalNote = 262144,
    [EnumMember]
    EnteteJustif = 1048576,
    [EnumMember]
    LigneJustif = 2097152,
    [EnumMember]
    TotalJustif = 4194304,
    [EnumMember]
    MontantTotalJustif = 8388608,
    [EnumMember]
    ReglementJustif = 16777216,
    [EnumMember]
    ArchiveProperty = 33554432,
    [EnumMember]
    OperationTresorerie = 67108864,
    [EnumMember]
    EncaissementTaux = 134217728,
    [EnumMember]
    CanalTransmission = 268435456,
    /// <summary>
    /// All minus 983040 (bits 16 to 19): it drops EnteteNote, LigneNote, MontantTotalNote and the
    /// unnamed bit 2^19, so a member added at 524288 would also be left out.
    /// </summary>
    [EnumMember]
    AllExceptNote = 2146500607,
    /// <summary>
    /// int.MaxValue, every bit from 0 to 30, including bits 29 and 30, which no member names.
    /// </summary>
    [EnumMember]
    All = 2147483647,
}
