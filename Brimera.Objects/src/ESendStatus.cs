using System.Runtime.Serialization;

namespace Brimera.Objects;

/// <summary>
/// Numbers do not run in sequence: Prepared is 30 and Manual is 99.
/// EPrintPreparationSendStatusAction reuses these numbers.
/// </summary>
[DataContract(Name = "SendStatus")]
public enum ESendStatus
{
    [EnumMember] ToSend = 0,
    [EnumMember] Sended = 1,
    [EnumMember] Requested = 2,
    [EnumMember] Preparing = 3,
    [EnumMember] Ready = 4,
    [EnumMember] Shipped = 5,
    [EnumMember] Prepared = 30,
    [EnumMember] Manual = 99,
    // Names another version gives to these statuses; Possible is below every status.
    Planified = ToSend,
    Sent = Sended,
    Reclaimed = Requested,
    PreparationInProgress = Preparing,
    PreparationFinished = Ready,
    Delivered = Shipped,
    Possible = -1,
    // Names the till's colour converter gives to these statuses, in the same order.
    NotSet = ToSend,
    Error = Sended,
    Idle = Requested,
    Processing = Preparing,
    Partial = Ready,
    Full = Shipped,
    Waiting = Prepared,
    // Names the back office's ticket panel gives to the kitchen levels; billed and deleted are levels of their own.
    InPreparation = Preparing,
    Served = Shipped,
    [EnumMember] Billed = 6,
    [EnumMember] Deleted = 7,
    // The factory's status for a line it will not prepare (FactoryOrderRules).
    [EnumMember] Declined = 8,
}

/// <summary>
/// The default value 0 is Live.
/// </summary>
public enum ESendStatusRange
{
    Live = 0,
    Sended = 1,
    Shipped = 2,
}
