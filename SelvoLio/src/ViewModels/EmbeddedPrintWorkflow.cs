/*
 * Prints a list of receipt text items, either on the active receipt printer peripheral over USB or
 * TCP/IP, or on a Bluetooth embedded printer. Execute first checks the license, then prints, then
 * calls FinalStep. RunTask makes the same printer choice without the license check or step
 * callbacks. Print errors are shown in dialogs and not rethrown, so neither entry point tells its
 * caller whether printing succeeded.
 */
namespace SelvoLio.ViewModels;

using Brimera.Objects;
using Brimera.TechnicalServices;
using Brimera.Objects.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using Brimera.Objects.Services.BusinessServices;

public class EmbeddedPrintWorkflow : BaseBusinessWorkFlow
{
    #region Constructeur
    public BaseBusinessPageViewModel ViewModel { get; private set; }

    private List<TextItem> TextItems { get; set; }

    public EmbeddedPrintWorkflow(List<TextItem> textItems, BaseBusinessPageViewModel viewModel)
        : base(viewModel.ViewModelService)
    {
        TextItems = textItems;
        ViewModel = viewModel;
    }

    #endregion

    protected override void Execute(Action<bool?> callback)
    {
        // An invalid license cancels the step with a message, and nothing is printed.
        if (!(ViewModelService.PosMachineService.IsValid()))
        {
            CancelStep(callback, "Licence invalide");
            return;
        }

        FireAndForget.Forget(PrintStep(callback), callback);
    }

    async Task PrintStep(Action<bool?> callback)
    {
        ReceiptPrinterSystemConfigurationStateManager stateManager = ViewModelService.SystemConfigurationStateService.GetReceiptPrinterSystemConfigurationStateManager();

        // An active receipt printer configuration takes priority. Otherwise printing falls back to
        // the embedded printer.
        if (stateManager.IsActive)
        {
            await StandardPrint(TextItems, stateManager.Peripheric);
        }
        else
        {
            await EmbeddedPrint(TextItems);
        }

        // FinalStep is reached after either path even when printing failed, because both paths
        // handle their own errors.
        FinalStep(callback);
    }

    async Task StandardPrint(List<TextItem> textItems, PosComPeripheric peripheric)
    {
        // An empty or null list does nothing and leaves IsBusy untouched.
        if (textItems == null || textItems.Count == 0) return;

        IsBusy = true;

        try
        {
            EscPos escPos = TextItemsEscPosHelper.GetEscPosCmds(textItems);

            PrintResult printResult;

            if (peripheric.IsUSBPrinter)
            {
                // A null USB printer name is passed as an empty string. Non-USB peripherals are
                // addressed by IP and TCP port.
                printResult = await ViewModelService.PrinterService.PrintUsbAsync(peripheric.USBPrinterName ?? string.Empty, escPos.ToString());
            }
            else
            {
                printResult = await ViewModelService.PrinterService.PrintAsync(peripheric.Ip, peripheric.TcpIpPort, escPos.ToString());
            }

            // A nonzero Code shows the printer's message. A null result shows nothing.
            if (printResult != null && printResult.Code != 0)
            {
                await ViewModelService.ShowInfoDialog(printResult.Message, "Erreur");
            }

        }
        catch (Exception ex)
        {
            await ViewModelService.ShowInfoDialog(ex.Message, "Erreur");
        }
        finally
        {
            IsBusy = false;
        }
    }

    async Task EmbeddedPrint(List<TextItem> textItems)
    {
        // The embedded path also requires the UseEmbeddedPrinter setting. Without it, the method
        // returns silently.
        if (textItems == null || textItems.Count == 0 || !ViewModelService.SettingsService.UseEmbeddedPrinter) return;

        IsBusy = true;

        if (!await ViewModelService.BlueToothPrinterService.RequestPermissionAsync())
        {
            // IsBusy is cleared before each error dialog so the page is not left blocked behind
            // it.
            IsBusy = false;
            await ViewModelService.ShowInfoDialog("Merci d'autoriser l'accès Bluetooth pour utiliser l'imprimante", "Erreur");
            return;
        }

        IEmbeddedPrinter printer;

        try
        {
            printer = await GetPrinter();
        }
        catch (Exception ex)
        {
            IsBusy = false;

            await ViewModelService.ShowInfoDialog(ex.Message, "Erreur");

            return;
        }

        if (printer == null)
        {
            IsBusy = false;
            await ViewModelService.ShowInfoDialog("L'imprimante est indisponible", "Erreur");

            return;
        }

        try
        {
            // This path builds its commands with PosReceiptEscPos rather than the
            // TextItemsEscPosHelper used for peripherals.
            printer.PrintStr(PosReceiptEscPos.GetEscPosCmds(textItems), string.Empty);
        }
        catch (Exception ex)
        {
            await ViewModelService.ShowInfoDialog(ex.Message, "Erreur");
        }
        finally
        {
            IsBusy = false;
        }
    }

    Task<IEmbeddedPrinter> GetPrinter()
    {
        // The printer lookup runs on the thread pool. With no configured Bluetooth name, the
        // parameterless lookup is used. Exceptions reach the caller through the awaited task and
        // its catch.
        return Task.Run(() =>
        {
            string printerName = ViewModelService.SettingsService.BluetoothPrinterName;

            if (string.IsNullOrEmpty(printerName))
            {
                return ViewModelService.BlueToothPrinterService.GetPrinter();
            }

            return ViewModelService.BlueToothPrinterService.GetPrinter(new GetPrinterRequest()
            {
                PrinterName = printerName
            });
        });
    }

    /// <summary>
    /// Unlike Execute, RunTask skips the license check and FinalStep, and completes when printing
    /// ends.
    /// </summary>
    public Task RunTask()
    {
        ReceiptPrinterSystemConfigurationStateManager stateManager = ViewModelService.SystemConfigurationStateService.GetReceiptPrinterSystemConfigurationStateManager();
         
        if (stateManager.IsActive)
        {
            return StandardPrint(TextItems, stateManager.Peripheric);
        }
        return EmbeddedPrint(TextItems);
    }
}
