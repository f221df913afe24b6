namespace RenriLia.Plus.Contracts.EReporting;

/// <summary>
/// Une ligne d'encaissement manuel ventilé par taux : le taux et le montant TTC.
/// Même motif que <see cref="EReportingInvoiceRateDto"/>.
/// </summary>
public sealed record EReportingSettlementRateDto
{
    public decimal Rate { get; init; }

    /// <summary>
    /// Amount including tax for this rate; the settlement total is the plain sum of these values.
    /// </summary>
    public decimal Ttc { get; init; }

    public EReportingSettlementRateDto(decimal Rate, decimal Ttc)
    {
        this.Rate = Rate;
        this.Ttc = Ttc;
    }

    public void Deconstruct(out decimal Rate, out decimal Ttc)
    {
        Rate = this.Rate;
        Ttc = this.Ttc;
    }
}
