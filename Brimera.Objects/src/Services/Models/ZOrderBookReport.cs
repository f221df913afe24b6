/*
 * Builds and renders the order-book section of a Z report: invoices or orders not yet finally
 * collected, each with the deposit received on it. Build drops null rows, sorts the rest by date
 * then reference, and totals the deposits into a ZOrderBookData. The constructor takes that data,
 * sets the section title and calls FillLineItems. Render yields the title, then either a lone
 * "Aucune" note or the total, a note, a blank line and one indented row per entry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Brimera.Objects;

namespace Brimera.Objects.Services.Models
{
    /// <summary>One order-book declaration row: an invoice/order whose final collection has not happened.</summary>
    public class ZOrderBookRow
    {
        public string Reference { get; set; }   // n° de la facture-support ou du TEMP/REPRISE
        public string FileLabel { get; set; }   // "X1" ou "F1"
        public DateTime Date { get; set; }      // date de la facture-support ou du TEMP/REPRISE
        public string Label { get; set; }       // nom du client, ou du bijou pour le TEMP/REPRISE
        public decimal DepositReceived { get; set; }
    }

    public class ZOrderBookData
    {
        public List<ZOrderBookRow> Rows { get; set; } = new List<ZOrderBookRow>();
        public decimal TotalDeposits { get; set; }
    }

    public class ZOrderBookReportModel : ZSectionModelBase
    {
        public const string SectionTitle = "COMMANDES EN COURS";

        public ZOrderBookReportModel() { }

        public ZOrderBookReportModel(ZOrderBookData data)
        {
            Title = SectionTitle;
            // A null argument becomes an empty data set, so HasData and Render can read Rows
            // without a null check.
            Data = data ?? new ZOrderBookData();
            FillLineItems();
        }

        public ZOrderBookData Data { get; private set; }
        public override bool HasData => Data.Rows.Count > 0;

        protected override IEnumerable<ZLine> Render(int width)
        {
            yield return ZLine.Title(Title);

            if (Data.Rows.Count == 0)
            {
                yield return ZLine.Note("Aucune", 0);
                yield break;
            }

            yield return ZLine.Total("TOTAL", ZSectionFormat.Money(Data.TotalDeposits));
            yield return ZLine.Note("acomptes reçus des commandes non réalisées", 0);
            yield return ZLine.Blank();

            foreach (ZOrderBookRow r in Data.Rows)
            {
                // Empty parts are dropped along with their trailing space, e.g. FileLabel "F1", no
                // Reference, Label "Bague", 3 March gives "F1 Bague 03/03".
                string prefix = (string.IsNullOrEmpty(r.FileLabel) ? string.Empty : r.FileLabel + " ") +
                                (string.IsNullOrEmpty(r.Reference) ? string.Empty : r.Reference + " ") +
                                (string.IsNullOrEmpty(r.Label) ? string.Empty : r.Label + " ") +
                                r.Date.ToString("dd/MM", CultureInfo.InvariantCulture);
                yield return ZLine.Row(prefix.Trim(), ZSectionFormat.Money(r.DepositReceived), 1);
            }
        }

        /// <summary>Drops empty rows, orders the rest by date then reference, and totals the deposits received.</summary>
        public static ZOrderBookData Build(IEnumerable<ZOrderBookRow> rows)
        {
            // A null sequence yields no rows and a zero total.
            List<ZOrderBookRow> ordered = (rows ?? Enumerable.Empty<ZOrderBookRow>())
                .Where(r => r != null)
                .OrderBy(r => r.Date)
                .ThenBy(r => r.Reference ?? string.Empty, StringComparer.Ordinal)
                .ToList();

            return new ZOrderBookData
            {
                Rows = ordered,
                TotalDeposits = ordered.Sum(r => r.DepositReceived)
            };
        }
    }
}
