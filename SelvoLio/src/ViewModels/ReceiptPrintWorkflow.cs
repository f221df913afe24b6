/*
 * Prints a receipt either to a configured network or USB receipt printer, or to an embedded
 * Bluetooth printer. The content is either a ready ESC/POS command string or a list of text items
 * converted to ESC/POS. Execute checks the POS license, then starts PrintStep without awaiting it.
 * PrintStep runs RunTask and then calls FinalStep. Both print paths set IsBusy while working and
 * send failures through Fail, which logs a warning and, if enabled, shows a dialog.
 */
using System.Runtime.CompilerServices;
using Brimera.Objects;
using Brimera.Objects.ApiClient;
using Brimera.Objects.Services;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using SelvoLio.Services;
using SelvoLio.Views;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using SelvoLio.Resources;
using Microsoft.Extensions.Logging;
using Console = System.Diagnostics.Debug;

namespace SelvoLio.ViewModels;

public partial class ReceiptPrintWorkflow : BaseBusinessWorkFlow
{
    /// <summary>
    /// Set from showErrors; when false, failures are only logged and the user sees no dialog.
    /// </summary>
    private bool _displayErrors;
    /// <summary>
    /// When non-null, this string is printed as is in both print paths, instead of converting
    /// TextItems.
    /// </summary>
    private readonly string? _EscPosCommands;
    private async Task Fail(string message)
    {
        ViewModelService.Logger.LogWarning("Impression du ticket impossible : {Message}", message);
        if (_displayErrors)
        {
            await ViewModelService.ShowInfoDialog(message ?? string.Empty, "Erreur", "Ok", null);
        }
    }

    public ReceiptPrintWorkflow(List<TextItem> textItems, BaseBusinessPageViewModel viewModel, bool showErrors = true) : base(viewModel.ViewModelService)
    {
        TextItems = textItems;
        ViewModel = viewModel;
        _displayErrors = showErrors;
    }

    /// <summary>
    /// TextItems is set to an empty list, so the command string is the only content printed.
    /// </summary>
    public ReceiptPrintWorkflow(string escPosCommands, BaseBusinessPageViewModel viewModel, bool showErrors = true) : this(new List<TextItem>(), viewModel, showErrors)
    {
        _EscPosCommands = escPosCommands;
    }

    public BaseBusinessPageViewModel ViewModel { get; private set; }

    private List<TextItem> TextItems { get; set; }

    protected override void Execute(Action<bool?> callback)
    {
        if (!ViewModelService.PosMachineService.IsValid())
        {
            CancelStep(callback, "Licence invalide");
            return;
        }
        // Execute returns before printing finishes; FinalStep is reached only through PrintStep.
        FireAndForget.Forget(PrintStep(callback), callback, nameof(Execute));
    }

    private async Task PrintStep(Action<bool?> callback)
    {
        await RunTask();
        // RunTask's result is not checked, so FinalStep runs after both successful and failed
        // prints.
        FinalStep(callback);
    }

    private async Task<bool> StandardPrint(List<TextItem> textItems, PosComPeripheric peripheric)
    {
        // Having nothing to print counts as success, and the printer and IsBusy are left
        // untouched.
        if (_EscPosCommands == null && (textItems == null || textItems.Count == 0))
        {
            return true;
        }
        IsBusy = true;
        try
        {
            var escPos = _EscPosCommands ?? TextItemsEscPosHelper.GetEscPosCmds(textItems).ToString();
            PrintResult result;
            if (peripheric.IsUSBPrinter)
            {
                result = await ViewModelService.PrinterService.PrintUsbAsync(peripheric.USBPrinterName ?? string.Empty, escPos);
            }
            else
            {
                result = await ViewModelService.PrinterService.PrintAsync(peripheric.Ip, peripheric.TcpIpPort, escPos);
            }
            // A null result or a code of 0 is treated as success; any other code is reported with
            // its message.
            if (result != null && result.Code != 0)
            {
                await Fail(result.Message);
                return false;
            }
            return true;
        }
        catch (Exception exception)
        {
            await Fail(exception.Message);
            return false;
        }
        finally
        {
            // Resets IsBusy on every exit from the try, including after Fail has been awaited.
            IsBusy = false;
        }
    }

    private async Task<bool> EmbeddedPrint(List<TextItem> textItems)
    {
        if (_EscPosCommands == null && (textItems == null || textItems.Count == 0))
        {
            return true;
        }
        // If embedded printing is disabled, only a pad reports an error; other devices skip
        // printing and return success.
        if (!ViewModelService.SettingsService.UseEmbeddedPrinter)
        {
            // Aucune imprimante intégrée n'est activée. Si l'appareil a une imprimante intégrée totem alors on affiche une erreur sinon on sort normalement
            if (PosReceiptDestination.IsPad)
            {
                await Fail("Aucune imprimante intégrée active");
                return false;
            }
            return true;
        }
        IsBusy = true;
        var granted = await ViewModelService.BlueToothPrinterService.RequestPermissionAsync();
        if (!granted)
        {
            // Each early return before the last try resets IsBusy itself, because these returns
            // are not covered by a finally.
            IsBusy = false;
            await Fail("Merci d'autoriser l'accès Bluetooth pour utiliser l'imprimante");
            return false;
        }
        IEmbeddedPrinter printer;
        try
        {
            printer = await GetPrinter();
        }
        catch (Exception exception)
        {
            IsBusy = false;
            await Fail(exception.Message);
            return false;
        }
        if (printer == null)
        {
            IsBusy = false;
            await Fail("L'imprimante est indisponible");
            return false;
        }
        try
        {
            // Unlike StandardPrint, this path builds its commands with PosReceiptEscPos rather
            // than TextItemsEscPosHelper.
            printer.PrintStr(_EscPosCommands ?? PosReceiptEscPos.GetEscPosCmds(textItems), string.Empty);
            return true;
        }
        catch (Exception exception)
        {
            await Fail(exception.Message);
            return false;
        }
        finally
        {
            IsBusy = false;
        }
    }

    private Task<IEmbeddedPrinter> GetPrinter()
    {
        // The printer lookup runs on a thread-pool thread; any exception it throws surfaces at the
        // await in EmbeddedPrint and is reported there.
        return Task.Run(delegate
        {
            // L'imprimante bluetooth a été choisie dans les paramètres
            var printerName = ViewModelService.SettingsService.BluetoothPrinterName;
            // If no printer name is configured (null or empty), the lookup takes the printer from
            // the parameterless overload.
            return string.IsNullOrEmpty(printerName)
                ? ViewModelService.BlueToothPrinterService.GetPrinter()
                : ViewModelService.BlueToothPrinterService.GetPrinter(new GetPrinterRequest { PrinterName = printerName });
        });
    }

    public Task<bool> RunTask()
    {
        var receiptPrinterConfiguration = ViewModelService.SystemConfigurationStateService.GetReceiptPrinterSystemConfigurationStateManager();
        // Example: an active configuration on a non-pad device goes to StandardPrint with its
        // peripheric; an inactive configuration, or any pad, goes to EmbeddedPrint.
        return receiptPrinterConfiguration.IsActive && !PosReceiptDestination.IsPad
            ? StandardPrint(TextItems, receiptPrinterConfiguration.Peripheric)
            : EmbeddedPrint(TextItems);
    }
}
