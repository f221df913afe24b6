using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Brimera.TechnicalServices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;

namespace SelvoLio.ViewModels;

/// <summary>Model of ChoiceDialog: one item picked from a grid, as ChoiceOverlayViewModel does for the overlay.</summary>
public partial class ChoiceDialogModel : BaseViewModel
{
    readonly IDialogService _DialogService;

    [ObservableProperty]
    private LayoutOptions _VerticalOptions;

    [ObservableProperty]
    private string _Title;

    [ObservableProperty]
    private string _Message;

    [ObservableProperty]
    private ObservableCollection<ChoiceItem> _ChoiceItems = new();

    [ObservableProperty]
    private int _ColumnCount;

    [ObservableProperty]
    private ChoiceItem _Value;

    /// <summary>Set by the dialog page; true with the item picked, false with null on cancel.</summary>
    public Action<bool?, ChoiceItem> Callback { get; set; }

    public ChoiceDialogModel(IDialogService dialogService, string title, string message, string initialValue,
        IEnumerable<ChoiceItem> choiceItems, int columnCount)
    {
        _DialogService = dialogService;
        Title = title;
        Message = message;
        ColumnCount = columnCount;
        ChoiceItems = new ObservableCollection<ChoiceItem>(choiceItems);
        VerticalOptions = AppDialogPreferences.DialogVerticalOptions;
        // The initial value preselects the first item with that Value.
        if (!string.IsNullOrEmpty(initialValue))
            Value = ChoiceItems.FirstOrDefault(it => it.Value == initialValue);
    }

    [RelayCommand]
    private async Task Selected(ChoiceItem value)
    {
        // A tap confirms at once; the dialog is closed before the callback runs.
        Value = value;
        await _DialogService.CloseDialogAsync();
        Callback?.Invoke(true, Value);
    }

    [RelayCommand]
    private async Task Cancel()
    {
        await _DialogService.CloseDialogAsync();
        Callback?.Invoke(false, null);
    }
}
