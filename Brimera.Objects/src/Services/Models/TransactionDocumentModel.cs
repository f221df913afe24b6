/*
 * Base for printed transaction receipts: derived constructors call WriteHeader, append their own
 * lines to LineItems, then call WriteFooter, and ToTextItems turns the result into text. The
 * header shows when, by whom and where the order was taken, while the footer shows who printed it,
 * when and on which machine.
 */
namespace Brimera.Objects.Services.Models;

public class TransactionDocumentModel : ReportModelBase
{
    /// <summary>
    /// Adds no lines; all content comes from the derived constructor.
    /// </summary>
    public TransactionDocumentModel(SalesOrder salesOrder, List<SalesOrderPayment> salesOrderPayments, string printerUserLogin, string printerPosMachineName)
    {

    }

    protected virtual void WriteFooter(SalesOrder salesOrder, string printerUserLogin, string printerPosMachineName)
    {
        LineItems.Add(new TextLineItem($"IMPRIME PAR : {printerUserLogin}", ETextAlignment.Left, EFontSize.Normal,
            EFontWeight.Normal, EFontStyle.Normal, false, 0, 0, false));

        // Uses the current clock at print time, not the order's ActualDate shown in the header.
        LineItems.Add(new TextLineItem($"LE {DateTime.Now:dd/MM/yyyy} A {DateTime.Now:HH:mm:ss}", ETextAlignment.Left, EFontSize.Normal,
            EFontWeight.Normal, EFontStyle.Normal, false, 0, 0, false));

        LineItems.Add(new TextLineItem($"TPV : {printerPosMachineName}", ETextAlignment.Left, EFontSize.Normal,
            EFontWeight.Normal, EFontStyle.Normal, false, 0, 0, false));

        LineItems.Add(new LineWithMinusLineItem());

        // Closing line after a rule marks the slip as not valid for collecting payment.
        LineItems.Add(new TextLineItem("JUSTIFICATIF NON VALABLE POUR ENCAISSEMENT", ETextAlignment.Center, EFontSize.Normal,
            EFontWeight.Normal, EFontStyle.Normal, false, 0, 0, false));
    }

    /// <summary>
    /// Virtual, so a derived receipt can replace the header; the advance and gift card receipts
    /// call it first.
    /// </summary>
    protected virtual void WriteHeader(SalesOrder salesOrder)
    {
        LineItems.Add(new TextLineItem($"LE {salesOrder.ActualDate:dd/MM/yyyy} A {salesOrder.ActualDate:HH:mm:ss}", ETextAlignment.Left,
            EFontSize.Normal,
            EFontWeight.Normal, EFontStyle.Normal, false, 0, 0, false));

        LineItems.Add(new TextLineItem($"PAR : {salesOrder.ActualUserLogin}", ETextAlignment.Left, EFontSize.Normal,
            EFontWeight.Normal, EFontStyle.Normal, false, 0, 0, false));

        LineItems.Add(new TextLineItem($"TPV : {salesOrder.ActualPosMachineName}", ETextAlignment.Left, EFontSize.Normal,
            EFontWeight.Normal, EFontStyle.Normal, false, 0, 0, false));

        LineItems.Add(new TextLineItem($"REF No : {salesOrder.ReceiptNumber}", ETextAlignment.Left, EFontSize.Normal,
            EFontWeight.Normal, EFontStyle.Normal, false, 0, 0, false));
    }

    /// <summary>
    /// Prepends one empty text item before the converted line items.
    /// </summary>
    public override List<TextItem> ToTextItems(bool compactMode)
    {
        var textItems = new List<TextItem>()
        {
            TextItemsHelper.Default.GetTextItemEmpty(compactMode)
        };

        textItems.AddRange(TextItemsHelper.Default.GetTextItemsFromLineItems(LineItems, compactMode));

        return textItems;
    }
}
