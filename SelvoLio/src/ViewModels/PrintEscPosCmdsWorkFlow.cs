/*
 * Sends a block of raw text to a printer as ESC/POS commands and ends through the base class's
 * FinalStep or CancelStep. Execute runs SelectPrinterStep first, which may ask the user for an IP.
 * PrintStep starts only if that selection succeeds. After a failed print, PrintStep either retries
 * by itself after a delay or asks the user through RetryPrintConfirmStep, which loops back into
 * PrintStep. These steps pass callbacks along and share ErrorMessage, PrinterIP and
 * CurrentRetryNumber between calls.
 */
using Brimera.Objects.Services;
using Brimera.TechnicalServices;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using SelvoLio.Views.Settings.Printer;
using Microsoft.Extensions.Logging;
using static Brimera.TechnicalServices.PrinterService;

namespace SelvoLio.ViewModels;

public class PrintEscPosCmdsWorkFlow(ViewModelService viewModelService, BasePageViewModel viewModel, string printerIp, int printerPort, int printerType, string data, string usbPrinterName, bool isQuietMode = false, int autoRetryCount = 0, int autoRetryIntervalInMs = 1000) : WorkFlowBase(viewModelService)
{
    public string Data { get; private set; } = data;
    public BasePageViewModel ViewModel { get; private set; } = viewModel;
    public bool IsQuietMode { get; set; } = isQuietMode;

    /// <summary>
    /// Kept apart from PrinterIP so SelectPrinterStep decides whether to prompt from the value
    /// given at construction, while PrinterIP holds whatever the user enters.
    /// </summary>
    public string? InitialPrinterIP { get; set; } = printerIp;
    public string? PrinterIP { get; set; } = printerIp;
    public int PrinterPort { get; set; } = printerPort;
    public int PrinterType { get; set; } = printerType;
    public string? UsbPrinterName { get; set; } = usbPrinterName;

    public int AutoRetryCount { get; set; } = autoRetryCount;
    public int AutoRetryIntervalInMs { get; set; } = autoRetryIntervalInMs;

    /// <summary>
    /// Counts the automatic retries already made; it starts at 0 and nothing here resets it, so it
    /// carries over after a user-confirmed retry.
    /// </summary>
    public int CurrentRetryNumber { get; set; }

    public string? ErrorMessage { get; set; }

    protected override void Execute(Action<bool?> callback)
    {
        // Each step reports through a callback rather than a return value, so printing can only
        // start inside the selection callback; the outer callback also goes to
        // FireAndForget.Forget together with each task.
        FireAndForget.Forget(SelectPrinterStep(selectResult =>
        {
            if (selectResult)
            {
                FireAndForget.Forget(PrintStep(callback), callback);
            }
            else
            {
                CancelStep(callback);
            }
        }), callback);
    }

    private async Task SelectPrinterStep(Action<bool> callBack)
    {
        // Type 1 prints by USB printer name in PrintStep, so no IP is needed and selection
        // succeeds at once.
        if (PrinterType == 1)
        {
            callBack?.Invoke(true);
            return;
        }
        if (string.IsNullOrWhiteSpace(InitialPrinterIP))
        {
            // Prompts only when no IP was given up front; the field is prefilled with the current
            // PrinterIP, and a cancelled dialog or a blank entry reports false, which makes
            // Execute cancel.
            await ViewModelService.ShowEntryInputDialog(PrintersSettingsRes.Printer, PrintersSettingsRes.EnterTheIPOfPrinter, PrinterIP ?? string.Empty, ESystemKeyboardType.Text, (dialogResult, ip) =>
            {
                if (dialogResult == true && !string.IsNullOrWhiteSpace(ip))
                {
                    PrinterIP = ip;
                    callBack?.Invoke(true);
                }
                else
                {
                    callBack?.Invoke(false);
                }
            }, false);
        }
        else
        {
            callBack?.Invoke(true);
        }
    }

    private async Task PrintStep(Action<bool?> callback)
    {
        var escPos = new EscPos();
        // The text follows an Init command, and the whole command string goes out as a single
        // payload.
        escPos.Init();
        escPos.WriteRawText(Data);
        // In quiet mode the page's busy flag and message are left untouched.
        if (!IsQuietMode)
        {
            ViewModel.IsBusy = true;
            ViewModel.BusyMessage = AppRes.Printing;
        }
        PrintResult? printResult;
        if (PrinterType == 1)
        {
            printResult = await ViewModelService.PrinterService.PrintUsbAsync(UsbPrinterName ?? string.Empty, escPos.ToString());
        }
        else
        {
            printResult = await ViewModelService.PrinterService.PrintAsync(PrinterIP ?? NullPrinterIP, PrinterPort, escPos.ToString());
        }
        if (!IsQuietMode)
        {
            ViewModel.IsBusy = false;
        }
        if (printResult is not null)
        {
            if (printResult.Code == 0)
            {
                ErrorMessage = null;
                FinalStep(callback);
            }
            else
            {
                ErrorMessage = printResult.Message;
                // With AutoRetryCount 2 the counter goes 0, 1, 2, 3 across failures, so four
                // attempts are made before it exceeds the limit; after that, quiet mode logs a
                // warning and cancels, otherwise the user is asked.
                if (AutoRetryCount > 0)
                {
                    if (CurrentRetryNumber > AutoRetryCount)
                    {
                        if (IsQuietMode)
                        {
                            ErrorMessage = $"Auto retry count reached. {AutoRetryCount}";
                            ViewModelService.Logger.LogWarning(new Exception(ErrorMessage), ErrorMessage);
                            CancelStep(callback);
                        }
                        else
                        {
                            FireAndForget.Forget(RetryPrintConfirmStep(callback), callback);
                        }
                    }
                    else
                    {
                        CurrentRetryNumber++;
                        // The delay runs before the next attempt starts, and that new PrintStep is
                        // not awaited here.
                        await Task.Delay(AutoRetryIntervalInMs);
                        FireAndForget.Forget(PrintStep(callback), callback);
                    }
                }
                else
                {
                    // With automatic retry off, every failure goes straight to the user prompt.
                    FireAndForget.Forget(RetryPrintConfirmStep(callback), callback);
                }
            }
        }
        else
        {
            // A null result skips both retry paths and cancels with a fixed message.
            ErrorMessage = "Printing failed";
            CancelStep(callback, ErrorMessage);
        }
    }

    private async Task RetryPrintConfirmStep(Action<bool?> callback)
    {
        // The printer's error text appears below the retry question; choosing Ok reruns PrintStep
        // with the same callback, so the loop repeats for as long as the user keeps confirming.
        var retry = await ViewModelService.DisplayConfirmationAsync(AppRes.Confirm, AppRes.ConfirmRetry + "\n" + ErrorMessage, AppRes.Ok, AppRes.Cancel);
        if (retry)
        {
            FireAndForget.Forget(PrintStep(callback), callback);
        }
        else
        {
            CancelStep(callback);
        }
    }
}
