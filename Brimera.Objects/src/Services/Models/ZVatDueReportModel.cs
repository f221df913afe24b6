/*
 * Prints the VAT-due section of a Z report from rows, which FromSales can derive from sales lines.
 * Zero amounts are dropped at construction and the line items are filled once. Render prints a
 * table by rate of the due rows, then subtotals by kind, where the kinds differ between cash basis
 * and the debits option, noting any share from earlier sales. Not-yet-due rows follow in their own
 * table. Embedded only changes the heading.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects.Services.Models
{
    /// <summary>
    /// One tax-inclusive amount at a VAT rate, whose kind decides where it prints.
    /// </summary>
    public class ZVatDueRow
    {
        public ZVatDueKind Kind { get; set; }
        public Double Rate { get; set; }
        public decimal Ttc { get; set; }

        /* The day the amount belongs to. */
        public DateTime? Day { get; set; }

        /* Whether the amount comes from a sale already declared; read on cash-basis VAT. */
        public bool PriorSale { get; set; }
    }

    /// <summary>
    /// TVA EXIGIBLE: the VAT due on this Z by rate, and what is not yet due, either on
    /// cash basis or under the debits option.
    /// </summary>
    public class ZVatDueReportModel : ZSectionModelBase
    {
        public ZVatDueReportModel(bool onDebits, IEnumerable<ZVatDueRow> rows, bool embedded = false)
        {
            OnDebits = onDebits;
            Embedded = embedded;
            Title = "TVA EXIGIBLE";
            // Null input gives an empty list, and zero amounts are dropped, so HasData is false
            // when every amount is zero.
            Rows = (rows ?? Enumerable.Empty<ZVatDueRow>()).Where(r => r.Ttc != 0).ToList();
            FillLineItems();
        }

        public static ZVatDueReportModel Build(bool onDebits, IEnumerable<ZVatDueRow> rows, bool embedded = false)
        {
            return new ZVatDueReportModel(onDebits, rows, embedded);
        }

        /// <summary>
        /// Rows from sales lines: goods are always due, services only under the debits option.
        /// </summary>
        public static IEnumerable<ZVatDueRow> FromSales(IEnumerable<SalesDetailLine> lines, bool onDebits)
        {
            // Gift card and off-sales lines are skipped by their flags. Operation category 2 marks
            // a service, which is skipped on cash basis.
            foreach (var line in lines.Where(l => (l.xFlags & (int)ESalesOrderDetailFlags.GiftCard) == 0 && (l.xFlags & (int)ESalesOrderDetailFlags.OffSales) == 0))
            {
                var isService = line.OperationCategory.GetValueOrDefault() == 2;
                if (isService && !onDebits)
                    continue;

                // The archive date is used when its year is past 1, otherwise the closing date;
                // only the date part is kept.
                var day = line.ArchivedDate.Year > 1 ? line.ArchivedDate : line.ClosedDate;
                yield return new ZVatDueRow
                {
                    Kind = isService ? ZVatDueKind.ServicesSold : ZVatDueKind.Goods,
                    Rate = line.TaxRate,
                    Ttc = line.TotalDue,
                    Day = day.Date
                };
            }
        }

        public bool OnDebits { get; }
        public bool Embedded { get; }
        public List<ZVatDueRow> Rows { get; }

        /// <summary>
        /// The amount due now that comes from earlier sales: flagged rows on cash basis,
        /// invoices issued under the debits option.
        /// </summary>
        public decimal PriorSales => Rows
            .Where(r => r.Kind != ZVatDueKind.NotYetDue && IsPriorSale(r))
            .Sum(r => r.Ttc);

        bool IsPriorSale(ZVatDueRow row)
        {
            // On cash basis the row's PriorSale flag decides; under debits only InvoicesIssued
            // rows count, whatever the flag says.
            if (!OnDebits)
                return row.PriorSale;
            return row.Kind == ZVatDueKind.InvoicesIssued;
        }

        public override bool HasData => Rows.Count > 0;

        /// <summary>
        /// The kinds printed under the table, in order.
        /// </summary>
        IEnumerable<ZVatDueKind> Kinds => OnDebits
            ? new[] { ZVatDueKind.Goods, ZVatDueKind.ServicesSold }
            : new[] { ZVatDueKind.Goods, ZVatDueKind.ServicesCollected, ZVatDueKind.DepositsCollected };

        /// <summary>
        /// Any other kind, including ServicesSold, takes the services-sold label.
        /// </summary>
        static String LabelOf(ZVatDueKind kind)
        {
            switch (kind)
            {
                case ZVatDueKind.Goods: return "dont biens livrés";
                case ZVatDueKind.ServicesCollected: return "dont services encaissés";
                case ZVatDueKind.DepositsCollected: return "dont acomptes encaissés";
                default: return "dont services vendus ou facturés";
            }
        }

        static IEnumerable<ZLine> Table(IEnumerable<ZVatDueRow> rows, Int32 width)
        {
            // Rows without a day go in at DateTime.MinValue. The daily sums carry the
            // excluding-tax and tax amounts, and are sorted so the lowest rate prints first.
            var breakdown = DailyTaxHelper.SumOfDays(rows.Select(r => new DailyTaxAmount { Day = r.Day ?? DateTime.MinValue, TaxRate = r.Rate, AmountTtc = r.Ttc }), false)
                .OrderBy(l => l.TaxRate)
                .ToList();

            // Header, one row per rate, then the total. The layout is measured over all cells so
            // the columns line up, and only the last row is flagged as last.
            var cells = new List<String[]> { ZEReportingFormat.DayHeader(false) };
            cells.AddRange(breakdown.Select(l => ZEReportingFormat.RateColumns(l.TaxRate, l.AmountExcludingTax, l.TaxAmount, l.AmountTtc, false)));
            cells.Add(ZEReportingFormat.TotalColumns("TOTAL", breakdown.Sum(l => l.AmountExcludingTax), breakdown.Sum(l => l.TaxAmount), breakdown.Sum(l => l.AmountTtc)));

            var layout = new ZColumnsLayout(cells, width, false);
            for (var i = 0; i < cells.Count; i++)
                yield return ZLine.Columns(cells[i], layout, i == cells.Count - 1);
        }

        protected override IEnumerable<ZLine> Render(Int32 width)
        {
            if (Embedded)
                yield return ZLine.Heading(OnDebits ? "TVA EXIGIBLE (débits)" : "TVA EXIGIBLE (encaissements)");
            else
            {
                yield return ZLine.Title(Title);
                yield return ZLine.Heading(OnDebits ? "Option TVA sur les débits" : "TVA sur les encaissements");
            }

            // Not-yet-due rows stay out of the main table and the subtotals.
            var due = Rows.Where(r => r.Kind != ZVatDueKind.NotYetDue).ToList();

            foreach (var line in Table(due, width))
                yield return line;

            foreach (var kind in Kinds)
            {
                // Invoice kinds map onto their services kind and add into that subtotal; a kind
                // with no rows still prints 0,00.
                var rows = due.Where(r => DisplayKind(r.Kind) == kind).ToList();
                // The share from earlier sales is noted beneath only when non-zero.
                var prior = rows.Where(IsPriorSale).Sum(r => r.Ttc);
                yield return ZLine.Row(LabelOf(kind), ZSectionFormat.Money(rows.Sum(r => r.Ttc)), 1);
                if (prior != 0)
                    yield return ZLine.Plain(PriorSalesText(prior), 2);
            }

            var notYet = Rows.Where(r => r.Kind == ZVatDueKind.NotYetDue).ToList();
            // With nothing not yet due, the section ends after the subtotals.
            if (notYet.Count == 0)
                yield break;
            yield return ZLine.Blank();
            yield return ZLine.Heading("PAS ENCORE EXIGIBLE");
            foreach (var line in Table(notYet, width))
                yield return line;
            yield return ZLine.Note(OnDebits ? "ventes en compte de services pas encore facturées" : "services vendus non payés");
        }

        /// <summary>
        /// Invoice rows are printed under the matching services line.
        /// </summary>
        static ZVatDueKind DisplayKind(ZVatDueKind kind)
        {
            switch (kind)
            {
                case ZVatDueKind.InvoicesCollected: return ZVatDueKind.ServicesCollected;
                case ZVatDueKind.InvoicesIssued: return ZVatDueKind.ServicesSold;
                default: return kind;
            }
        }

        public String PriorSalesText(decimal amount)
        {
            return "(" + ZSectionFormat.Money(amount) + " proviennent de ventes antérieures)";
        }
    }
}
