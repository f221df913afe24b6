namespace RenriLia.Plus.Contracts.FiscalArchives;

/// <summary>
/// A receipt the point of sale has printed and handed over.
/// </summary>
public enum FiscalDocumentKind
{
    /// <summary>A ticket — a completed sale receipt.</summary>
    Ticket = 0,

    /// <summary>A note — a recorded cash-drawer event: an income or an expense.</summary>
    Note = 1,

    /// <summary>A voucher — a silent receipt. Not a fiscal document; excludable on its own.</summary>
    Voucher = 2,
}
