/*
 * Holds one manual purchase as read back for display or editing: a Guid Id, supplier identity, a
 * nature code, one pre-tax base and optional audit fields. Unlike the invoice and settlement
 * records, it has a single amount, with no per-rate lines or computed total. The constructor
 * stores every value exactly as passed, without checking it.
 */
namespace RenriLia.Plus.Contracts.EReporting;

/// <summary>
/// DTO de lecture d'un achat manuel e-reporting. Il porte <see cref="Id"/>,
/// indispensable pour l'édition/suppression ciblée.
/// Sans taux de TVA : seule la base HT et la nature sont portées.
/// </summary>
public sealed record EReportingManualPurchaseDto
{
    public Guid Id { get; init; }

    public string Number { get; init; }

    public string SupplierName { get; init; }

    public string Country { get; init; }

    public string VatNumber { get; init; }

    /// <summary>
    /// Holds the raw code string, not a label. EReportingPurchaseNatures.LabelFr turns it into
    /// French text and labels every code other than Goods as Service.
    /// </summary>
    public string Nature { get; init; }

    public decimal BaseHt { get; init; }

    public string UpdatedBy { get; init; }

    public DateTime? UpdatedAtUtc { get; init; }

    public EReportingManualPurchaseDto(Guid Id, string Number, string SupplierName, string Country, string VatNumber, string Nature, decimal BaseHt, string UpdatedBy = null, DateTime? UpdatedAtUtc = null)
    {
        this.Id = Id;
        this.Number = Number;
        this.SupplierName = SupplierName;
        this.Country = Country;
        this.VatNumber = VatNumber;
        this.Nature = Nature;
        this.BaseHt = BaseHt;
        this.UpdatedBy = UpdatedBy;
        this.UpdatedAtUtc = UpdatedAtUtc;
    }

    public void Deconstruct(out Guid Id, out string Number, out string SupplierName, out string Country, out string VatNumber, out string Nature, out decimal BaseHt, out string UpdatedBy, out DateTime? UpdatedAtUtc)
    {
        Id = this.Id;
        Number = this.Number;
        SupplierName = this.SupplierName;
        Country = this.Country;
        VatNumber = this.VatNumber;
        Nature = this.Nature;
        BaseHt = this.BaseHt;
        UpdatedBy = this.UpdatedBy;
        UpdatedAtUtc = this.UpdatedAtUtc;
    }
}
