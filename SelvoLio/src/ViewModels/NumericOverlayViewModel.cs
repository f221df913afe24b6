/*
 * Drives a numeric keypad overlay whose typed text lives in a NumericEntry. Each constructor
 * stores one of two callbacks and then runs Initialize, which picks the entry kind, seeds it with
 * the initial value and renders the display. Every keypad command changes the entry and then calls
 * Refresh, which copies IsFirstInput and rebuilds DisplayValue. Valid and Cancel report through
 * whichever callback was supplied: the string callback gets the raw text, the other gets a parsed
 * double or null.
 */
using System.Globalization;
using Brimera.Blazor.Core.Numeric;
using Brimera.Objects.UIConfig;
using SelvoLio.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels;

public partial class NumericOverlayViewModel:BaseViewModel
{
    private const int MaxInputLength = 10;
    private const string MinusChar = "-";
    private readonly Action<bool?,double?>? _Callback;
    private readonly Action<bool?,string?>? _StringCallback;
    
    [ObservableProperty] public partial string Title { get; set; } = string.Empty;
    [ObservableProperty] public partial string Message { get; set; } = string.Empty;
    [ObservableProperty] public partial bool HasMessage { get; set; } = false;
    [ObservableProperty] public partial bool IsPassword { get; set; } = false;
    [ObservableProperty] public partial string DisplayValue { get; set; } = string.Empty;
    /// <summary>
    /// This reads the entry's text directly, so it always reflects the latest edit.
    /// </summary>
    private string _InputValue => _Entry.Text;
    [ObservableProperty] public partial string DecimalSeparator { get; set; } = ".";
    [ObservableProperty] public partial bool WithDecimalChar { get; set; } = false;
    [ObservableProperty] public partial bool WithMinusChar { get; set; } = false;
    [ObservableProperty] public partial bool IsFirstInput { get; set; } = true;
    public ColorPalette ColorPalette { get; private set; } = AppPalette.Current;
    /// <summary>
    /// Initialize replaces this instance with one built for the current culture separator and the
    /// chosen mode.
    /// </summary>
    private NumericEntry _Entry = new(ENumericEntryKind.String, ',', MaxInputLength);

    public NumericOverlayViewModel(string title, string message, Action<bool?,double?> callback,
        bool isPassword = false, ColorPalette? colorPalette = null, string? initialValue=null,bool withDecimalChar=false,bool withMinusChar=false)
    {
        _Callback = callback;
        Initialize(title, message, isPassword, colorPalette, initialValue,withDecimalChar,withMinusChar);
    }

    public NumericOverlayViewModel(string title, string message, Action<bool?,string?> callback,
        bool isPassword = false, ColorPalette? colorPalette = null, string? initialValue=null,bool withDecimalChar=false,bool withMinusChar=false)
    {
        _StringCallback = callback;
        Initialize(title, message, isPassword, colorPalette, initialValue,withDecimalChar,withMinusChar);
    }

    private void Initialize(string title, string message, bool isPassword, ColorPalette? colorPalette, string? initialValue,bool withDecimalChar,bool withMinusChar)
    {
        Title = title;
        Message = message ?? string.Empty;
        IsPassword = isPassword;
        HasMessage = !string.IsNullOrEmpty(message);
        ColorPalette = colorPalette ?? AppPalette.Current;
        DecimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        WithDecimalChar = withDecimalChar;
        WithMinusChar = withMinusChar;
        // A password or a string callback keeps the raw text. Otherwise the kind is Decimal when
        // decimals are allowed and Integer when they are not. For example, a double callback
        // without decimals gets Integer.
        var entryFormat = (isPassword||_StringCallback!=null) ? ENumericEntryKind.String : withDecimalChar ? ENumericEntryKind.Decimal : ENumericEntryKind.Integer;

        // Only the first character of the culture's decimal separator is passed to the entry.
        _Entry = new NumericEntry(entryFormat, DecimalSeparator[0], MaxInputLength, string.Empty);
        _Entry.Start(initialValue);
        IsFirstInput = _Entry.IsFirstInput;

        UpdateDisplayValue();
    }

    void UpdateDisplayValue()
    {
        if (IsPassword && !string.IsNullOrEmpty(_InputValue))
        {
            // Digits become '*' while other characters stay visible, so "-1,5" displays as "-*,*".
            string maskedValue = "";
            foreach (char c in _InputValue)
                if (char.IsDigit(c))
                    maskedValue += "*";
                else
                    maskedValue += c;

            DisplayValue = maskedValue;
        }
        else
        {
            DisplayValue = _InputValue;
        }
    }

    [RelayCommand]
    void Char(string c)
    {
        // The minus key never inserts a character; it flips the sign of the whole entry.
        if (c == MinusChar)
        { //we toggle the sign of the number
            _Entry.ToggleSign();
        }
        else
        {
            _Entry.Press(c);
        }
        Refresh();
    }

    [RelayCommand]
    void ResetChar()
    {
        _Entry.Clear();
        Refresh();
    }

    [RelayCommand]
    void ToggleSign()
    {
        _Entry.ToggleSign();
        Refresh();
    }

    [RelayCommand]
    void BackSpaceChar()
    {
        _Entry.Backspace();
        Refresh();
    }

    private void Refresh()
    {
        // IsFirstInput is copied after every edit so the view can follow the entry's state.
        IsFirstInput = _Entry.IsFirstInput;
        UpdateDisplayValue();
    }

    [RelayCommand]
    void Valid()
    {
        if (_StringCallback != null)
        {
            _StringCallback.Invoke(true,_InputValue);
            return;
        }
        // The text is parsed with the current culture. Text that does not parse, such as an empty
        // entry, yields null but is still reported with true.
        double? value = double.TryParse(_InputValue, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out var entrydDouble)
            ? entrydDouble
            : null;
        // Only one of the two callbacks is ever set, so the double callback runs only when no
        // string callback exists.
        _Callback?.Invoke(true, value);
    }

    [RelayCommand]
    void Cancel()
    {
        // Cancel checks the callbacks in the same order as Valid and sends false with no value.
        if (_StringCallback != null)
        {
            _StringCallback.Invoke(false,null);
            return;
        }
        _Callback?.Invoke(false, null);
    }
}
