/*
 * Gives MudBlazor its message text: only the invalid-number converter message is translated, and
 * any other key comes back as itself, flagged as not found.
 */
using System.Globalization;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Components;

public sealed class BoMudLocalizer : MudLocalizer
{
    public override LocalizedString this[string key] => key switch
    {
        "Converter_InvalidNumber" => new(key,
            InvalidNumber(CultureInfo.CurrentUICulture), false),
        _ => new(key, key, true)
    };

    /// <summary>
    /// Picks the sentence by two-letter language: the French and Spanish examples use a decimal
    /// comma, and any other language gets English with a point.
    /// </summary>
    public static string InvalidNumber(CultureInfo culture) => culture.TwoLetterISOLanguageName switch
    {
        "fr" => "Nombre invalide : saisir par exemple 1250,5",
        "es" => "Número no válido: escriba por ejemplo 1250,5",
        _ => "Not a valid number: type for example 1250.5",
    };
}
