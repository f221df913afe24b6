/*
 * Backs a dialog for editing a customer name and picking a gender title from four fixed choices,
 * then hands the result to the caller. The constructor fills the choices, copies the initial
 * values and preselects the gender. The reset and backspace commands edit Name. Cancel or Valid
 * closes the dialog through the dialog service and only then invokes Callback with an accepted
 * flag, the name and the selected gender value.
 */
using Brimera.TechnicalServices;
using SelvoLio.Resources.Languages;
using CommunityToolkit.Maui.Markup;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Graphics.Text;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SelvoLio.ViewModels;

public partial class CustomerNameInputDialogModel : BaseViewModel
{
    readonly IDialogService _DialogService;
    IDialogService DialogService => _DialogService;

    [ObservableProperty]
    List<ChoiceItem> _Genders;

    [ObservableProperty]
    Thickness _DialogMargin;

    [ObservableProperty]
    ESystemKeyboardType _KeyboardType;

    [ObservableProperty]
    bool _IsFirstInput;

    [ObservableProperty]
    string _Message;

    [ObservableProperty]
    string _Name;

    [ObservableProperty]
    ChoiceItem _SelectedGender;

    [ObservableProperty]
    string _Title;
    /// <summary>
    /// Set as soon as Cancel or Valid starts and never cleared, so a second tap while the dialog is
    /// closing returns early and Callback runs at most once.
    /// </summary>
    bool _IsClosed = false;

    public CustomerNameInputDialogModel(IDialogService dialogService,
        string title,
        string message,
        string initialName,
        string initialGender,
        ESystemKeyboardType keyboardType,
        int? bottomMargin)
    {
        Genders = [
            new()
            {
                Value = string.Empty,
                Name = string.Empty,
            },
            new()
            {
                Value = AppRes.MisterShort,
                Name = AppRes.MisterShort,
            },
            new()
            {
                Value = AppRes.MadamShort,
                Name = AppRes.MadamShort,
            },
            new()
            {
                Value = AppRes.MadamAndMisterShort,
                Name = AppRes.MadamAndMisterShort,
            },
        ];

        _DialogService = dialogService;
        IsFirstInput = true;
        Title = title;
        Message = message;
        Name = initialName;
        KeyboardType = keyboardType;
        // Without a caller value the bottom margin is 380; passing 120 gives a margin of 10, 10,
        // 10, 120.
        DialogMargin = new Thickness(10, 10, 10, bottomMargin ?? 380);
        SelectGender(initialGender);
    }

    async void SelectGender(string genderValue)
    {
        // An initialGender that matches no choice's Value, null included, leaves SelectedGender
        // null, and GetGender then returns null.
        SelectedGender = Genders.FirstOrDefault(it => it.Value == genderValue);
        await Task.Delay(100);
    }

    private string? GetGender()
    {
        if(SelectedGender is null)
        {
            return null;
        }
        return SelectedGender.Value;
    }

    public Action<bool?, string, string?> Callback { get; set; }

    [RelayCommand]
    void ResetChar()
    {
        Name = string.Empty;
        IsFirstInput = false;
    }

    [RelayCommand]
    void BackSpaceChar()
    {
        if (!string.IsNullOrWhiteSpace(Name))
        {
            Name = Name.Remove(Name.Length - 1, 1);
        }
        IsFirstInput = false;
    }

    [RelayCommand]
    async Task Cancel()
    {
        if (_IsClosed)
        {
            // Close is processing
            return;
        }
        _IsClosed = true;

        await DialogService.CloseDialogAsync();
        // Callback runs after the close finishes and still receives the current name and gender,
        // with false as the accepted flag.
        Callback?.Invoke(false, Name, GetGender());
    }

    [RelayCommand]
    public async Task Valid()
    {
        if (_IsClosed)
        {
            // Close is processing
            return;
        }
        _IsClosed = true;

        await DialogService.CloseDialogAsync();
        Callback?.Invoke(true, Name, GetGender());
    }
}
