/*
 * Builds the e-reporting section of a Z report from B2C sales (10.3) and service collections
 * (10.4), and renders it as lines for a given width. Render picks one of three layouts. A period
 * whose rows all carry a date gets per-day blocks. A non-period report gets per-category column
 * tables. A period with undated rows, or with no rows, gets plain label and amount rows. Every
 * layout ends with the VAT due table from VatDueEntries, and column layouts are measured once over
 * every entry they print, so all their tables share column widths.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects.Services.Models
{
    public class ZFlowsToTransmitReportModel : ZSectionModelBase
    {
        public const string PaNote = "10.3 et 10.4 : à saisir dans la PA";

        public const string PaymentsLabel = "Services encaissés";

        public const string VatDueNote = "TVA à payer : ne se saisit pas dans la PA";

        public const string PeriodTotalTitle = "TOTAL DE LA PÉRIODE";

        /// <summary>
        /// Null inputs are replaced by empty ones, so the rest of the class can read Sales.B2C and
        /// Collections.Rows without null checks.
        /// </summary>
        public ZFlowsToTransmitReportModel(ZSalesInput sales, ZServiceCollectionsInput collections, bool period = false, bool openServiceExcluded = false)
        {
            Title = "E-REPORTING";
            Sales = sales ?? new ZSalesInput();
            Collections = collections ?? new ZServiceCollectionsInput();
            Period = period;
            OpenServiceExcluded = openServiceExcluded;
            FillLineItems();
        }

        public bool Period { get; }

        public bool OpenServiceExcluded { get; }

        /// <summary>
        /// Counts the raw collection rows, not PaymentRows. Under the debit option a report can
        /// therefore have data while its 10.4 part stays empty.
        /// </summary>
        public override bool HasData => Sales.B2C.Count > 0 || Collections.Rows.Count > 0;

        /// <summary>
        /// Per-day blocks need a period, at least one row, and a date on every sales and collection
        /// row. A single undated row drops the whole period to the plain layout, because grouping
        /// by day would otherwise file it under default(DateTime).
        /// </summary>
        private bool PerDay => Period && (Sales.B2C.Count > 0 || Collections.Rows.Count > 0)
            && Sales.B2C.All(r => r.Date.HasValue) && Collections.Rows.All(r => r.Date.HasValue);

        /// <summary>
        /// Under the debit option collected services are not reported as payments, so every payment
        /// table and total sees an empty list. Otherwise this is the collection rows list itself,
        /// not a copy.
        /// </summary>
        private List<ZCollectionRow> PaymentRows => Collections.OnDebits
            ? new List<ZCollectionRow>() : Collections.Rows;

        /// <summary>
        /// Keeps one entry per calendar day, dropping time of day, duplicates and nulls, and sorts
        /// them. For example, 3 rows on the 2nd, 1st and 2nd give two day titles, the 1st then the
        /// 2nd. Returns null when no row is dated, so the caller prints no date line.
        /// </summary>
        private static string DateText(IEnumerable<DateTime?> dates)
        {
            var days = new List<DateTime>();
            foreach (var day in dates)
                if (day.HasValue && !days.Contains(day.Value.Date))
                    days.Add(day.Value.Date);
            days.Sort();
            if (days.Count == 0)
                return null;
            var parts = new string[days.Count];
            for (var i = 0; i < days.Count; i++)
                parts[i] = ZEReportingFormat.DayTitle(days[i]);
            return "Date : " + string.Join(", ", parts);
        }

        /// <summary>
        /// Static shortcut for the constructor, with the same defaults.
        /// </summary>
        public static ZFlowsToTransmitReportModel Build(ZSalesInput sales, ZServiceCollectionsInput collections,
            bool period = false, bool openServiceExcluded = false)
        {
            return new ZFlowsToTransmitReportModel(sales, collections, period, openServiceExcluded);
        }

        public ZSalesInput Sales { get; }

        public ZServiceCollectionsInput Collections { get; }

        /// <summary>
        /// One sales or collection row reduced to its day, rate and TTC amount, before grouping.
        /// </summary>
        private sealed class DayRow
        {
            public DateTime Day { get; set; }

            public double Rate { get; set; }

            public decimal Ttc { get; set; }
        }

        /// <summary>
        /// Totals for one day and one rate. Net is derived once from the summed TTC of that group.
        /// </summary>
        private sealed class DayRate
        {
            public DateTime Day { get; set; }

            public double Rate { get; set; }

            public decimal Net { get; set; }

            public decimal Ttc { get; set; }
        }

        /// <summary>
        /// One labelled block of rates: a fiscal category, or the payments block when Payments is
        /// true. It prints either one day's slice or its whole period.
        /// </summary>
        private sealed class DayBlock
        {
            public DayBlock(string label, bool payments, List<DayRate> rates)
            {
                Label = label;
                Payments = payments;
                Rates = rates;
            }

            public string Label { get; }

            public bool Payments { get; }

            public List<DayRate> Rates { get; }

            /// <summary>
            /// Prints nothing for an empty slice, so a day without rows in this block leaves no
            /// empty label. Rates are regrouped by rate alone and their Net and Ttc summed. This
            /// lets the period total add up the per-day nets instead of deriving net again from the
            /// period TTC. The TOTAL row, with VAT as TTC minus net, is added only when total is
            /// requested.
            /// </summary>
            public void AddTo(List<ColumnsEntry> entries, List<DayRate> rates, bool total)
            {
                if (rates.Count == 0)
                    return;
                entries.Add(new ColumnsEntry(ZEReportingFormat.DateLine(Label), false));
                foreach (var group in rates.GroupBy(r => r.Rate).OrderBy(g => g.Key))
                    entries.Add(RateEntry(group.Key, group.Sum(r => r.Net), group.Sum(r => r.Ttc), Payments));
                if (!total)
                    return;
                var net = rates.Sum(r => r.Net);
                var ttc = rates.Sum(r => r.Ttc);
                entries.Add(new ColumnsEntry(ZEReportingFormat.PaFields(
                    ZEReportingFormat.TotalColumns("TOTAL", net, ttc - net, ttc), Payments), true));
            }
        }

        /// <summary>
        /// Builds one table: a header, one row per rate in ascending order, and a bold TOTAL row.
        /// Rows are grouped by rate only, so days are merged and net comes from the rate's summed
        /// TTC. The totals (HT, TVA, TTC) are also returned through grandTotal, as zeros when there
        /// are no rows. The TOTAL row is skipped when only the header exists.
        /// </summary>
        private static List<ColumnsEntry> BuildEntries(IEnumerable<DayRow> rows, out decimal[] grandTotal, bool payments = false)
        {
            var entries = new List<ColumnsEntry>();
            var head = ZEReportingFormat.PaFields(ZEReportingFormat.DayHeader(false), payments);
            // For payment tables the fourth header cell is replaced, so the header must have at
            // least four cells.
            if (payments)
                head[3] = "ENCAISSÉ";
            entries.Add(new ColumnsEntry(head, false));
            var total = new decimal[3];
            foreach (var rate in rows.GroupBy(r => r.Rate).OrderBy(g => g.Key))
            {
                var ttc = rate.Sum(r => r.Ttc);
                var net = ZEReportingFormat.Net(ttc, rate.Key);
                total[0] += net; total[1] += ttc - net; total[2] += ttc;
                entries.Add(new ColumnsEntry(ZEReportingFormat.PaFields(
                    ZEReportingFormat.RateColumns(rate.Key, net, ttc - net, ttc, false), payments), false));
            }
            grandTotal = total;
            if (entries.Count > 1)
                entries.Add(new ColumnsEntry(ZEReportingFormat.PaFields(
                    ZEReportingFormat.TotalColumns("TOTAL", total[0], total[1], total[2]), payments), true));
            return entries;
        }

        /// <summary>
        /// One section per day holding the 10.3 rows of each category and the
        /// 10.4 payment rows of that day, followed by the period totals.
        /// </summary>
        private List<ColumnsEntry> DayBlockEntries()
        {
            var categories = new List<DayBlock>();
            // Only categories listed in ZFiscalCategories.Order produce blocks, in that order.
            // Sales rows of any other category are left out of the day blocks.
            foreach (var category in ZFiscalCategories.Order)
            {
                var dayRows = new List<DayRow>();
                foreach (var r in Sales.B2C)
                    if (r.Category == category)
                        dayRows.Add(new DayRow { Day = r.Date.GetValueOrDefault().Date, Rate = r.Rate, Ttc = r.Ttc });
                var rates = DayRates(dayRows);
                if (rates.Count > 0)
                    categories.Add(new DayBlock(ZFiscalCategories.CodedLabel(category, false), false, rates));
            }
            var paymentRows = new List<DayRow>();
            foreach (var r in PaymentRows)
                paymentRows.Add(new DayRow { Day = r.Date.GetValueOrDefault().Date, Rate = r.Rate, Ttc = r.Ttc });
            var payments = new DayBlock(PaymentsLabel + " (10.4)", true, DayRates(paymentRows));
            // The payments block joins the list only when it has rates. The day loop and the
            // period total then treat it like a category.
            var blocks = payments.Rates.Count > 0 ? categories.Concat(new[] { payments }).ToList() : categories;
            // Amount headers are blanked when nothing fills their columns. For example, with
            // payments only, the HT and TVA headers stay empty and only ENCAISSÉ shows.
            var headCells = new[]
            {
                ZEReportingFormat.DayHeader(true)[0],
                categories.Count > 0 ? "HT" : "",
                categories.Count > 0 ? "TVA" : "",
                payments.Rates.Count > 0 ? "ENCAISSÉ" : ""
            };
            var entries = new List<ColumnsEntry>();
            entries.Add(new ColumnsEntry(headCells, false));
            // Each distinct day across all blocks gets a bold title, with a blank line before
            // every title except the first. Every block then adds its own rates for that day,
            // without totals.
            foreach (var day in blocks.SelectMany(b => b.Rates).Select(r => r.Day).Distinct().OrderBy(d => d))
            {
                entries.Add(new ColumnsEntry(ZEReportingFormat.DateLine(ZEReportingFormat.DayTitle(day)), true) { BlankBefore = entries.Count > 1 });
                foreach (var block in blocks)
                    block.AddTo(entries, block.Rates.Where(r => r.Day == day).ToList(), false);
            }
            // Without any block only the header is returned, and no period total is printed.
            if (blocks.Count == 0)
                return entries;
            entries.Add(new ColumnsEntry(ZEReportingFormat.DateLine(PeriodTotalTitle), true) { BlankBefore = true });
            foreach (var block in categories)
                block.AddTo(entries, block.Rates, true);
            // The combined 10.3 total appears only when more than one category has rows. With a
            // single category it would repeat that category's own TOTAL.
            if (categories.Count > 1)
            {
                var net = categories.SelectMany(b => b.Rates).Sum(r => r.Net);
                var ttc = categories.SelectMany(b => b.Rates).Sum(r => r.Ttc);
                entries.Add(new ColumnsEntry(ZEReportingFormat.PaFields(
                    ZEReportingFormat.TotalColumns("TOTAL 10.3", net, ttc - net, ttc), false), true));
            }
            if (payments.Rates.Count > 0)
                payments.AddTo(entries, payments.Rates, true);
            return entries;
        }

        /// <summary>
        /// Used by DayBlock, whose rates already carry their net. Unlike BuildEntries, net is taken
        /// as given here and not derived from TTC.
        /// </summary>
        private static ColumnsEntry RateEntry(double rate, decimal net, decimal ttc, bool payments, bool bold = false)
        {
            return new ColumnsEntry(ZEReportingFormat.PaFields(
                ZEReportingFormat.RateColumns(rate, net, ttc - net, ttc, true), payments), bold);
        }

        /// <summary>
        /// Header cells of the VAT due table: an empty label cell, then HT, TVA and TTC.
        /// </summary>
        private static readonly string[] Totaled = { string.Empty, "HT", "TVA", "TTC" };

        /// <summary>
        /// Returns the header row, then the sales row, then the payments row when payments apply,
        /// then a bold TOTAL TVA DUE row adding them cell by cell. Under the debit option all B2C
        /// sales are counted and payments are zero. Otherwise sales of category "TPS1" are left out
        /// of the 10.3 row, and PaymentRows makes up the 10.4 row.
        /// </summary>
        private List<ColumnsEntry> VatDueEntries()
        {
            var sales = SumOfDays((Collections.OnDebits
                ? Sales.B2C : Sales.B2C.Where(r => r.Category != "TPS1"))
                    .Select(r => new DayRow { Day = r.Date.GetValueOrDefault().Date, Rate = r.Rate, Ttc = r.Ttc }));
            var payments = Collections.OnDebits ? new decimal[3]
                : SumOfDays(PaymentRows.Select(r => new DayRow { Day = r.Date.GetValueOrDefault().Date, Rate = r.Rate, Ttc = r.Ttc }));
            var entries = new List<ColumnsEntry>();
            entries.Add(new ColumnsEntry(Totaled, false));
            if (Collections.OnDebits)
                entries.Add(new ColumnsEntry(ZEReportingFormat.TotalColumns("Ventes (10.3)",
                    sales[0], sales[1], sales[2]), false));
            else
            {
                entries.Add(new ColumnsEntry(ZEReportingFormat.TotalColumns("Biens (10.3)",
                    sales[0], sales[1], sales[2]), false));
                entries.Add(new ColumnsEntry(ZEReportingFormat.TotalColumns("Services (10.4)",
                    payments[0], payments[1], payments[2]), false));
            }
            entries.Add(new ColumnsEntry(ZEReportingFormat.TotalColumns("TOTAL TVA DUE",
                sales[0] + payments[0], sales[1] + payments[1], sales[2] + payments[2]), true));
            return entries;
        }

        /// <summary>
        /// Net is derived per day and rate and then added up. So, unlike the per-rate tables of
        /// BuildEntries, a rate appearing on two days contributes two separately derived nets.
        /// </summary>
        private static decimal[] SumOfDays(IEnumerable<DayRow> rows)
        {
            var total = new decimal[3];
            foreach (var rate in rows.GroupBy(r => new { r.Day, r.Rate }))
            {
                var ttc = rate.Sum(r => r.Ttc);
                var net = ZEReportingFormat.Net(ttc, rate.Key.Rate);
                total[0] += net; total[1] += ttc - net; total[2] += ttc;
            }
            return total;
        }

        /// <summary>
        /// Groups rows by day and rate for the per-day blocks. The list is not ordered; callers
        /// sort by day and rate when they print.
        /// </summary>
        private static List<DayRate> DayRates(IEnumerable<DayRow> rows)
        {
            return rows.GroupBy(r => new { r.Day, r.Rate })
                .Select(g =>
                {
                    var ttc = g.Sum(r => r.Ttc);
                    return new DayRate { Day = g.Key.Day, Rate = g.Key.Rate, Ttc = ttc, Net = ZEReportingFormat.Net(ttc, g.Key.Rate) };
                }).ToList();
        }

        /// <summary>
        /// One row of a column table. BlankBefore is the only settable property, so day titles and
        /// the flux total can be marked after creation.
        /// </summary>
        private sealed class ColumnsEntry
        {
            public ColumnsEntry(string[] cells, bool bold)
            {
                Cells = cells;
                Bold = bold;
            }

            public string[] Cells { get; }

            public bool Bold { get; }

            public bool BlankBefore { get; set; }
        }

        /// <summary>
        /// Runs lazily, emitting a blank line before any entry marked BlankBefore and then the
        /// entry's cells laid out with the shared layout.
        /// </summary>
        private static IEnumerable<ZLine> ColumnLines(IEnumerable<ColumnsEntry> entries, ZColumnsLayout layout)
        {
            foreach (var entry in entries)
            {
                if (entry.BlankBefore)
                    yield return ZLine.Blank();
                yield return ZLine.Columns(entry.Cells, layout, entry.Bold);
            }
        }

        protected override IEnumerable<ZLine> Render(int width)
        {
            yield return ZLine.Title(Title);
            if (OpenServiceExcluded)
                yield return ZLine.Note("service en cours non compris");
            yield return ZLine.Note(PaNote);
            // PerDay is read once, since every use below must agree. The column layouts serve
            // per-day reports and non-period reports. Only a period that fails the per-day test
            // falls back to plain rows.
            var perDay = PerDay;
            var columns = perDay || !Period;
            ZColumnsLayout layout = null;
            List<ColumnsEntry> dayEntries;
            ColumnsEntry fluxTotal;
            if (perDay)
            {
                dayEntries = DayBlockEntries();
                // The layout also measures the VAT due rows, so the VAT table printed after the
                // day blocks lines up with them.
                var all = dayEntries.Concat(VatDueAmounts());
                layout = new ZColumnsLayout(all.Select(e => e.Cells), width, true);
                yield return ZLine.Blank();
                foreach (var line in ColumnLines(dayEntries, layout))
                    yield return line;
            }
            else
            {
                yield return ZLine.Blank();
                yield return ZLine.Heading("E-REPORTING DE TRANSACTION (10.3)");
                if (!Period)
                {
                    var day = DateText(Sales.B2C.Select(r => r.Date));
                    if (day != null)
                        yield return ZLine.Plain(day, 1);
                }
                var anySales = false;
                var cumulatedSales = new decimal[2];
                var salesEntries = new Dictionary<string, List<ColumnsEntry>>();
                var salesTotals = new Dictionary<string, decimal[]>();
                dayEntries = null;
                fluxTotal = null;
                // Every table is built before anything is printed, because the shared layout has
                // to see all cells first. The VAT due rows are included in that measurement too.
                if (columns)
                {
                    foreach (var category in ZFiscalCategories.Order)
                    {
                        var rows = Sales.B2C.Where(r => r.Category == category).ToList();
                        if (rows.Count > 0)
                        {
                            decimal[] totals;
                            salesEntries[category] = BuildEntries(rows.Select(r => new DayRow { Day = r.Date.GetValueOrDefault().Date, Rate = r.Rate, Ttc = r.Ttc }), out totals);
                            salesTotals[category] = totals;
                        }
                    }
                    // The cross-category total exists only with two or more categories. It is
                    // printed after them, preceded by a blank line.
                    if (salesTotals.Count > 1)
                        fluxTotal = new ColumnsEntry(ZEReportingFormat.PaFields(
                            ZEReportingFormat.TotalColumns("TOTAL", salesTotals.Values.Sum(t => t[0]),
                                salesTotals.Values.Sum(t => t[1]), salesTotals.Values.Sum(t => t[2])), false), true) { BlankBefore = true };
                    if (PaymentRows.Count > 0)
                    {
                        decimal[] totals;
                        // dayEntries is reused to hold the payments table. It stays null when
                        // there are no payment rows, and then no payments table or heading is
                        // printed.
                        dayEntries = BuildEntries(PaymentRows.Select(r => new DayRow { Day = r.Date.GetValueOrDefault().Date, Rate = r.Rate, Ttc = r.Ttc }), out totals, true);
                    }
                    var all = salesEntries.Values.SelectMany(e => e)
                        .Concat(dayEntries ?? new List<ColumnsEntry>())
                        .Concat(fluxTotal != null ? new[] { fluxTotal } : new ColumnsEntry[0])
                        .Concat(VatDueAmounts());
                    layout = all.Any() ? new ZColumnsLayout(all.Select(e => e.Cells), width, false) : null;
                }
                foreach (var category in ZFiscalCategories.Order)
                {
                    // In column mode each category prints its prepared table. The continue
                    // statement skips the plain-row code below.
                    if (columns)
                    {
                        List<ColumnsEntry> categoryEntries;
                        if (salesEntries.TryGetValue(category, out categoryEntries))
                        {
                            anySales = true;
                            yield return ZLine.Heading(ZFiscalCategories.CodedLabel(category, false), 1);
                            foreach (var line in ColumnLines(categoryEntries, layout))
                                yield return line;
                        }
                        continue;
                    }
                    // Plain mode prints each category and rate as a heading with HT and TVA rows,
                    // and adds them into cumulatedSales. That sum feeds the TOTAL HT and TOTAL TVA
                    // rows after the loop.
                    foreach (var rate in Sales.B2C.Where(r => r.Category == category)
                        .GroupBy(r => r.Rate).OrderBy(g => g.Key))
                    {
                        var ttc = rate.Sum(r => r.Ttc);
                        var net = ZEReportingFormat.Net(ttc, rate.Key);
                        anySales = true;
                        cumulatedSales[0] += net;
                        cumulatedSales[1] += ttc - net;
                        yield return ZLine.Heading(
                            ZFiscalCategories.CodedLabel(category, false) + " " + ZEReportingFormat.Rate(rate.Key), 1);
                        yield return ZLine.Row("HT", ZSectionFormat.Money(net), 2);
                        yield return ZLine.Row("TVA", ZSectionFormat.Money(ttc - net), 2);
                    }
                }
                if (fluxTotal != null)
                    foreach (var line in ColumnLines(new[] { fluxTotal }, layout))
                        yield return line;
                if (!columns && anySales)
                {
                    yield return ZLine.Row("TOTAL HT", ZSectionFormat.Money(cumulatedSales[0]), 1);
                    yield return ZLine.Row("TOTAL TVA", ZSectionFormat.Money(cumulatedSales[1]), 1);
                }
                // "aucune" is printed when no category produced output, in either mode.
                if (!anySales)
                    yield return ZLine.Note("aucune", 1);

                yield return ZLine.Blank();
                yield return ZLine.Heading("E-REPORTING DE PAIEMENT (10.4)");
                // The empty note names the debit option when that option is the reason PaymentRows
                // is empty.
                if (PaymentRows.Count == 0)
                    yield return ZLine.Note(Collections.OnDebits ? "aucun (option TVA sur les débits)" : "aucun", 1);
                if (!Period)
                {
                    var day = DateText(PaymentRows.Select(r => r.Date));
                    if (day != null)
                        yield return ZLine.Plain(day, 1);
                }
                if (columns)
                {
                    if (dayEntries != null)
                    {
                        yield return ZLine.Heading(PaymentsLabel, 1);
                        foreach (var line in ColumnLines(dayEntries, layout)) yield return line;
                    }
                }
                else
                {
                    // Plain payments print only TTC collected per rate. This variable sums those
                    // TTC amounts for the TOTAL ENCAISSÉ row.
                    var net = 0m;
                    foreach (var rate in PaymentRows.GroupBy(r => r.Rate).OrderBy(g => g.Key))
                    {
                        var ttc = rate.Sum(r => r.Ttc);
                        net += ttc;
                        yield return ZLine.Row(ZEReportingFormat.Rate(rate.Key) + " ENCAISSÉ",
                            ZSectionFormat.Money(ttc), 1);
                    }
                    if (PaymentRows.Count > 0)
                        yield return ZLine.Row("TOTAL ENCAISSÉ", ZSectionFormat.Money(net), 1);
                }
            }
            yield return ZLine.Blank();
            yield return ZLine.Heading("TVA DUE");
            yield return ZLine.Note(VatDueNote);
            yield return ZLine.Plain(Collections.OnDebits ? "Option TVA sur les débits" : "Option TVA sur les encaissements");
            // In column mode only the header row goes through the table directly. Each amount row
            // then prints its label on its own line, as a heading when bold, followed by the
            // amounts with the label cell emptied. This matches the cells VatDueAmounts supplied
            // when the layout was measured.
            if (columns)
            {
                dayEntries = VatDueEntries();
                foreach (var line in ColumnLines(dayEntries.Take(1), layout)) yield return line;
                foreach (var vat in dayEntries.Skip(1))
                {
                    fluxTotal = vat;
                    yield return fluxTotal.Bold ? ZLine.Heading(fluxTotal.Cells[0]) : ZLine.Plain(fluxTotal.Cells[0]);
                    foreach (var line in ColumnLines(new[]
                    {
                        new ColumnsEntry(new[]{ string.Empty, fluxTotal.Cells[1], fluxTotal.Cells[2], fluxTotal.Cells[3] }, fluxTotal.Bold)
                    }, layout)) yield return line;
                }
            }
            else
            foreach (var vat in VatDueEntries().Skip(1))
            {
                fluxTotal = vat;
                yield return ZLine.Heading(fluxTotal.Cells[0], 1);
                yield return ZLine.Row("HT", fluxTotal.Cells[1], 2);
                yield return ZLine.Row("TVA", fluxTotal.Cells[2], 2);
                yield return ZLine.Row("TTC", fluxTotal.Cells[3], 2);
            }
        }

        /// <summary>
        /// Mirrors the rows printed in the column VAT due table, with the label cell emptied, so
        /// the layout is measured on exactly what will be drawn.
        /// </summary>
        private IEnumerable<ColumnsEntry> VatDueAmounts()
        {
            foreach (var entry in VatDueEntries())
                yield return new ColumnsEntry(new[]{ string.Empty, entry.Cells[1], entry.Cells[2], entry.Cells[3] }, entry.Bold);
        }
    }
}
