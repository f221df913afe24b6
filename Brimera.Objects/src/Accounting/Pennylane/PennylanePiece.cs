using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Brimera.Objects.Accounting.Pennylane
{
    /// <summary>One line of a Pennylane journal entry: an account and its debit or credit.</summary>
    public class PennylanePieceLine
    {
        /// <summary>Pennylane's internal id of the account.</summary>
        public long LedgerAccountId { get; set; }

        /// <summary>The account number, kept for reports to refer back to the line in our own documents.</summary>
        public string AccountNumber { get; set; }

        /// <summary>
        /// A line is expected to carry only one side; the builder splits amounts through FecSides
        /// before they land here.
        /// </summary>
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        public string Label { get; set; }
    }

    /// <summary>
    /// One piece to create in Pennylane — a journal entry with its lines.
    /// </summary>
    /// <remarks>
    /// The journal id is one per piece, resolved when the pieces are built, not per line.
    /// </remarks>
    public class PennylanePiece
    {
        /// <summary>An entry may be posted with at most this many lines.</summary>
        public const int MaxLines = 1000;

        /// <summary>The journal the whole piece belongs to.</summary>
        public string Journal { get; set; }

        public DateTime Date { get; set; }
        public string Number { get; set; }
        public string Label { get; set; }
        public List<PennylanePieceLine> Lines { get; set; } = new List<PennylanePieceLine>();

        /// <summary>Pennylane's identifier of the journal the piece is booked under, resolved at build time.</summary>
        public long JournalId { get; set; }

        /// <summary>
        /// Totals sum rounded lines, so a piece balances on the same two-decimal amounts that go on
        /// the wire.
        /// </summary>
        public decimal TotalDebit => Lines.Sum(l => ExportFamilyReader.Round(l.Debit));
        public decimal TotalCredit => Lines.Sum(l => ExportFamilyReader.Round(l.Credit));

        /// <summary>Pennylane's wire format for an amount: two decimals, invariant culture, dot separator.</summary>
        public static string Amount(decimal amount)
        {
            // Rounding first keeps the string and the totals in agreement; for example 12.345
            // becomes the same rounded value in both.
            return ExportFamilyReader.Round(amount).ToString("0.00", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The journal entry to POST: the piece label once, its lines in ledger_entry_lines[].
        /// </summary>
        public string ToRequestJson()
        {
            // Lines go out in list order, which is preview order.
            var lines = new JArray();
            foreach (var line in Lines)
            {
                lines.Add(new JObject
                {
                    ["ledger_account_id"] = line.LedgerAccountId,
                    ["debit"] = Amount(line.Debit),
                    ["credit"] = Amount(line.Credit),
                    ["label"] = line.Label ?? string.Empty
                });
            }

            var body = new JObject
            {
                ["date"] = Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                ["label"] = Label ?? string.Empty,
                ["journal_id"] = JournalId
            };
            // An empty number is left out of the body rather than sent as an empty string.
            if (!string.IsNullOrEmpty(Number))
            {
                body["piece_number"] = Number;
            }
            body["ledger_entry_lines"] = lines;
            // Compact JSON, with no indentation, for the request body.
            return body.ToString(Newtonsoft.Json.Formatting.None);
        }

        /// <summary>A human label for one piece, for logs and reports.</summary>
        public string Describe()
        {
            // Dates are written with the invariant culture, so the slashes never change with the
            // machine's locale.
            return (string.IsNullOrEmpty(Number) ? "pièce sans numéro" : Number)
                + " du " + Date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture)
                + " (" + Journal + ")";
        }

        /// <summary>Why the piece cannot be sent; null when it can.</summary>
        public string RefusalReason { get; set; }

        /// <summary>Whether the piece can be sent at all. A piece goes whole or not at all.</summary>
        public bool CanBeSent => RefusalReason == null;
    }

    /// <summary>
    /// What Pennylane stored for one piece, read back from its own answer to the POST.
    /// </summary>
    public class PennylaneCreatedEntry
    {
        /// <summary>Pennylane's identifier of the entry.</summary>
        public long Id { get; set; }
        public string Label { get; set; }
        public string PieceNumber { get; set; }
        public string Date { get; set; }
        public long JournalId { get; set; }
        public string Status { get; set; }
        public List<PennylaneCreatedLine> Lines { get; set; } = new List<PennylaneCreatedLine>();
    }

    public class PennylaneCreatedLine
    {
        public long LedgerAccountId { get; set; }

        /// <summary>Returned as a string by Pennylane, as sent.</summary>
        public string Debit { get; set; }
        public string Credit { get; set; }
        public string Label { get; set; }
    }
}
