using System.Globalization;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>
/// Rendu des valeurs calculées de l'espace Statistiques : maquette « + 41 épisodes / +79 % » en
/// écart, « KPI, Nombre de lectures — 2 444,00 » en course. Un %VAR hors bande s'affiche
/// « > 999 % » (maquette « Proposé »), un écart réel garde une amplitude exacte — les planchers
/// d'un KPI valent souvent plusieurs millions.
/// </summary>
public static class StatFormat
{
    /// <summary>
    /// Pourcentage nu de la maquette — « 25 % », « 0,9 % », « 1 788,4 % » ; le signe est déjà
    /// porté par la couleur hausse/baisse et l'icône.
    /// </summary>
    public static string Percent(decimal value, CultureInfo? culture = null) =>
        Math.Abs(value).ToString("0.#", culture ?? CultureInfo.CurrentCulture) + " %";

    /// <summary>
    /// % nu entier, sans décimale — « 386 % » ; au-delà le code « > 999 % ».
    /// </summary>
    public static string ShortPercent(decimal value, CultureInfo? culture = null) =>
        Math.Abs(value) <= 999
            ? Math.Round(Math.Abs(value), MidpointRounding.AwayFromZero).ToString("0", culture ?? CultureInfo.CurrentCulture) + " %"
            : "> 999 %";

    /// <summary>
    /// Composante d'un écart : le % entier sans décimale ; hors bande, quand l'écart réel est
    /// connu et que la figure n'est pas un pourcentage, l'écart lui-même « +41 », à la décimale
    /// et au libellé de l'unité. <paramref name="culture"/> du rapport courant, la culture hôte
    /// à défaut.
    /// </summary>
    public static string Gap(decimal variation, decimal? difference, StatsFigureKind kind, string? currency, CultureInfo? culture = null)
    {
        // Only a rise above 999 % switches to the raw gap; a fall is never above 999, and a
        // percent figure or an unknown gap keeps the short percent, which then reads "> 999 %".
        if (variation <= 999 || difference is not { } gap || kind is StatsFigureKind.Percent)
            return ShortPercent(variation, culture);

        culture ??= CultureInfo.CurrentCulture;
        // Money keeps two fixed decimals, other kinds at most one: 41 gives "41", 1234.56 gives "1
        // 234,6" in fr-FR.
        string amount = Math.Abs(gap).ToString(kind is StatsFigureKind.Money ? "N2" : "#,0.#", culture);
        string? unit = kind switch
        {
            StatsFigureKind.Money => currency,
            StatsFigureKind.Minutes => "min",
            _ => null,
        };

        // The sign is written explicitly here, unlike the percent forms, since the raw gap has no
        // colour cue of its own. Example: minutes gap -41 gives "-41 min".
        return (gap < 0 ? "-" : "+") + amount + (string.IsNullOrEmpty(unit) ? "" : " " + unit);
    }

    /// <summary>
    /// Course d'une colonne de valeurs — « 2 444,00 », « 1 732 023,47 », « 194 751,78 € ».
    /// <paramref name="unit"/> est accolée après une espace quand elle n'est pas vide.
    /// </summary>
    public static string Value(decimal value, string unit, bool decimals, CultureInfo? culture = null) =>
        value.ToString(decimals ? "N2" : "N0", culture ?? CultureInfo.CurrentCulture)
        + (unit.Length is 0 ? "" : " " + unit);
}
