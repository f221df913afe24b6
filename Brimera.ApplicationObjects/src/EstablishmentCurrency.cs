using System.Globalization;

namespace Brimera.ApplicationObjects;

/// <summary>
/// Monnaie de l'établissement, pour l'affichage des montants dans les pages (une par circuit).
/// Sans code posé, c'est celle de la configuration de l'application.
/// </summary>
public sealed class EstablishmentCurrency
{
    private string? _Code;
    private string? _Sign;

    /// <summary>Code ISO de la monnaie (EUR, CHF…).</summary>
    public string Code
    {
        get => _Code ?? SystemConfig.CurrencyCode;
        set
        {
            _Code = string.IsNullOrWhiteSpace(value) ? null : value.Trim().ToUpperInvariant();
            _Sign = null;
        }
    }

    /// <summary>Symbole de la monnaie, celui qu'écrit une culture qui l'emploie (le code à défaut).</summary>
    public string Sign => _Code is null ? SystemConfig.CurrencySymbol : _Sign ??= SignOf(_Code);

    /// <summary>Montant à deux décimales dans la culture courante, suivi du symbole.</summary>
    public string Format(decimal amount) =>
        string.Format(CultureInfo.CurrentCulture, "{0:N2} {1}", amount, Sign);

    /// <summary>Montant absent : chaîne vide.</summary>
    public string Format(decimal? amount) => amount is { } value ? Format(value) : string.Empty;

    private static string SignOf(string code) =>
        CultureInfo.GetCultures(CultureTypes.SpecificCultures)
            .Select(c => { try { return new RegionInfo(c.Name); } catch (ArgumentException) { return null; } })
            .FirstOrDefault(r => r != null && r.ISOCurrencySymbol == code)?.CurrencySymbol ?? code;
}
