/*
 * Builds the e-invoicing report section from sales input: B2B rows already invoiced, plus rows
 * invoiced from accounts, form the issued set, and recorded payments form the paid set. Unpaid and
 * Paid each group their source by invoice reference. Both call Remaining, which reads the invoice
 * totals and paid-to-date maps on Sales. Render computes both lists once and lays each out as a
 * table with a header, one row per invoice and a totals row.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Brimera.Objects.Services.Models;

/// <summary>
/// The e-invoicing section: invoices issued and still unpaid, and invoices
/// for which payments were received, each with its remaining balance.
/// </summary>
public class ZEInvoicingReportModel : ZSectionModelBase
{
    public ZEInvoicingReportModel(ZSalesInput sales, IEnumerable<ZInvoicedSaleRow> invoicedFromAccounts)
    {
        Title = "E-INVOICING";
        Sales = sales ?? new ZSalesInput();
        // Only B2B rows with ToInvoice false join the issued set, and a null second argument
        // counts as empty.
        Rows = Sales.B2B.Where(r => !r.ToInvoice).Concat(invoicedFromAccounts ?? Enumerable.Empty<ZInvoicedSaleRow>()).ToList();
        FillLineItems();
    }

    public static ZEInvoicingReportModel Build(ZSalesInput sales, IEnumerable<ZInvoicedSaleRow> invoicedFromAccounts) => new(sales, invoicedFromAccounts);

    public ZSalesInput Sales { get; }
    public List<ZInvoicedSaleRow> Rows { get; }

    /// <summary>
    /// Rebuilds both lists on every read.
    /// </summary>
    public override bool HasData => Unpaid().Any() || Paid().Any();

    private static string Counted(string label, int count) => label + " (" + count.ToString(CultureInfo.CurrentCulture) + ")";

    /// The invoice number adorned with its dd/MM/yy issue date when known.
    private string Named(string reference)
    {
        // A reference without a recorded date is returned unchanged.
        return reference + (Sales.InvoiceDates.TryGetValue(reference, out var date) ? " " + date.ToString("dd/MM/yy", CultureInfo.InvariantCulture) : string.Empty);
    }

    /// The outstanding TTC amount of an invoice: its total less the amount
    /// paid to date. Without a known total, the issued TTC is used unless a
    /// payment for the invoice is on record.
    private decimal Remaining(string reference, decimal issuedTtc)
    {
        // A total of zero or less counts as unknown. Example: a total of 120 with 50 paid gives
        // 70, and with 130 paid gives 0, never a negative balance.
        if (Sales.InvoiceTotals.TryGetValue(reference, out var total) && total > 0)
        {
            return Math.Max(0, total - (Sales.InvoicePaidToDate.TryGetValue(reference, out var paid) ? paid : 0));
        }
        // With no usable total, any recorded payment for the reference marks the invoice as
        // settled.
        return Sales.InvoicesPaid.Any(r => r.Reference == reference) ? 0 : issuedTtc;
    }

    /// The rows issued and still unpaid, one per invoice.
    private List<InvoiceLine> Unpaid()
    {
        // Zero-amount rows are dropped and null references group under the empty string; invoices
        // with nothing remaining are filtered out after the lines are built.
        return Rows
            .Where(r => r.Ttc != 0)
            .GroupBy(r => r.Reference ?? string.Empty)
            .Select(g =>
            {
                var issued = g.Sum(r => r.Ttc); // the issued total
                // Net is derived from each rate's TTC subtotal separately and then summed.
                var net = g.GroupBy(r => r.Rate).Sum(rate => ZEReportingFormat.Net(rate.Sum(r => r.Ttc), rate.Key));
                var remaining = Remaining(g.Key, issued);
                // A part-paid invoice scales its net by the share still owed: issued 120, net 100
                // and remaining 60 give a net of 50.00.
                if (remaining != issued && issued != 0) net = Math.Round(net * remaining / issued, 2, MidpointRounding.AwayFromZero);
                return new InvoiceLine { Reference = g.Key, Net = net, Ttc = remaining };
            })
            .Where(i => i.Ttc > 0)
            .OrderBy(i => i.Reference)
            .ToList();
    }

    /// The rows with payments received, one per invoice, with the amount
    /// received and its remaining balance.
    private List<InvoiceLine> Paid()
    {
        // Payments with a zero amount or no reference are skipped, and several payments for one
        // invoice add up into Received.
        return Sales.InvoicesPaid
            .Where(r => r.Ttc != 0 && !string.IsNullOrEmpty(r.Reference))
            .GroupBy(r => r.Reference)
            .Select(g =>
            {
                var received = g.Sum(r => r.Ttc);
                // Ttc falls back to the sum received when no total is known; Remaining passes zero
                // as issued, so without a known total the balance is zero.
                return new InvoiceLine
                {
                    Reference = g.Key,
                    Ttc = Sales.InvoiceTotals.TryGetValue(g.Key, out var total) && total > 0 ? total : received,
                    Received = received,
                    Remaining = Remaining(g.Key, 0),
                };
            })
            .OrderBy(i => i.Reference)
            .ToList();
    }

    private static IEnumerable<ZLine> Table(List<string[]> cells, int width)
    {
        // One layout is measured over every row, header and totals included, so all columns line
        // up; only the last row is flagged.
        var layout = new ZColumnsLayout(cells, width, false);
        for (var i = 0; i < cells.Count; i++)
        {
            yield return ZLine.Columns(cells[i], layout, i == cells.Count - 1);
        }
    }

    protected override IEnumerable<ZLine> Render(int width)
    {
        yield return ZLine.Title(Title);
        var unpaid = Unpaid();
        var paid = Paid();
        // The heading carries the count and TTC sum and is written even when the list is empty.
        yield return ZLine.Total(Counted("ÉMISES NON PAYÉES", unpaid.Count), ZSectionFormat.Money(unpaid.Sum(i => i.Ttc)));
        if (unpaid.Count > 0)
        {
            var unpaidCells = new List<string[]> { new[] { "FACTURE", "HT", "TVA", "TTC" } };
            // VAT is shown as TTC minus net.
            unpaidCells.AddRange(unpaid.Select(i => new[] { Named(i.Reference), ZSectionFormat.Money(i.Net), ZSectionFormat.Money(i.Ttc - i.Net), ZSectionFormat.Money(i.Ttc) }));
            unpaidCells.Add(ZEReportingFormat.TotalColumns("TOTAL", unpaid.Sum(i => i.Net), unpaid.Sum(i => i.Ttc - i.Net), unpaid.Sum(i => i.Ttc)));
            foreach (var line in Table(unpaidCells, width)) yield return line;
        }
        yield return ZLine.Blank();
        // This heading sums the amounts received, not the invoice totals.
        yield return ZLine.Total(Counted("PAYÉES", paid.Count), ZSectionFormat.Money(paid.Sum(i => i.Received)));
        if (paid.Count > 0)
        {
            var paidCells = new List<string[]> { new[] { "FACTURE", "TTC", "REÇU", "RESTE" } };
            paidCells.AddRange(paid.Select(i => new[] { Named(i.Reference), ZSectionFormat.Money(i.Ttc), ZSectionFormat.Money(i.Received), ZSectionFormat.Money(i.Remaining) }));
            paidCells.Add(new[] { "TOTAL", ZSectionFormat.Money(paid.Sum(i => i.Ttc)), ZSectionFormat.Money(paid.Sum(i => i.Received)), ZSectionFormat.Money(paid.Sum(i => i.Remaining)) });
            foreach (var line in Table(paidCells, width)) yield return line;
        }
    }

    /// <summary>
    /// Unpaid fills Reference, Net and Ttc; Paid fills Reference, Ttc, Received and Remaining.
    /// </summary>
    private sealed class InvoiceLine
    {
        public string Reference;
        public decimal Net;
        public decimal Ttc;
        public decimal Received, Remaining;
    }
}
