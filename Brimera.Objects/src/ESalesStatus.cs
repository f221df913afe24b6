using System.Runtime.Serialization;

namespace Brimera.Objects;

/// <summary>
/// Started, PendingPayment and PaymentReceived take implicit values 2, 4 and 5. Inserting a member
/// before them without a value would shift those numbers.
/// </summary>
[DataContract(Name = "SalesStatus")]
public enum ESalesStatus
{
    [EnumMember] New = 0,

    [EnumMember] Reserved = 1,

    /// <summary>
    /// Implicitly 2, because it follows Reserved = 1.
    /// </summary>
    [EnumMember] Started,

    [EnumMember] Processing = 3,

    /// <summary>
    /// Implicitly 4 and 5, because they follow Processing = 3.
    /// </summary>
    [EnumMember] PendingPayment,

    [EnumMember] PaymentReceived,

    [EnumMember] Shipped = 6,

    [EnumMember] Closed = 7,

    [EnumMember] Archived = 8,

    [EnumMember] Canceled = 9,

    [EnumMember] Null = 10,

    [EnumMember] MobileArchived = 11,

    [EnumMember] NoteMaidArchived = 12,
    // Names another version gives to these statuses.
    ToInitialize = PendingPayment,
    None = New,
    GuestOpened = Reserved,
    Closed8 = Closed,
    BrandNew = New,
    OPEN = New,
    VALIDATED = Reserved,
    SELLED = Started,
    TOSEND = Processing,
    WAITINGFORPAYMENT = PendingPayment,
    TOSENDED = Shipped,
    TOPAY = Closed,
    ANSWEREDON = Archived,
    // The names the line service of another version gives: a line not yet generated is a started
    // line (the only one whose quantity may change), an order being made up is started, a line or
    // order served or delivered is shipped.
    NotGenerated = Started,
    InPreparation = Started,
    Served = Shipped,
    Delivered = Shipped,
    // The till's names for a line not yet generated (editable, never saved, not sent).
    CART = Started,
    TempSaved = Started,
    NONE = Started,
    ToProcess = Started,
    // The till's names for an order paid in full (past it, closed) and an archived one.
    Encaissement_Integral = PaymentReceived,
    EncaissementValide = PaymentReceived,
    Archivage = Archived,
    // The till's names for a delivered order, one paid in full and one closed.
    PartiallyDelivered = Shipped,
    Finalized = PaymentReceived,
    Completed = Closed
}
