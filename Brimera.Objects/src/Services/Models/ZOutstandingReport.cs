using System;
using System.Collections.Generic;
using System.Linq;
using Brimera.Objects;

namespace Brimera.Objects.Services.Models
{
    /// <summary>One indented part under an outstanding row: the deposit-by-invoice split ("dont acompte F1") or a grouped line
    /// ("dont emballages à l'usage de cadeaux").</summary>
    public class ZOutstandingDetail
    {
        public string Label { get; set; }
        public decimal Amount { get; set; }
    }

    /// <summary>One account row to report: its opening, the period's movements in money and an optional control closing.
    /// Kind 0 is a client account; any other kind is a professional account.</summary>
    public class ZOutstandingRowInput
    {
        public string Label { get; set; }                    // "B2C - X98", "Compte *C - X98", "Compte *E - X98" - as declared
        public string ShortLabel { get; set; }               // what the TVA rows show: label without a lead "B2C - ", else Label

        public int Kind { get; set; }                        // 0 = client account, 1 = invoices to issue, 2 = invoices sent
        public bool IsProfessional => Kind != 0;
        public decimal Advances { get; set; }                // advances already received on the account
        public decimal Opening { get; set; }
        public decimal Sales { get; set; }
        public decimal Collections { get; set; }
        public decimal TransferOut { get; set; }
        public decimal TransferIn { get; set; }
        public decimal? ClosingControl { get; set; }         // read for the gap check only
        public List<ZOutstandingDetail> Details { get; set; } = new List<ZOutstandingDetail>();
    }

    /// <summary>One row once the closing is filled: the opening plus the period's sales minus its collections.</summary>
    public class ZOutstandingLine
    {
        public string Label { get; set; }
        public string ShortLabel { get; set; }
        public int Kind { get; set; }                        // 0 = client account, 1 = invoices to issue, 2 = invoices sent
        public decimal Opening { get; set; }
        public decimal Sales { get; set; }
        public decimal Collections { get; set; }
        public decimal TransferOut { get; set; }
        public decimal TransferIn { get; set; }
        public decimal Closing { get; set; }
        public decimal? ClosingControl { get; set; }
        public bool HasGap { get; set; }                     // the control closing differs from the computed closing
        public bool IsProfessional { get; set; }             // not a client account
        public decimal Advances { get; set; }                // advances already received on the account
        public List<ZOutstandingDetail> Details { get; set; } = new List<ZOutstandingDetail>();
    }

    public class ZOutstandingData
    {
        public List<ZOutstandingLine> Lines { get; set; } = new List<ZOutstandingLine>();
    }

    public class ZOutstandingReportModel : ZSectionModelBase
    {
        public const string SectionTitle = "RESTE À ENCAISSER (ENCOURS)";   // the archived detail report
        public const string TicketTitle = "RESTE À ENCAISSER";              // the section title on the ticket
        public const string MomentX = "Au moment du X";                     // the cashier report
        public const string MomentDay = "À la fin du jour";                 // the default: at the end of the day
        public const string MomentPeriod = "À la fin de la période";        // a period declared wholesale

        public ZOutstandingReportModel() { }

        public ZOutstandingReportModel(ZOutstandingData data, string moment = null)
        {
            Title = TicketTitle;
            Data = data ?? new ZOutstandingData();
            Moment = string.IsNullOrEmpty(moment) ? MomentDay : moment;
            FillLineItems();
        }

        /// <summary>When the opening is taken - MomentX on the cashier report, else end of day.</summary>
        public string Moment { get; private set; }
        public ZOutstandingData Data { get; private set; }
        /// <summary>
        /// A line counts if any figure or a detail is present; transfers and advances alone do not
        /// make the section show.
        /// </summary>
        public override bool HasData => Data.Lines.Any(l => l.Opening != 0m || l.Sales != 0m || l.Collections != 0m || l.Closing != 0m || l.Details.Count > 0);

        /// <summary>Builds one line per row: closing = opening + sales - collections, flagged with a gap when the control
        /// closing differs. Without advances given, they are taken from the negative "acompte" details.</summary>
        public static ZOutstandingData Build(IEnumerable<ZOutstandingRowInput> rows)
        {
            ZOutstandingData data = new ZOutstandingData();
            foreach (ZOutstandingRowInput r in (rows ?? Enumerable.Empty<ZOutstandingRowInput>()).Where(r => r != null))
            {
                // Transfers are carried over but do not enter the closing: opening 100, sales 50,
                // collections 30 gives 80 whatever TransferOut and TransferIn are.
                decimal closing = r.Opening + r.Sales - r.Collections;
                data.Lines.Add(new ZOutstandingLine
                {
                    Label = r.Label,
                    ShortLabel = string.IsNullOrEmpty(r.ShortLabel) ? r.Label : r.ShortLabel,
                    Kind = r.Kind,
                    Opening = r.Opening,
                    Sales = r.Sales,
                    Collections = r.Collections,
                    TransferOut = r.TransferOut,
                    TransferIn = r.TransferIn,
                    Closing = closing,
                    ClosingControl = r.ClosingControl,
                    HasGap = r.ClosingControl.HasValue && r.ClosingControl.Value != closing,
                    IsProfessional = r.IsProfessional,
                    Advances = r.Advances != 0m
                        ? r.Advances
                        : -((r.Details ?? new List<ZOutstandingDetail>())
                            .Where(d => d.Label != null && d.Label.StartsWith("acompte") && d.Amount < 0).Sum(d => d.Amount)),
                    Details = r.Details ?? new List<ZOutstandingDetail>()
                });
            }
            return data;
        }

        protected override IEnumerable<ZLine> Render(int width)
        {
            yield return ZLine.Title(Title);

            if (Data.Lines.Count == 0)
            {
                yield return ZLine.Note("Aucun", 0);
                yield break;
            }

            yield return ZLine.Note(Moment, 0);

            // Only client accounts count as owed, and only when closing plus advances is positive,
            // so a client account in credit never lowers the owed total. Closing -20 with advances
            // 50 owes 30.
            var owed = Data.Lines.Where(l => !l.IsProfessional && l.Closing + l.Advances > 0m).ToList();   // the client accounts still owing
            // Kind 1 and 2 are totalled on the closing alone, without advances, and their negative
            // closings are not filtered out.
            var toInvoice = Data.Lines.Where(l => l.Kind == 1).ToList();       // not invoiced yet
            var unpaid = Data.Lines.Where(l => l.Kind == 2).ToList();          // already invoiced
            decimal owedTotal = owed.Sum(l => l.Closing + l.Advances);
            decimal toInvoiceTotal = toInvoice.Sum(l => l.Closing);
            decimal unpaidTotal = unpaid.Sum(l => l.Closing);

            // The three totals can be zero while lines exist, for example when an owed closing is
            // balanced by a negative one; the ticket then says there is nothing to collect and
            // prints no detail.
            if (owedTotal == 0m && toInvoiceTotal == 0m && unpaidTotal == 0m)
            {
                yield return ZLine.Note("Rien à encaisser", 0);
                yield break;
            }

            yield return ZLine.Blank();
            if (owedTotal != 0m)
            {
                yield return ZLine.Group("Vos clients vous doivent", ZSectionFormat.Money(owedTotal), 0);
            }
            if (toInvoiceTotal != 0m)
            {
                yield return ZLine.Group("Factures à établir", ZSectionFormat.Money(toInvoiceTotal), 0);
            }
            if (unpaidTotal != 0m)
            {
                yield return ZLine.Group("Factures envoyées, non payées", ZSectionFormat.Money(unpaidTotal), 0);
            }

            // Zero-amount details are dropped from the ticket but still printed in RenderTable.
            var detailToInvoice = toInvoice.SelectMany(l => l.Details).Where(d => d.Amount != 0m).ToList();
            var detailUnpaid = unpaid.SelectMany(l => l.Details).Where(d => d.Amount != 0m).ToList();
            // This check also covers the case where only one or two group totals are non-zero but
            // there is nothing to itemise.
            if (detailToInvoice.Count == 0 && detailUnpaid.Count == 0 && owed.Count == 0)
            {
                yield break;
            }

            yield return ZLine.Blank();
            yield return ZLine.Heading("Détail, pour le contrôle", 0);
            if (detailToInvoice.Count > 0)
            {
                yield return ZLine.Note("Factures à établir", 1);
                foreach (ZOutstandingDetail d in detailToInvoice)
                {
                    yield return ZLine.Row(ShortDetail(d.Label), ZSectionFormat.Money(d.Amount), 2);
                }
            }
            if (detailUnpaid.Count > 0)
            {
                yield return ZLine.Note("Factures envoyées, non payées", 1);
                foreach (ZOutstandingDetail d in detailUnpaid)
                {
                    yield return ZLine.Row(ShortDetail(d.Label), ZSectionFormat.Money(d.Amount), 2);
                }
            }
            if (owed.Count > 0)
            {
                yield return ZLine.Note("Ventes non payées, par taux de TVA", 1);
                foreach (ZOutstandingLine l in owed)
                {
                    yield return ZLine.Row(l.ShortLabel, ZSectionFormat.Money(l.Closing + l.Advances), 2);
                }
            }
        }

        private static string ShortDetail(string label)
        {
            // "Compte X1" reads better as the bare account number
            if (label != null && label.StartsWith("Compte ", StringComparison.OrdinalIgnoreCase))
            {
                // The prefix test ignores case, and the text after the prefix keeps its own case.
                return label.Substring("Compte ".Length);
            }
            return label;
        }

        /// <summary>The archived report table: opening, sales, collections and closing, with each row's details.</summary>
        public List<string> RenderTable(int width)
        {
            List<string> lines = ZSectionFormat.Header(SectionTitle, width);
            if (Data.Lines.Count == 0)
            {
                lines.Add("Aucun");
                return lines;
            }
            // With a width of 51, each of the four money columns gets (51 - 11) / 4 = 10
            // characters. Any remainder of the division is left unused.
            int nameWidth = 11;
            int numberWidth = (width - nameWidth) / 4;
            lines.Add(new string(' ', nameWidth) +
                      "Début".PadLeft(numberWidth) +
                      "+Ventes".PadLeft(numberWidth) +
                      "-Encais.".PadLeft(numberWidth) +
                      "Fin".PadLeft(numberWidth));
            foreach (ZOutstandingLine l in Data.Lines)
            {
                // PadRight never cuts a label, so a label longer than eleven characters pushes the
                // figures on that row to the right.
                lines.Add(l.Label.PadRight(nameWidth) +
                          ZSectionFormat.Money(l.Opening).PadLeft(numberWidth) +
                          ZSectionFormat.Money(l.Sales).PadLeft(numberWidth) +
                          ZSectionFormat.Money(l.Collections).PadLeft(numberWidth) +
                          ZSectionFormat.Money(l.Closing).PadLeft(numberWidth));
                foreach (ZOutstandingDetail d in l.Details)
                {
                    // Detail amounts take a fixed 12-character column at the right edge, so they
                    // do not line up with the four money columns above.
                    lines.Add(("  dont " + d.Label).PadRight(width - 12) + ZSectionFormat.Money(d.Amount).PadLeft(12));
                }
            }
            return lines;
        }
    }
}
