/*
 * Backs a modal single-line input dialog that can mask its text as a password. The constructor
 * fills the bound title, message, starting value, keyboard type, masking flag and margin. Reset
 * and backspace edit Value and clear IsFirstInput. Cancel or Valid closes the dialog through the
 * injected service, then hands false or true and the text to Callback. A shared closed flag lets
 * only the first of the two through.
 */
using Brimera.TechnicalServices;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels;
public partial class EntryInputDialogModel : BaseViewModel
{
    private readonly IDialogService _DialogService;
    #region properties

    [ObservableProperty]
    private Thickness _DialogMargin;

    [ObservableProperty]
    private ESystemKeyboardType _KeyboardType;

    [ObservableProperty]
    private bool _IsPassword;

    [ObservableProperty]
    private bool _IsFirstInput;

    [ObservableProperty]
    private string _Message;

    [ObservableProperty]
    private string _Value;

    [ObservableProperty]
    private string _Title;

    /// <summary>
    /// Shared by Cancel and Valid so that only one of them ever closes the dialog and reports a
    /// result.
    /// </summary>
    private bool _IsClosed;
    private IDialogService DialogService => _DialogService;

    #endregion
    #region Constructor

    public EntryInputDialogModel(IDialogService dialogService, string title, string message, string initialValue, ESystemKeyboardType keyboardType, int? bottomMargin, bool isPassword)
    {
        _DialogService = dialogService;
        IsFirstInput = true;
        Title = title;
        Message = message;
        Value = initialValue;
        KeyboardType = keyboardType;
        IsPassword = isPassword;
        // Without a bottomMargin the dialog gets 380 at the bottom and 10 elsewhere.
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
        // Whitespace-only text is kept as it is; "ab" would become "a".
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
        _IsClosed = true;
        await DialogService.CloseDialogAsync();
        // Callback runs only after the close has completed, and gets false with whatever text was
        // typed.
        Callback?.Invoke(false, _Value);
    }

    [RelayCommand()]
    public async Task Valid()
    {
        if (_IsClosed) return;
        _IsClosed = true;
        await _DialogService.CloseDialogAsync();
        Callback?.Invoke(true, _Value);
    }

    #endregion
}
