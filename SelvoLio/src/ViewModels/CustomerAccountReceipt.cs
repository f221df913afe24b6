namespace SelvoLio.ViewModels;

using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Logging;

/// <summary>
/// The offer to print the receipt of a customer account transaction, and the print
/// when the answer is yes. The register renders the receipt as printer commands; only
/// the printer's mechanics (TCP or USB) run here.
/// </summary>
public sealed class CustomerAccountReceipt
{
    private readonly PosOrderViewModel page;

    public CustomerAccountReceipt(PosOrderViewModel page)
    {
        this.page = page;
    }

    private SelvoLio.Views.ViewModelService ViewModelService => this.page.ViewModelService;

    // The smart UI's current language.
    private static bool French => BusinessContext.Current.CurrentLanguage == EAppLanguage.FR;

    /// <summary>The "TRANSACTION DONE / PRINT A RECEIPT?" overlay, then - on yes - the
    /// print through the active receipt printer.</summary>
    public async Task OfferAsync(string title, Guid salesOrderId)
    {
        // A null answer counts as no, so a dismissed overlay never prints.
        if ((await this.ViewModelService.ShowMessageBoxOverlayAsync(
                MessageBoxType.Confirm, title, French ? "TRANSACTION EFFECTUEE\nIMPRIMER UN RECU ?" : "TRANSACTION DONE\nPRINT A RECEIPT?",
                null, French ? "Oui" : "Yes", French ? "Non" : "No", this.page.PosAppearanceConfig.General.Palette)).GetValueOrDefault())
            await PrintAsync(title, salesOrderId);
    }

    /// <summary>The register renders the transaction report; the commands are sent to
    /// the receipt printer, over USB or TCP.</summary>
    private async Task PrintAsync(string title, Guid salesOrderId)
    {
        var printer = this.ViewModelService.SystemConfigurationStateService.GetReceiptPrinterSystemConfigurationStateManager();
        // The printer state is checked before the report is asked for, so an inactive printer
        // costs no call to the register.
        if (!printer.IsActive)
        {
            await ShowAsync(title, French
                ? "Aucune imprimante de tickets n'est active sur cette tablette : le reçu ne peut pas être imprimé ici."
                : "No receipt printer is active on this tablet: the receipt cannot be printed here.");
            return;
        }

        try
        {
            var report = await this.ViewModelService.CustomerAccountService.GetTransactionReportAsync(new CustomerTransactionReportRequest
                {
                    SalesOrderId = salesOrderId,
                    PrinterUserLogin = this.ViewModelService.UserService.GetCurrentUserLogin(),
                    PrinterPosMachineName = this.ViewModelService.PosMachineService.GetCurrentPosMachineName()
                });
            // An empty command array is treated like a failure, so nothing is sent to the printer
            // that has nothing to print.
            if (report is not { IsSuccess: true, Data.Commands: { Length: > 0 } commands })
            {
                await ShowAsync(title, report?.ErrorMessage ?? (French
                    ? "La caisse n'a pas rendu le reçu."
                    : "The register did not return the receipt."));
                return;
            }
            var peripheric = printer.Peripheric;
            // A missing USB printer name becomes an empty string rather than null; the TCP path
            // uses the stored address and port as they stand.
            var result = peripheric.IsUSBPrinter
                ? await this.ViewModelService.PrinterService.PrintUsbAsync(peripheric.USBPrinterName ?? string.Empty, commands)
                : await this.ViewModelService.PrinterService.PrintAsync(peripheric.Ip, peripheric.TcpIpPort, commands);
            // Only a non-success code is shown; a null result is left silent.
            if (result is { Code: not 0 } failed)
                await ShowAsync(title, failed.Message);
        }
        catch (Exception ex)
        {
            // Print failures are logged and shown but never thrown, so the transaction, already
            // done, is not reported as failed.
            this.ViewModelService.Logger.LogError(ex, nameof(CustomerAccountReceipt));
            await ShowAsync(title, ex.Message);
        }
    }

    private Task ShowAsync(string title, string message) =>
        this.ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, title, message, null, "OK");
}
