/*
 * Backs an overlay that shows a title, a message and a set of text items, and closes through a
 * callback with true or false. The Options command toggles a panel. Print turns the text items
 * into ESC/POS commands and sends them to the receipt printer, using that printer's IP, port, type
 * and USB name. When the print workflow finishes, the panel is hidden.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Brimera.Objects;
using Brimera.Objects.Services;
using Brimera.Objects.UIConfig;
using SelvoLio.Services;
using SelvoLio.Views;

namespace SelvoLio.ViewModels;

public partial class TextItemsOverlayViewModel : BasePageViewModel
{
    private readonly ViewModelService _ViewModelService;
    private readonly Action<bool?>     _Callback;

    [ObservableProperty] private PosComPeripheric _EscPosPrinter;
    [ObservableProperty] private string _Title;
    [ObservableProperty] private string _Message;
    [ObservableProperty] private TextItemsModel _TextItemsModel;
    [ObservableProperty] private bool _OptionsVisible = false;

    private ViewModelService ViewModelService => _ViewModelService;

    public ColorPalette ColorPalette { get; }
    public bool OptionsEnabled { get; }

    public TextItemsOverlayViewModel(
            ViewModelService viewModelService,
            string title,
            string message,
            TextItemsModel textItemsModel,
            Action<bool?> callback,
            bool optionsEnabled = true,
            ColorPalette? colorPalette = null
    )
    {
        _ViewModelService       = viewModelService;
        _Callback               = callback;
        ColorPalette            = colorPalette ?? AppPalette.Current;
        OptionsEnabled         = optionsEnabled;
        _Title                  = title;
        _Message                = message;
        _TextItemsModel         = textItemsModel;
        // The printer is read once from the receipt printer configuration, so later configuration
        // changes do not reach this instance.
        _EscPosPrinter           = ViewModelService.SystemConfigurationStateService.GetReceiptPrinterSystemConfigurationStateManager().Peripheric;
    }

    #region Commands
    [RelayCommand] private void Options()
    {
        OptionsVisible = !OptionsVisible;
    }

    [RelayCommand] private void Print()
    {
        // The text items are serialized to an ESC/POS command string.
        string             DataEscPosCmds       = TextItemsEscPosHelper.GetEscPosCmds(TextItemsModel.TextItems).ToString();
        PrintEscPosCmdsWorkFlow PrintEscPosCmdsWorkFlow = new PrintEscPosCmdsWorkFlow(ViewModelService, this, EscPosPrinter.Ip, EscPosPrinter.TcpIpPort, EscPosPrinter.PrinterType, DataEscPosCmds, EscPosPrinter.USBPrinterName);
        PrintEscPosCmdsWorkFlow.Run((result) =>
        {
            // The panel closes whatever the print result is.
            OptionsVisible = false;
        });
    }

    [RelayCommand] private void Valid()
    {
        // Only true or false is ever passed from here; null never is.
        _Callback(true);
    }

    [RelayCommand] private void Cancel()
    {
        _Callback(false);
    }
    #endregion
}
