/*
 * Builds the printable receipt for gift cards issued on an order, in print order. It starts with
 * the base header and a rule, then one negative line per issued, non-cancelled card. The order's
 * additional info follows when present, then the order's other payments and the base footer.
 */
namespace Brimera.Objects.Services.Models;

public class GiftCardTransactionDocumentModel : TransactionDocumentModel
{
    public GiftCardTransactionDocumentModel(SalesOrder salesOrder, List<SalesOrderPayment> salesOrderPayments, string printerUserLogin, string printerPosMachineName)
        : base(salesOrder, salesOrderPayments, printerUserLogin, printerPosMachineName)
    {
        WriteHeader(salesOrder);

        LineItems.Add(new LineWithMinusLineItem());

        var giftCards = salesOrderPayments
            .Where(it => !it.IsCancelled && it.OperationType == SalesOrderPayment.OperationTypeEmitGiftCard)
            .OrderBy(it => it.CreateDate)
            .ToList();

        foreach (var giftCardPayment in giftCards)
        {
            // A blank barcode prints the label alone instead of an empty pair of brackets.
            var labelWithBarCode = string.IsNullOrWhiteSpace(giftCardPayment.BarCode)
                ? giftCardPayment.PaymentLabel
                : giftCardPayment.PaymentLabel + " (" + giftCardPayment.BarCode + ")";

            LineItems.Add(new NameValueTextLineItem()
            {
                Name = labelWithBarCode,
                Value = (-giftCardPayment.TotalPaymentValue).ToString("0.00"),
            });
        }

        // Skipped when empty or whitespace, so no blank text line is printed for it.
        if (!string.IsNullOrWhiteSpace(salesOrder.AdditionalInfo))
        {
            LineItems.Add(new TextLineItem()
            {
                Text = salesOrder.AdditionalInfo
            });
        }

        LineItems.Add(new TextLineItem());

        // Only regular encaissements (not gift card issuance)
        var orderPaymentComputedList = salesOrderPayments
            .Where(it => it.OperationType != SalesOrderPayment.OperationTypeEmitGiftCard)
            .OrderBy(it => it.CreateDate)
            .ToList();

        LineItems.AddRange(new ReceiptPaymentsCommonModel(orderPaymentComputedList).LineItems);

        LineItems.Add(new TextLineItem());

        WriteFooter(salesOrder, printerUserLogin, printerPosMachineName);
    }
}
