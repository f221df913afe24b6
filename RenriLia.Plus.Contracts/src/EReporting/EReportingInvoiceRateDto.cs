namespace RenriLia.Plus.Contracts.EReporting;

/// <summary>
/// Port backend de <c>invoice_summary_csv.InvoiceRate</c> : une ligne par taux, aplatie dans le
/// reçu (<c>rate_NN</c>/<c>baseht_NN</c>/<c>vat_NN</c>). Distinct d'<see cref="EReportingDayViewLineDto"/>
/// (vente instantanée de la ligne de bon) : ici le calcul TTC/HT est celui de la facture
/// (compute_daily_totals), pas le snapshot par ligne.
/// </summary>
public sealed record EReportingInvoiceRateDto(decimal Rate, decimal BaseHt, decimal Vat);
