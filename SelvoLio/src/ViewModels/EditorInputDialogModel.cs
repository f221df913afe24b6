/*
 * Holds the state of a modal text-input dialog and reports how it ended. The constructor fills the
 * bound title, message, starting value, keyboard type and margin. The reset and backspace commands
 * edit Value and clear IsFirstInput. Cancel or Valid closes the dialog through the injected
 * service, then passes false or true with the current Value to Callback.
 */
using Brimera.TechnicalServices;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels;
public partial class EditorInputDialogModel : BaseViewModel
{
    private readonly IDialogService _DialogService;
    #region properties

    [ObservableProperty]
    public Thickness _DialogMargin;

    [ObservableProperty]
    private ESystemKeyboardType _KeyboardType;

    [ObservableProperty]
    private string _Message;

    [ObservableProperty]
    private string _Value;

    [ObservableProperty]
    private string _Title;

    [ObservableProperty]
    private bool _IsFirstInput = true;

    private bool _IsClosed;
    private IDialogService DialogService => _DialogService;

    #endregion
    #region Constructor

    public EditorInputDialogModel(IDialogService dialogService, string title, string message, string initialValue, ESystemKeyboardType keyboardType, int? bottomMargin)
    {
        _DialogService = dialogService;
        IsFirstInput = true;
        Title = title;
        Message = message;
        Value = initialValue;
        KeyboardType = keyboardType;
        // A null bottomMargin falls back to 380; the other three sides stay at 10.
        DialogMargin = new Thickness(top: 10, left: 10, right: 10, bottom: bottomMargin ?? 380);
    }

    #endregion

    #region Callback

    public Action<bool?, string> Callback { get; set; }

    #endregion
    #region command

    [RelayCommand]
    private void ResetChar()
    {
        Value = string.Empty;
        IsFirstInput = false;
    }

    [RelayCommand]
    private void BackSpaceChar()
    {
        // A value of only spaces is left unchanged; otherwise the last character is dropped, so
        // "abc" becomes "ab".
        if (!string.IsNullOrWhiteSpace(Value))
        {
            Value = Value.Remove(Value.Length - 1, 1);
        }
        IsFirstInput = false;
    }

    [RelayCommand()]
    private async Task Cancel()
    {
        if (_IsClosed) return;
        // Set before the await, so a second Cancel or Valid during closing returns at once rather
        // than closing again or calling Callback twice.
        _IsClosed = true;
        await DialogService.CloseDialogAsync();
        Callback?.Invoke(false, Value);
    }

    [RelayCommand()]
    public async Task Valid()
    {
        if (_IsClosed) return;
        _IsClosed = true;
        await _DialogService.CloseDialogAsync();
        Callback?.Invoke(true, Value);
    }

    #endregion
}
