/*
 * Drives an on-screen keypad dialog that edits a text value and hands the result to a callback.
 * Key commands edit Value. IsFirstInput makes the first key press replace the initial value
 * instead of appending to it, and every command clears that flag. Cancel and Valid first await the
 * dialog close through the dialog service, then pass false or true and the current Value to
 * Callback, which the caller sets after construction.
 */
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Maui.Controls;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SelvoLio.ViewModels;

public partial class TableNameDialogModel : BaseViewModel
{
    private readonly Brimera.TechnicalServices.IDialogService _DialogService;

    private Brimera.TechnicalServices.IDialogService DialogService => _DialogService;

    public TableNameDialogModel(Brimera.TechnicalServices.IDialogService dialogService, string title, string message, string initialValue)
    {
        _DialogService = dialogService;
        _Title = title;
        _Message = message;
        _Value = initialValue;
        _VerticalOptions = AppDialogPreferences.DialogVerticalOptions;
    }

    public Action<bool?, string> Callback { get; set; }

    [ObservableProperty]
    private LayoutOptions _VerticalOptions;

    /// <summary>
    /// Starts true so that the first key press overwrites the initial value passed to the
    /// constructor.
    /// </summary>
    [ObservableProperty]
    private bool _IsFirstInput = true;

    [ObservableProperty]
    private string _Message;

    [ObservableProperty]
    private string _Value;

    [ObservableProperty]
    private string _Title;

    [RelayCommand]
    void Char(string c)
    {
        // Example: with initial value "12", pressing "7" and then "3" gives "7" and then "73".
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
        // Clearing counts as input, so later keys append to the empty value.
        IsFirstInput = false;
    }

    [RelayCommand]    
    void BackSpaceChar()
    {
        // Removes the last character only when Value is not null, empty or only whitespace, e.g.
        // "T12" becomes "T1".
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
        // Runs only after the close completes and is skipped when no callback is set.
        Callback?.Invoke(false, Value);
    }

    [RelayCommand]
    async Task Valid()
    {
        await DialogService.CloseDialogAsync();
        Callback?.Invoke(true, Value);
    }
}
