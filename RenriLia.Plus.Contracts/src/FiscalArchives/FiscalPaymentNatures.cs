using System;

namespace RenriLia.Plus.Contracts.FiscalArchives;

/// <summary>Official payment-nature identifiers.</summary>
public static class FiscalPaymentNatures
{
    public const string Simple = "SIMPLE";
    public const string Deferred = "DIFFERE";
    public const string Advance = "ACOMPTE";
    /// <summary>
    /// Marks a payment applied against an earlier advance, as opposed to the advance itself.
    /// </summary>
    public const string AdvanceLink = "IMPUTATION_ACOMPTE";

    /// <summary>First version that writes the payment nature.</summary>
    public static readonly Version FirstBlockVersion = new(4, 8, 2610, 631);
}
