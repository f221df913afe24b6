using System.Globalization;
using Brimera.Common;
using Brimera.Objects.UIConfig;
using SelvoLio.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui;

namespace SelvoLio.ViewModels;

/// <summary>
/// Calculator overlay: the keys build an expression (digits, + - * /, parentheses), "=" replaces it
/// with its value and Valid hands the value to the caller; opened on its own, Valid ("=") shows the
/// value in place and only ✕ closes.
/// </summary>
public partial class CalculatorOverlayViewModel : BaseViewModel
{
    private readonly Action<bool?, double?>? _Callback;

    [ObservableProperty] public partial string Title { get; set; } = string.Empty;
    [ObservableProperty] public partial string Message { get; set; } = string.Empty;
    [ObservableProperty] public partial bool HasMessage { get; set; }
    [ObservableProperty] public partial string DecimalSeparator { get; set; } = ".";

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(DisplayValue))]
    public partial string Input { get; set; } = string.Empty;

    /// <summary>Shown in the display: the expression, or 0 when it is empty.</summary>
    public string DisplayValue => string.IsNullOrEmpty(Input) ? "0" : Input;

    /// <summary>Opened on its own (from the launcher): nobody waits for the value.</summary>
    public bool IsStandalone { get; }
    public ColorPalette ColorPalette { get; }

    /// <summary>A sheet docked at the bottom keeps square bottom corners.</summary>
    public CornerRadius SheetCornerRadius => AppDialogPreferences.DialogVerticalOptions.Alignment == LayoutAlignment.End
        ? new CornerRadius(16, 16, 0, 0)
        : new CornerRadius(16);

    public CalculatorOverlayViewModel(string title, string message, string initialExpression, Action<bool?, double?>? callback,
        ColorPalette? colorPalette = null, bool isStandalone = false)
    {
        _Callback = callback;
        Title = title;
        Message = message ?? string.Empty;
        HasMessage = !string.IsNullOrEmpty(message);
        DecimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        // A plain 0 starts an empty entry, so the first key replaces it.
        Input = initialExpression == "0" ? string.Empty : initialExpression ?? string.Empty;
        IsStandalone = isStandalone;
        ColorPalette = colorPalette ?? AppPalette.Current;
    }

    /// <summary>Value of the expression; null when it does not evaluate.</summary>
    public double? Evaluate()
    {
        if (string.IsNullOrWhiteSpace(Input)) return 0;
        // The expression is evaluated with '.' as the decimal point whatever the culture shows.
        var expression = Input.Replace(DecimalSeparator, ".").Replace('×', '*').Replace('÷', '/');
        return ExpressionEvaluator.EvaluateCalculatorExpression(expression, out var result) && !double.IsInfinity(result) && !double.IsNaN(result)
            ? result
            : null;
    }

    private static string Format(double value) => value.ToString("0.##########", CultureInfo.CurrentCulture);

    [RelayCommand]
    private void Char(string c) => Input += c;

    [RelayCommand]
    private void Clear() => Input = string.Empty;

    [RelayCommand]
    private void BackSpaceChar()
    {
        if (!string.IsNullOrEmpty(Input))
            Input = Input[..^1];
    }

    /// <summary>Turns the current value into a percentage: 50 becomes 0.5.</summary>
    [RelayCommand]
    private void Percent()
    {
        if (Evaluate() is double value)
            Input = Format(value / 100);
    }

    /// <summary>"=": the expression is replaced by its value; an invalid one stays as typed.</summary>
    [RelayCommand]
    private void Calculate()
    {
        if (Evaluate() is double value)
            Input = Format(value);
    }

    /// <summary>An expression that does not evaluate is not handed over; standalone, nobody takes it.</summary>
    [RelayCommand]
    private void Valid()
    {
        if (IsStandalone)
            Calculate();
        else if (Evaluate() is double value)
            _Callback?.Invoke(true, value);
    }

    [RelayCommand]
    private void Cancel() => _Callback?.Invoke(false, null);
}
