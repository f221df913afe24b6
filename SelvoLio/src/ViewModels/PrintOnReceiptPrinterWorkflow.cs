/*
 * Sends a list of text items to the device's receipt printer and offers a retry when printing
 * fails. Execute finishes at once on a null or empty list. Otherwise PrintStep picks one route, in
 * this order: the embedded Bluetooth printer when the setting asks for it, a configured USB
 * printer, an IP printer, or none. Items for the embedded printer are first refitted to its
 * 48-column width, and their commands come from PosReceiptEscPos. A failed print leads to
 * RetryStep, which either starts a fresh PrintStep or cancels, while the busy state is mirrored
 * onto the page throughout.
 */
using Brimera.Objects;
using Brimera.Objects.Services;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Logging;

namespace SelvoLio.ViewModels;

public class PrintOnReceiptPrinterWorkflow : BaseBusinessWorkFlow
{
    #region Properties

    public BaseBusinessPageViewModel PageViewModel { get; private set; }

    private List<TextItem> TextItems { get; set; }

    /// <summary>
    /// Result code meaning no printer is configured; it ends the workflow without the retry dialog.
    /// Embedded failures use code 1, so they do get the dialog.
    /// </summary>
    private const int NoPrinterCode = 3;

    public PrintOnReceiptPrinterWorkflow(List<TextItem> textItems, BaseBusinessPageViewModel pageViewModel)
        : base(pageViewModel.ViewModelService)
    {
        TextItems = textItems;
        PageViewModel = pageViewModel;
    }

    #endregion

    #region Execute

    protected override void Execute(Action<bool?> callback)
    {
        if (TextItems == null || TextItems.Count == 0)
        {
            FinalStep(callback);
            return;
        }

        FireAndForget.Forget(PrintStep(callback), callback, "Execute");
    }

    protected override void OnIsBusyChanged(bool isBusy)
    {
        base.OnIsBusyChanged(isBusy);
        if (isBusy)
        {
            // The message is copied only when the workflow becomes busy, while IsBusy is copied
            // both ways so that the page's busy state follows this workflow.
            PageViewModel.BusyMessage = BusyMessage;
        }
        PageViewModel.IsBusy = isBusy;
    }

    private async System.Threading.Tasks.Task PrintStep(Action<bool?> callback)
    {
        try
        {
            BusyMessage = "Impression en cours...";
            IsBusy = true;

            PosComPeripheric printer = ViewModelService.SystemConfigurationStateService
                .GetReceiptPrinterSystemConfigurationStateManager().Peripheric;
                
            bool useEmbedded = ViewModelService.SettingsService.UseEmbeddedPrinter;

            // Sur l'imprimante intégrée on vise un ruban 48 colonnes : on recoupe la police grand
            // corps et les lignes les plus larges, sinon elles débordent et coupent.
            List<TextItem> receiptItems = useEmbedded ? FitToInnerPrinter(TextItems) : TextItems;
            // Built on every route, including the embedded one, which prints other commands;
            // there, its length still goes to the log.
            string escPosStr = TextItemsEscPosHelper.GetEscPosCmds(receiptItems).ToString();

            string route;
            PrintResult result;
            if (useEmbedded)
            {
                // Imprimante intégrée : les commandes esc-pos sont construites par PosReceiptEscPos.
                route = $"Bluetooth '{ViewModelService.SettingsService.BluetoothPrinterName}'";
                result = await PrintEmbeddedAsync(PosReceiptEscPos.GetEscPosCmds(receiptItems));
            }
            else if (printer.IsUSBPrinter)
            {
                route = $"USB '{printer.USBPrinterName}'";
                result = await ViewModelService.PrinterService.PrintUsbAsync(printer.USBPrinterName ?? string.Empty, escPosStr);
            }
            else if (!string.IsNullOrWhiteSpace(printer.Ip))
            {
                route = $"IP {printer.Ip}:{printer.TcpIpPort}";
                result = await ViewModelService.PrinterService.PrintAsync(printer.Ip, printer.TcpIpPort, escPosStr);
            }
            else
            {
                // Aucune IP paramétrée : rien à émettre.
                route = "aucune imprimante";
                result = new PrintResult
                {
                    Code = NoPrinterCode,
                    Message = "Aucune imprimante ticket n'est paramétrée sur cet appareil."
                };
            }

            ViewModelService.Logger.LogInformation(
                "[Impression ticket] {Route} : {Length} caractères, code {Code} {Message}",
                route, escPosStr.Length, result.Code, result.Message);

            // Code 0 is success and NoPrinterCode cancels quietly. Any other code, e.g. 1 from
            // PrintEmbeddedAsync, starts the retry dialog without awaiting it here.
            if (result.Code == 0)
            {
                FinalStep(callback);
            }
            else if (result.Code == NoPrinterCode)
            {
                // Rien à émettre : pas de dialogue "réessayer".
                CancelStep(callback);
            }
            else
            {
                FireAndForget.Forget(RetryStep(callback, result.Message), callback, "PrintStep");
            }
        }
        catch (Exception ex)
        {
            // Busy is dropped before the retry dialog starts; the finally block sets it to false
            // again in every case.
            IsBusy = false;
            FireAndForget.Forget(RetryStep(callback, ex.Message), callback, "PrintStep");
        }
        finally
        {
            IsBusy = false;
        }
    }

    // Recoupe les items texte à la largeur de l'imprimante intégrée (48 colonnes).
    private static List<TextItem> FitToInnerPrinter(List<TextItem> textItems)
    {
        // Builds new items carrying the refitted text, so the TextItems list itself is not changed
        // and a retry refits from the original text.
        return textItems.Select(textItem => new TextItem(textItem)
        {
            Text = FitToInnerPrinter(textItem)
        }).ToList();
    }

    // Largeur de l'imprimante intégrée : 48 colonnes en police normale, 21 en grand corps.
    private const int InnerPrinterCharCount = 48;
    private const int InnerPrinterLargeCharCount = 21;

    /// <summary>
    /// Only PrintText items with text are changed. Left-aligned large text is fitted to 21 columns
    /// and large footers to 48; large text that is not left-aligned, and all other items, are
    /// returned as they are.
    /// </summary>
    private static string FitToInnerPrinter(TextItem textItem)
    {
        string text = textItem.Text;
        if (string.IsNullOrEmpty(text) || textItem.PrintItemType != EPrintItemType.PrintText)
        {
            return text;
        }

        // Texte agrandi aligné à gauche : on supprime les espaces de tête, puis on comprime
        // les doubles espaces tant que la ligne dépasse.
        if (textItem.FontSize is EFontSize.Large or EFontSize.DoubleHeight or EFontSize.DoubleWidth)
        {
            if (textItem.TextAlignment == ETextAlignment.Left)
            {
                // Strips no more leading spaces than the overflow: 25 characters with 8 leading
                // spaces gives min(4, 8) = 4, which leaves 21. A line of 21 characters or fewer
                // gives zero or less and keeps its spaces.
                int leadingSpaces = Math.Min(text.Length - InnerPrinterLargeCharCount, text.Length - text.TrimStart().Length);
                string line = RemoveDoubleSpaces(leadingSpaces > 0 ? text.Substring(leadingSpaces) : text, InnerPrinterLargeCharCount);
                // The escape prefix for DoubleHeight is added after fitting, so those lines come
                // out two characters longer than the limit used.
                return textItem.FontSize == EFontSize.DoubleHeight ? "\u001B2" + line : line;
            }
        }
        // Pieds de page agrandis : on comprime les doubles espaces au-delà de 48 colonnes.
        if (textItem.FontSize is EFontSize.LargeFooter or EFontSize.ExtraLargeFooter)
        {
            return RemoveDoubleSpaces(text, InnerPrinterCharCount);
        }

        return text;
    }

    private static string RemoveDoubleSpaces(string text, int maxLength)
    {
        // Each pass removes one space from the first double space: "A    B" with a limit of 4
        // becomes "A   B", then "A  B". When no double space is left, the text is returned even if
        // it is still too long.
        while (text.Length > maxLength)
        {
            int index = text.IndexOf("  ", StringComparison.Ordinal);
            if (index < 0) break;
            text = text.Remove(index, 1);
        }
        return text;
    }

    // L'impression Bluetooth est bloquante : on la sort du thread principal.
    private async System.Threading.Tasks.Task<PrintResult> PrintEmbeddedAsync(string escPosCommands)
    {
        // Permission is checked before any Bluetooth work; a refusal returns code 1, which the
        // caller answers with the retry dialog.
        if (!await ViewModelService.BlueToothPrinterService.RequestPermissionAsync())
        {
            // Pas de permission : l'imprimante intégrée est inutilisable.
            return new PrintResult { Code = 1, Message = "L'accès Bluetooth n'a pas été autorisé" };
        }

        try
        {
            await System.Threading.Tasks.Task.Run(() =>
            {
                string printerName = ViewModelService.SettingsService.BluetoothPrinterName;
                // An empty configured name uses GetPrinter() with no request; otherwise the
                // printer is looked up by that name.
                var printer = string.IsNullOrEmpty(printerName)
                    ? ViewModelService.BlueToothPrinterService.GetPrinter()
                    : ViewModelService.BlueToothPrinterService.GetPrinter(new GetPrinterRequest { PrinterName = printerName });

                printer.PrintStr(escPosCommands, string.Empty);
            });

            // Reaching this line means PrintStr returned without throwing, which is the only
            // success signal on this path.
            return new PrintResult();
        }
        catch (Exception ex)
        {
            return new PrintResult { Code = 1, Message = ex.Message };
        }
    }

    private async System.Threading.Tasks.Task RetryStep(Action<bool?> callback, string errorMessage)
    {
        ViewModelService.Logger.LogError("PrintWorkflow - PrintStep error: " + errorMessage);
        if (await ViewModelService.ShowMessageBoxOverlayAsync(
            MessageBoxType.Error,
            "Erreur d'impression",
            "Une erreur est survenue lors de l'impression.\nVoulez-vous réessayer ?",
            null,
            "Réessayer",
            "Non") == true)
        {
            // Starts a new PrintStep rather than resuming one, so the route, the fitting and the
            // busy state are all redone. Repeated failures show the dialog again until the user
            // answers no.
            FireAndForget.Forget(PrintStep(callback), callback, "RetryStep");
        }
        else
        {
            CancelStep(callback);
        }
    }

    #endregion
}
