/*
 * Builds the payments section for tickets created by one login. It writes a bold grand total of
 * Value, then one block per payment type in ordinal order, and finally a tips block. A cash block
 * shows only a total of Value. Any other type shows its ValueCashIn total with a quantity, then
 * one line per receipt, order and unit value, highest unit value first. A tip is the gap between
 * Value and ValueCashIn on each line.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects.Services.Models;

public sealed class UserOwnedPaymentsListReportModel : UserReportSectionModel
{
    public UserOwnedPaymentsListReportModel(IEnumerable<CashInSalesOrderLine> cashInSalesOrderLines, string login)
        : base("REGLEMENTS PROPRIETAIRES", null)
    {
        List<CashInSalesOrderLine> ownedPayments = (cashInSalesOrderLines ?? Enumerable.Empty<CashInSalesOrderLine>()).Where(line => MatchesLogin(login, line.SalesOrderCreateUserLogin)).ToList();

        // The grand total uses Value, which also holds the tip amounts, while non-cash type totals
        // use ValueCashIn.
        AddValue("TOTAL", ownedPayments.Sum(line => line.Value), EFontWeight.Bold);

        string cashLabel = PaymentType.GetPaymentTypeLabel("ESP");

        foreach (string paymentType in ownedPayments.Select(line => line.PaymentType).Distinct().OrderBy(type => type, StringComparer.Ordinal))
        {
            LineItems.Add(new TextLineItem(paymentType, ETextAlignment.Center, EFontSize.Normal, EFontWeight.Bold, EFontStyle.Normal, false, 0, 0, false));
            List<CashInSalesOrderLine> paymentTypeLines = ownedPayments.Where(line => line.PaymentType == paymentType).ToList();

            if (paymentType == cashLabel)
            {
                // Cash is given quantity 1 and totalled on Value, so its tip gaps are included; no
                // per-receipt detail follows.
                AddPaymentTypeTotal(paymentTypeLines.Sum(line => line.Value), 1);
                AddValue(cashLabel, paymentTypeLines.Sum(line => line.Value));
                continue;
            }

            AddPaymentTypeTotal(paymentTypeLines.Sum(line => line.ValueCashIn), paymentTypeLines.Sum(line => line.QtyInfo));

            // Lines are grouped by receipt, order, type and unit value; a zero QtyInfo makes the
            // unit value the whole ValueCashIn to avoid division by zero.
            foreach (System.Linq.IGrouping<(string ReceiptNumber, string SalesOrderName, string PaymentType, decimal UnitValue), CashInSalesOrderLine> group in paymentTypeLines.GroupBy(line => (line.ReceiptNumber, line.SalesOrderName, line.PaymentType, UnitValue: line.QtyInfo == 0 ? line.ValueCashIn : line.ValueCashIn / line.QtyInfo)).OrderByDescending(group => group.Key.UnitValue))
            {
                int quantity = group.Sum(line => line.QtyInfo);
                string item = string.Join(" ", new string[] { group.Key.ReceiptNumber, group.Key.SalesOrderName, group.Key.PaymentType }.Where(text => !string.IsNullOrEmpty(text)));
                // A single unit prints as 12.50; three units of 12.50 print as 3 x 12.50.
                string value = quantity == 1 ? group.Key.UnitValue.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture) : quantity.ToString(System.Globalization.CultureInfo.CurrentCulture) + " x " + group.Key.UnitValue.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
                LineItems.Add(new NameValueTextLineItem(item, ":", value, ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal, 0, 0));
            }
        }

        // Each line whose Value differs from ValueCashIn becomes a tip, largest first; negative
        // differences are kept too.
        List<(CashInSalesOrderLine Line, decimal Value)> tips = ownedPayments.Select(line => (Line: line, Value: line.Value - line.ValueCashIn)).Where(item => item.Value != 0m).OrderByDescending(item => item.Value).ToList();

        if (tips.Count > 0)
        {
            LineItems.Add(new TextLineItem("POURBOIRE", ETextAlignment.Center, EFontSize.Normal, EFontWeight.Bold, EFontStyle.Normal, false, 0, 0, false));
            AddPaymentTypeTotal(tips.Sum(item => item.Value), tips.Count);

            foreach ((CashInSalesOrderLine Line, decimal Value) tip in tips)
            {
                string item = string.Join(" ", new string[] { tip.Line.ReceiptNumber, tip.Line.SalesOrderName, tip.Line.PaymentType }.Where(text => !string.IsNullOrEmpty(text)));
                AddValue(item, tip.Value);
            }
        }
    }

    /// <summary>
    /// Writes a bold TOTAL line formatted as (quantity) amount, for example (2) 40.00.
    /// </summary>
    private void AddPaymentTypeTotal(decimal total, int quantity)
    {
        LineItems.Add(new NameValueTextLineItem("TOTAL", ":", string.Format(System.Globalization.CultureInfo.CurrentCulture, "({0}) {1:0.00}", quantity, total), ETextAlignment.Left, EFontSize.Normal, EFontWeight.Bold, 0, 0));
    }
}
