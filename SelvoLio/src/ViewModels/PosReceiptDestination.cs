using SelvoLio.Views;

namespace SelvoLio.ViewModels;

/// <summary>
/// Règles métier communes de destination des tickets clients.
/// </summary>
public static class PosReceiptDestination
{
    public static bool IsPad => false;

    /// <summary>
    /// Printing on the device needs no shared printer id and an embedded printer on the machine.
    /// </summary>
    public static bool PrintsOnDevice(ViewModelService viewModelService, string sharedPrinterId = null)
    {
        return string.IsNullOrEmpty(sharedPrinterId)
            && viewModelService.PosMachineService.UseEmbeddedPrinter;
    }

    /// <summary>
    /// Demande une configuration explicite sur Pad ; aucun choix annulé ne produit de repli silencieux.
    /// </summary>
    public static async Task<string> ChooseSharedPrinterAsync(BaseBusinessPageViewModel pageViewModel)
    {
        // IsPad is always false here, so this always returns an empty id without prompting.
        if (!IsPad)
            return string.Empty;

        var workflow = new SelectReceiptPrinterWorkflow(pageViewModel);
        // A cancelled choice returns null, distinct from the empty string of a confirmed choice
        // without a printer.
        return await workflow.RunAsync() ? workflow.SharedPrinterId ?? string.Empty : null;
    }

    public static bool ServerPrints(ViewModelService viewModelService, string sharedPrinterId)
    {
        // Always false while IsPad is false.
        return IsPad && !PrintsOnDevice(viewModelService, sharedPrinterId);
    }
}
