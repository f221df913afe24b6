/*
 * Holds a stepper dialog's value, bounds, step and display format. Increment and Decrement move by
 * Step and cap at the bounds, while Valid or Cancel ask to close and then hand the value, or null,
 * to the callback.
 */
using System.Globalization;

namespace Brimera.CarreWebComponents.Models;

/// <summary>
/// Choix d'un nombre par pas de <see cref="Step"/> entre <see cref="Min"/> et <see cref="Max"/>.
/// </summary>
public class NumberStepperDialogModel : BlazorDialogModelBase
{
    public double Value { get; private set; }
    public double Min { get; private set; }
    public double Max { get; private set; }
    public double Step { get; private set; }
    public int Decimals { get; private set; }
    public string? Unit { get; private set; }

    public string DisplayValue => Value.ToString("F" + Decimals, CultureInfo.CurrentCulture);

    public Action<bool?, double?>? Callback { get; private set; }

    public NumberStepperDialogModel(
        string? title,
        string? message,
        double? value,
        double min,
        double max,
        double step = 1,
        int decimals = 0,
        string? unit = null,
        Action<bool?, double?>? callback = null)
    {
        Title = title;
        Message = message;
        Min = min;
        Max = max;
        Step = step;
        Decimals = decimals;
        Unit = unit;
        Callback = callback;
        // A missing value starts at the minimum.
        Value = Math.Clamp(value ?? min, min, max);
    }

    /// <summary>
    /// Rounding to Decimals removes floating drift: with a step of 0.1 and one decimal, 0.2 + 0.1
    /// gives 0.30000000000000004, which rounds to 0.3. Math.Min then caps the value, so 9.5 + 1
    /// with Max 10 gives 10.
    /// </summary>
    public void Increment() => Value = Math.Min(Max, Math.Round(Value + Step, Decimals));

    public void Decrement() => Value = Math.Max(Min, Math.Round(Value - Step, Decimals));

    public void Valid()
    {
        // The value and callback are read before RequestClose, so the callback runs after the
        // dialog has been removed from the service's stack.
        var result = Value;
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
}
