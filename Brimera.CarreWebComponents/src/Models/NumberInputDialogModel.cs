using System.Globalization;
using Brimera.Blazor.Core.Numeric;

namespace Brimera.CarreWebComponents.Models;

/// <summary>
/// Saisie d'un nombre au pavé. La première touche remplace la valeur proposée ; à la validation, le
/// nombre est lu dans la culture courante, arrondi à <see cref="Decimals"/> et ramené entre
/// <see cref="Min"/> et <see cref="Max"/>. Une saisie vide ou illisible est validée sans valeur (null).
/// </summary>
public class NumberInputDialogModel : BlazorDialogModelBase
{
    private bool _IsFirstInput = true;

    /// <summary>Texte saisi ; le champ texte du dialogue l'écrit directement.</summary>
    public string Value { get; set; }
    public double Min { get; private set; }
    public double Max { get; private set; }
    public int Decimals { get; private set; }
    public string? Unit { get; private set; }
    public string DecimalSeparator { get; private set; } = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
    public bool WithDecimalChar => Decimals > 0;
    public bool WithMinusChar => Min < 0;

    public Action<bool?, double?>? Callback { get; private set; }

    public NumberInputDialogModel(
        string? title,
        string? message,
        double? value,
        double min,
        double max,
        int decimals = 0,
        string? unit = null,
        Action<bool?, double?>? callback = null)
    {
        Title = title;
        Message = message;
        Min = min;
        Max = max;
        Decimals = decimals;
        Unit = unit;
        Callback = callback;
        Value = value?.ToString("F" + decimals, CultureInfo.CurrentCulture) ?? string.Empty;
    }

    public void PressChar(char c) => Edit(entry => entry.Press(c.ToString()));

    public void PressBackspace() => Edit(entry => entry.Backspace());

    public void PressReset() => Edit(entry => entry.Clear());

    public void PressToggleSign() => Edit(entry => entry.ToggleSign());

    /// <summary>Le nombre validé, null quand la saisie est vide ou illisible.</summary>
    public double? Result
    {
        get
        {
            if (!double.TryParse(Value, NumberStyles.Float, CultureInfo.CurrentCulture, out double number))
                return null;
            return Math.Clamp(Math.Round(number, Decimals, MidpointRounding.AwayFromZero), Min, Max);
        }
    }

    public void Valid()
    {
        var result = Result;
        var callback = Callback;
        RequestClose();
        callback?.Invoke(true, result);
    }

    public void Cancel()
    {
        var callback = Callback;
        RequestClose();
        callback?.Invoke(false, null);
    }

    private void Edit(Action<NumericEntry> key)
    {
        var entry = new NumericEntry(WithDecimalChar ? ENumericEntryKind.Decimal : ENumericEntryKind.Integer,
                                     DecimalSeparator[0], allowMultiply: false);
        if (_IsFirstInput) entry.Start(Value); else entry.Set(Value);
        key(entry);
        Value = entry.Text;
        _IsFirstInput = entry.IsFirstInput;
    }
}
