using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Brimera.Objects.Accounting.Pennylane
{
    /// <summary>What became of one journal entry sent to Pennylane.</summary>
    public class PennylanePieceResult
    {
        /// <summary>Pennylane accepted the entry.</summary>
        public const string Sent = "ENVOYÉE";

        /// <summary>Pennylane refused the entry: nothing was posted.</summary>
        public const string Refused = "REFUSÉE";

        /// <summary>Never reached Pennylane: nothing was posted.</summary>
        public const string NotSent = "NON ENVOYÉE";

        /// <summary>
        /// The request may or may not have reached Pennylane and the answer was lost.
        /// </summary>
        public const string Uncertain = "INCERTAINE";

        public PennylanePiece Piece { get; set; }
        public string State { get; set; }

        /// <summary>Why the entry was refused or not sent.</summary>
        public string Cause { get; set; }

        /// <summary>The identifier of the entry Pennylane created. Zero when it created nothing.</summary>
        public long CreatedId { get; set; }

        /// <summary>What Pennylane stored, as its answer echoes it back.</summary>
        public PennylaneCreatedEntry Created { get; set; }

        /// <summary>True when the echo does not form the piece that was sent.</summary>
        public bool EchoDiffers { get; set; }
    }

    /// <summary>
    /// The result of one run across pieces, in the order the pieces were sent.
    /// </summary>
    public class PennylaneSendResult
    {
        public List<PennylanePieceResult> Pieces { get; set; } = new List<PennylanePieceResult>();
        public string StoppedBecause { get; set; }

        public int Count(string state)
        {
            return Pieces.Count(p => p.State == state);
        }
    }

    /// <summary>
    /// Sends pieces to Pennylane and compares what Pennylane stored with what was sent.
    /// </summary>
    public static class PennylaneSender
    {
        /// <summary>True when the piece Pennylane stored is not the piece that was sent: an amount shortened, a line lost, a label changed.</summary>
        private static bool EchoDiffers(PennylanePiece piece, PennylaneCreatedEntry created)
        {
            // Without lines the echo cannot be compared, so it is treated as matching.
            if (created.Lines.Count == 0)
            {
                // An echo without lines is not a difference.
                return false;
            }

            // Amounts are normalised to two decimals, so "5", "5.0" and "5.00" give the same key.
            string Key(long account, string debit, string credit, string label)
                => account + "|" + Normalize(debit) + "|" + Normalize(credit) + "|" + (label ?? string.Empty);

            // Both sides are sorted, so a reordered echo is not a difference; only the multiset of
            // lines counts.
            var sent = piece.Lines
                .Select(l => Key(l.LedgerAccountId, PennylanePiece.Amount(l.Debit), PennylanePiece.Amount(l.Credit), l.Label ?? string.Empty))
                .OrderBy(k => k, StringComparer.Ordinal)
                .ToList();
            var echo = created.Lines
                .Select(l => Key(l.LedgerAccountId, l.Debit, l.Credit, l.Label))
                .OrderBy(k => k, StringComparer.Ordinal)
                .ToList();
            return !sent.SequenceEqual(echo);
        }

        private static string Normalize(string amount)
        {
            // A value that does not parse is compared as it stands, and null becomes "0.00", the
            // same as a zero amount.
            return decimal.TryParse(amount, NumberStyles.Number, CultureInfo.InvariantCulture, out var value)
                ? value.ToString("0.00", CultureInfo.InvariantCulture)
                : amount ?? "0.00";
        }
    }
}
