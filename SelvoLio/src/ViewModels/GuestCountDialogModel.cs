/*
 * Backs a numeric keypad dialog for a guest count. Key commands build the Value text, and Cancel
 * or Valid closes the dialog through the dialog service before calling Callback. IsFirstInput
 * makes the first key replace the initial value rather than append to it.
 */
using Brimera.TechnicalServices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SelvoLio.ViewModels;

public partial class GuestCountDialogModel
    : BaseViewModel
{
    readonly IDialogService _DialogService;
    IDialogService DialogService => _DialogService;

    [ObservableProperty]
    LayoutOptions _VerticalOptions;

    [ObservableProperty]
    bool _IsFirstInput = true;

    [ObservableProperty]
    string _Message;

    [ObservableProperty]
    string _Value;

    [ObservableProperty]
    string _Title;

    public GuestCountDialogModel(IDialogService dialogService,
        string title,
        string message,
        string initialValue)
    {
        _DialogService = dialogService;
        Title = title;
        Message = message;
        Value = initialValue;
        VerticalOptions = AppDialogPreferences.DialogVerticalOptions;
    }

    public Action<bool?, int?> Callback { get; set; }

    [RelayCommand]
    void Char(string c)
    {
        // With initial value "2", pressing 5 then 3 gives "5" and then "53".
        if (IsFirstInput)
        {
            Value = c;
            IsFirstInput = false;
            return;
        }
        Value += c;
        IsFirstInput = false;
    }

    [RelayCommand]
    void ResetChar()
    {
        Value = string.Empty;
        // Clearing the flag makes later keys append to the emptied text.
        IsFirstInput = false;
    }

    [RelayCommand]
    void BackSpaceChar()
    {
        if (!string.IsNullOrWhiteSpace(Value))
        {
            Value = Value.Remove(Value.Length - 1, 1);
        }
        IsFirstInput = false;
    }

    [RelayCommand]
    async Task Cancel()
    {
        await DialogService.CloseDialogAsync();
        Callback?.Invoke(false, null);
    }

    [RelayCommand]
    async Task Valid()
    {
        await DialogService.CloseDialogAsync();
        // Text that is empty or does not parse as an int, including a number too large for int, is
        // reported as 0.
        Callback?.Invoke(true, GetValueAsInt(0));
    }

    public int GetValueAsInt(int defaultValue)
    {
        if (int.TryParse(Value, out int n))
        {
            return n;
        }
        return defaultValue;
    }
}
