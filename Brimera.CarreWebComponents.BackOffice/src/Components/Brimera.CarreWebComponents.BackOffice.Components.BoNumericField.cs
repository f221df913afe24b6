using System.Globalization;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Components;

// Champ numérique au format de la culture. Sans culture explicite, on prend
// CultureInfo.CurrentCulture. Un point tapé est lu comme séparateur décimal
// quand la culture attend la virgule. Après une saisie qui ne se convertit
// pas, le texte tapé est conservé au lieu d'être reformaté.
public class BoNumericField<T> : MudNumericField<T>
{
    // Vrai quand la dernière saisie n'a pas pu être convertie : on garde alors
    // ce que l'utilisateur a tapé.
    private bool _Invalid;

    // Valeur posée par la conversion en échec (celle que le parent renvoie ensuite).
    private T? _InvalidValue;

    /// <summary>
    /// When the caller passes no Culture, CurrentCulture is added as an explicit parameter before
    /// the base sees the parameters. Parsing and formatting then use the same culture from the
    /// first render on.
    /// </summary>
    public override Task SetParametersAsync(ParameterView parameters)
    {
        // Sans culture fournie, on republie CurrentCulture comme paramètre explicite.
        if (!parameters.TryGetValue<CultureInfo>("Culture", out _))
        {
            // ParameterView is read-only, so it is copied into a dictionary, extended and rebuilt.
            var map = parameters.ToDictionary().ToDictionary(p => p.Key, p => p.Value);
            map["Culture"] = CultureInfo.CurrentCulture;
            parameters = ParameterView.FromDictionary(map);
        }

        return base.SetParametersAsync(parameters);
    }

    protected override Task SetTextAndUpdateValueAsync(string text, bool updateValue) =>
        base.SetTextAndUpdateValueAsync(DecimalPoint(text, Culture), updateValue);

    protected override async Task UpdateValuePropertyAsync(bool updateText)
    {
        // Reset before converting so an earlier failure never blocks reformatting. Afterwards the
        // flag mirrors ConversionError.
        _Invalid = false;
        await base.UpdateValuePropertyAsync(updateText);
        _Invalid = ConversionError;
        _InvalidValue = ReadValue;
    }

    /// <summary>
    /// While the last input failed to convert, the typed text is left exactly as entered until
    /// the value changes.
    /// </summary>
    protected override Task UpdateTextPropertyAsync(bool updateValue)
    {
        if (_Invalid && EqualityComparer<T?>.Default.Equals(ReadValue, _InvalidValue))
            return Task.CompletedTask;
        _Invalid = false;
        return base.UpdateTextPropertyAsync(updateValue);
    }

    /// <summary>
    /// With a comma culture, "3.5" becomes "3,5", but "1.234,5" is unchanged because it already
    /// holds a comma. Null text, a null culture or a dot culture return the text untouched.
    /// </summary>
    public static string? DecimalPoint(string? text, CultureInfo? culture) =>
        text != null && culture?.NumberFormat.NumberDecimalSeparator == "," &&
        text.Contains('.') && !text.Contains(',') ? text.Replace('.', ',') : text;
}
