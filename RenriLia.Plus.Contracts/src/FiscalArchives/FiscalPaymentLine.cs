namespace RenriLia.Plus.Contracts.FiscalArchives;

/// <summary>
/// Une ligne de la ventilation par mode de paiement d'une archive fiscale.
/// </summary>
public sealed record FiscalPaymentLine(
    string? Method,
    decimal Amount,
    int Count,
    decimal Tips,
    decimal Excess = 0m)
{
    /// <summary>
    /// For example, Amount 50, Tips 2 and Excess 5 give a Net of 47. Excess defaults to 0.
    /// </summary>
    public decimal Net => Amount + Tips - Excess;
}
