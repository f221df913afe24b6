/*
 * Lists a sales order's payments under "REGLEMENT :". Payments that are not cancelled are grouped
 * by type, operation type, bar code, day and unit value, with their quantities summed, and each
 * group prints as "label : qty X value = total". Negative cash money-back groups are held back and
 * printed after the other groups as "RENDU" lines. Non-zero tips print last, one line per payment.
 */
namespace Brimera.Objects.Services.Models;

public class ReceiptPaymentsCommonModel : ReportModelBase
{
    #region Constructors

    public ReceiptPaymentsCommonModel(List<SalesOrderPayment> salesOrderPayments)
    {
        // The heading is added even when the list of payments is empty.
        LineItems.Add(new TextLineItem() { Text = "REGLEMENT :" });
        // Sorting by creation date fixes the order of the groups and tips, because GroupBy keeps
        // the order in which each key first appears.
        var paymentsGrouped = salesOrderPayments.OrderBy(it => it.CreateDate).ToList();
        if (paymentsGrouped.Count > 0)
        {
            // Grouping on CreateDate.Date merges payments from the same day, so two card payments
            // of qty 1 at 10.00 become one line with qty 2. This query only runs when the foreach
            // below reads it.
            var payments = paymentsGrouped.Where(p => !p.IsCancelled)
                .GroupBy(p => new { p.Type, p.OperationType, p.BarCode, p.CreateDate.Date, p.Value })
                .Select(g => new ValueGroupedSalesOrderPayment
                {
                    Qty = g.Sum(p => p.Qty),
                    OperationType = g.Key.OperationType,
                    BarCode = g.Key.BarCode,
                    Date = g.Key.Date,
                    Type = g.Key.Type,
                    Value = g.Key.Value,
                });

            var monneyBacks = new List<ValueGroupedSalesOrderPayment>();
            // Tips are not grouped: each tipped payment gives its own entry and keeps its full
            // CreateDate.
            var tips = paymentsGrouped
                .Where(it => !it.IsCancelled && it.TipValue.HasValue && it.TipValue.Value != 0m)
                .Select(it => new ValueGroupedSalesOrderPayment
                {
                    Qty = it.Qty,
                    Type = it.Type,
                    BarCode = it.BarCode,
                    OperationType = it.OperationType,
                    Value = it.Value,
                    TipValue = it.TipValue,
                    Date = it.CreateDate,
                })
                .ToList();

            foreach (ValueGroupedSalesOrderPayment payment in payments)
            {
                //add monneyBack payment to monneyBacks list
                if (payment.Value < 0 && payment.Type == "ESP" && payment.OperationType == SalesOrderPayment.OperationTypeMonneyBack)
                {
                    // All three conditions are needed: a negative value, type "ESP" and the
                    // money-back operation type. Any other negative group prints as a normal
                    // payment line.
                    monneyBacks.Add(payment);
                    continue;
                }

                //add payment to sales order payment list
                var typeLabel = PaymentType.GetPaymentTypeLabel(payment.Type);
                // "0.###" drops trailing zeros, so a quantity of 2 prints "2" and 1.5 prints
                // "1.5".
                var qty = payment.Qty.ToString("0.###");
                var value = payment.Value.ToString("0.00");
                var totalValue = payment.TotalValue.ToString("0.00");

                LineItems.Add(new NameValueTextLineItem()
                {
                    Name = $"{typeLabel} : {qty} X {value}",
                    Separator = "=",
                    Value = totalValue,
                    MarginRight = 0
                });
                // The date and bar code line is added only for groups that have a bar code.
                if (!string.IsNullOrEmpty(payment.BarCode))
                {
                    LineItems.Add(new TextLineItem()
                    {
                        Text = $"{payment.Date:dd.MM.yyyy} ({payment.BarCode})"
                    });
                }
            }

            if (monneyBacks.Count > 0)
            {
                // A blank line separates the money-back lines from the payment lines.
                LineItems.Add(new TextLineItem());

                foreach (ValueGroupedSalesOrderPayment monneyBack in monneyBacks)
                {
                    // Negating the total turns the negative money-back amount into a positive
                    // printed value.
                    LineItems.Add(new NameValueTextLineItem()
                    {
                        Name = "RENDU " + PaymentType.GetPaymentTypeLabel(monneyBack.Type),
                        Separator = "=",
                        Value = (-monneyBack.TotalValue).ToString("0.00"),
                        MarginRight = 0
                    });
                }
            }

            if (tips.Count > 0)
            {
                foreach (ValueGroupedSalesOrderPayment payment in tips)
                {
                    // TipValue is negated here, so a tip of 2.00 prints as "-2.00".
                    LineItems.Add(new NameValueTextLineItem()
                    {
                        Name = "POURBOIRE " + PaymentType.GetPaymentTypeLabel(payment.Type),
                        Separator = "=",
                        Value = (-payment.TipValue.Value).ToString("0.00"),
                        MarginRight = 0
                    });
                }
            }
        }
    }

    #endregion

    #region Public Methods

    public override List<TextItem> ToTextItems(bool compactMode)
    {
        // Mise en forme des textItems
        var textItems = new List<TextItem>() { TextItemsHelper.Default.GetTextItemEmpty(compactMode) };
        // The payment lines follow a single leading empty item.
        textItems.AddRange(TextItemsHelper.Default.GetTextItemsFromLineItems(LineItems, compactMode));

        // Retour
        return textItems;
    }

    #endregion
}
