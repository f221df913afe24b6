namespace RenriLia.Plus.Contracts.Settings;

/// <summary>
/// External-systems view of the VAT regime — same four values as the internal
/// enum, but a separate type so the OpenAPI schema shows a deliberate, stable
/// contract instead of leaking the UI enum's identity.
/// </summary>
public enum ApiVatRegime
{
    /// <summary>
    /// Values are pinned explicitly because clients store the numbers; reordering would silently
    /// change every regime.
    /// </summary>
    RealNormalMonthly = 0,
    NormalQuarterly = 1,
    Simplified = 2,
    FranchiseBase = 3,
}
