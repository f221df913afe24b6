/*
 * Builds the printable receipt for an advance paid on an order by appending line items to the
 * inherited LineItems list in print order. The order is: base header, a dashed rule, the advance
 * payment as a negative amount, the order's additional info, the other payments, then the base
 * footer. The constructor is the only place that writes them, so the order of its calls is the
 * layout.
 */
using Brimera.Objects;
using Brimera.Objects.Services.Models;

namespace Brimera.Objects.Services.Models
{
    public class AdvanceOnOrderTransactionDocumentModel : TransactionDocumentModel
    {

        public AdvanceOnOrderTransactionDocumentModel(SalesOrder salesOrder, List<SalesOrderPayment> salesOrderPayments, string printerUserLogin, string printerPosMachineName)
            : base(salesOrder, salesOrderPayments, printerUserLogin, printerPosMachineName)
        {
            WriteHeader(salesOrder);

            LineItems.Add(new LineWithMinusLineItem());

            var advancePayment = salesOrderPayments.Where(it => it.Type == "AVANCE").FirstOrDefault();

            var labelWithBarCode = advancePayment.PaymentLabel + " (" + advancePayment.BarCode + ")";

            LineItems.Add(new NameValueTextLineItem()
            {
                Name = labelWithBarCode,
                Value = (-advancePayment.TotalPaymentValue).ToString("0.00"),
            });

            LineItems.Add(new TextLineItem()
            {
                Text = salesOrder.AdditionalInfo
            });

            LineItems.Add(new TextLineItem());

            // Payments
            var orderPaymentComputedList = salesOrderPayments
                .Where(it => it.Type != "AVANCE")
                .OrderBy(it => it.CreateDate)
                .ToList();

            LineItems.AddRange(new ReceiptPaymentsCommonModel(orderPaymentComputedList).LineItems);

            LineItems.Add(new TextLineItem());

            WriteFooter(salesOrder, printerUserLogin, printerPosMachineName);
        }

    }
}
