/*
 * Builds the request that saves a quotation as a new sales order. Each quotation line becomes a
 * detail tied to one shared order id. The order header carries the customer, sales type, validity
 * end date, overall discount and totals summed from those details. The single `now` value stamps
 * every date field, so header and lines share one instant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimera.Objects;

namespace Brimera.CarreWebComponents.BackOffice.Quotations;

/// <summary>
/// A percent of zero or less gives a null discount; 25 gives -0.25.
/// </summary>
public static class QuotationRequestBuilder
{
    /// <summary>A percent discount as Sales_SetDiscount's expected quotient (-16.67 -> -0.1667).</summary>
    public static double? DiscountFraction(decimal percent)
        => percent > 0 ? -(double)percent / 100d : null;

    /// <summary>
    /// Composes the Sales_CreateOrder body for a quotation: snapshot lines, customer/sales-type,
    /// validity, overall discount, plus the attempt identity fields those pass-through tables
    /// expect (they are not in the POS UI table's declared columns).
    /// </summary>
    public static SalesOrderMobileObject Build(
        IReadOnlyList<QuotationLine> lines,
        CustomerLine customer,
        SalesType salesType,
        int validityDays,
        decimal discountPercent,
        string? discountReason,
        string? userLogin,
        string posMachineName,
        DateTime now)
    {
        // Generated once so the header and every detail point at the same order.
        var orderId = Guid.NewGuid();

        // ToArray runs the projection once. Without it, each later Sum would re-enumerate and mint
        // fresh detail ids on objects other than those sent.
        var details = lines.Select((line, index) =>
        {
            var d = line.ToDetail();
            d.SalesOrderDetailId = Guid.NewGuid();
            d.SalesOrderId = orderId;
            d.Status = ESalesStatus.BrandNew;
            d.SendStatus = 0;
            d.Level = 0;
            d.IsStockBinding = false;
            // Pass-through column (attempt_mobi_detail) the Quotation preview template reads:
            // lines print in the order they were taken.
            d.OrderUserLogin = userLogin;
            d.OrderPosMachineName = posMachineName;
            // Offsetting by the line index in milliseconds makes the create dates strictly
            // increasing; the third line gets now + 2 ms.
            d.CreateDate = now.AddMilliseconds(index);
            d.OrderDate = now;
            d.ModifiedDate = now;
            d.xModifiedDate = now;
            return d;
        }).ToArray();

        // Header totals are sums over the built details, so an empty line list yields zero totals.
        // QuotationEndDate starts from midnight of `now`, so 30 days means the end of that
        // calendar range.
        return new SalesOrderMobileObject
        {
            IdemPotentId = Guid.NewGuid().ToString(),
            UserLogin = userLogin,
            PosMachineName = posMachineName,
            CloseSalesOrder = false,
            IsMergeMode = false,
            PrintNote = false,
            SaveQuotation = true,
            QuotationEndDate = now.Date.AddDays(validityDays),
            QuotationDiscountPercent = DiscountFraction(discountPercent),
            QuotationDiscountReason = string.IsNullOrWhiteSpace(discountReason) ? null : discountReason.Trim(),
            WithMobileNoteTextItems = true,
            IgnoreOuOfStockAction = true,
            SalesOrderDetails = details,
            SalesOrder = new SalesOrder
            {
                SalesOrderId = orderId,
                CustomerId = customer.CustomerId,
                CustomerLogin = customer.Login,
                SalesTypeCode = salesType.Code,
                SalesTypeName = salesType.Name,
                SalesOrderType = "Vente",
                Status = ESalesStatus.BrandNew,
                CreateDate = now,
                CreatePosMachineName = posMachineName,
                CreateUserLogin = userLogin,
                TotalDue = details.Sum(d => d.TotalDue),
                SubTotal = details.Sum(d => d.SubTotal),
                TaxAmount = details.Sum(d => d.TaxAmount),
                TotalDueWoTax = details.Sum(d => d.TotalDueWoTax),
            }
        };
    }
}
