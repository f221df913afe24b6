/*
 * Backs a dialog that shows a TextItemsModel with a title and message. The user can print its text
 * items to the receipt printer or confirm or cancel, and the choice goes to a callback. The
 * constructor reads the receipt printer peripheral from the system configuration state service.
 * Print turns the text items into ESC/POS commands and passes them, with that peripheral's
 * connection settings, to a print workflow. When the workflow reports back, the options panel is
 * hidden.
 */
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using System;
using Brimera.Objects;
using Brimera.Objects.Services;

namespace SelvoLio.ViewModels;

public partial class TextItemsDialogModel : BasePageViewModel
{
    private readonly SelvoLio.Views.ViewModelService _ViewModelService;
    
    private SelvoLio.Views.ViewModelService ViewModelService => _ViewModelService;

    [ObservableProperty]
    private PosComPeripheric _EscPosPrinter;

    [ObservableProperty]
    private LayoutOptions _VerticalOptions;
    
    [ObservableProperty]
    private string _Title;
    
    [ObservableProperty]
    private string _Message;

    [ObservableProperty]
    private TextItemsModel _TextItemsModel;

    [ObservableProperty]
    private bool _OptionsVisible;

    /// <summary>
    /// Plain property with no change notification, set from the constructor argument, which
    /// defaults to true.
    /// </summary>
    public bool OptionsEnabled { get; set; } = true;

    public TextItemsDialogModel(SelvoLio.Views.ViewModelService viewModelService, string title, string message, TextItemsModel textItemsModel, bool optionsEnabled = true)
    {
        OptionsEnabled = optionsEnabled;
        _ViewModelService = viewModelService;
        _Title = title;
        _Message = message;
        _TextItemsModel = textItemsModel;
        _VerticalOptions = AppDialogPreferences.DialogVerticalOptions;
        
        // Print reads this peripheral's Ip, TcpIpPort, PrinterType and USBPrinterName.
        _EscPosPrinter = ViewModelService.SystemConfigurationStateService.GetReceiptPrinterSystemConfigurationStateManager().Peripheric;
    }

    public override void Loaded()
    {
        base.Loaded();
    }

    public Action<bool?> Callback { get; internal set; }
    
    [RelayCommand]
    void Options()
    {
        // Each call flips the options panel between shown and hidden.
        OptionsVisible = !OptionsVisible;
    }
    
    [RelayCommand]
    void Print()
    {
        string cdmEscPos = TextItemsEscPosHelper.GetEscPosCmds(TextItemsModel.TextItems).ToString();

        PrintEscPosCmdsWorkFlow printEscPosCmdsWorkFlow = new PrintEscPosCmdsWorkFlow(
            ViewModelService,
            this,
            EscPosPrinter.Ip,
            EscPosPrinter.TcpIpPort,
            EscPosPrinter.PrinterType,
            cdmEscPos,
            EscPosPrinter.USBPrinterName,
            false,
            0,
            1000);

        printEscPosCmdsWorkFlow.Run(result =>
        {
            // Hides the options panel whatever result the workflow returns.
            OptionsVisible = false;
        });
    }

    [RelayCommand]
    void Valid()
    {
        // CloseDialogAsync is not awaited, so Callback can run while the dialog is still closing.
        ViewModelService.CloseDialogAsync();
        Callback?.Invoke(true);
    }

    [RelayCommand]
    void Cancel()
    {
        ViewModelService.CloseDialogAsync();
        // Reports false through the same unawaited close, then invokes the callback when one is
        // set.
        Callback?.Invoke(false);
    }
}
