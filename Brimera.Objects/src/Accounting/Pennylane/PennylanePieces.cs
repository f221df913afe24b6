/*
 * Groups preview entries into Pennylane pieces by PennylaneMatcher.PieceKey, one piece per key in
 * the order keys first appear. Each piece gets its lines, ledger account ids and journal id from
 * the match result. Each piece is then checked in turn, and the first failed check sets its
 * RefusalReason. Build returns every piece, refused ones included.
 */
using System.Collections.Generic;
using System.Linq;
using Brimera.Objects.Api.Universal.Payloads;

namespace Brimera.Objects.Accounting.Pennylane
{
    /// <summary>
    /// Turns a crossed preview into Pennylane pieces, that is journal entries.
    /// </summary>
    /// <remarks>
    /// One entry per (journal, date, piece reference). Lines are kept in preview order.
    /// </remarks>
    public static class PennylanePieces
    {
        /// <summary>
        /// Builds and checks the pieces of a preview crossed by <paramref name="match"/>.
        /// </summary>
        public static List<PennylanePiece> Build(IEnumerable<AccountingPreviewEntry> entries, PennylaneMatchResult match)
        {
            // If the match holds two lines for the same entry, the later one replaces the earlier.
            var lineByEntry = new Dictionary<AccountingPreviewEntry, PennylaneMatchedLine>();
            foreach (var line in match.Lines)
            {
                lineByEntry[line.Entry] = line;
            }

            var pieces = new List<PennylanePiece>();
            // Ordinal comparison, so keys that differ only in case make separate pieces.
            var byKey = new Dictionary<string, PennylanePiece>(System.StringComparer.Ordinal);
            // Starts at zero for each new piece, so the check loop can read the count of every
            // piece.
            var unresolvedCounts = new Dictionary<PennylanePiece, int>();

            // Null entries give an empty list.
            foreach (var e in entries ?? Enumerable.Empty<AccountingPreviewEntry>())
            {
                var key = PennylaneMatcher.PieceKey(e);
                // The first entry of a key sets the piece's journal (trimmed, empty when null),
                // day and number; later entries of that key don't change them.
                if (!byKey.TryGetValue(key, out var piece))
                {
                    piece = new PennylanePiece
                    {
                        Journal = (e.Journal ?? string.Empty).Trim(),
                        Date = e.Date.Date,
                        Number = e.Piece
                    };
                    byKey[key] = piece;
                    pieces.Add(piece);
                    unresolvedCounts[piece] = 0;
                }

                // An unmatched entry keeps its piece but adds no line; it is only counted, so the
                // piece is refused later.
                if (!lineByEntry.TryGetValue(e, out var matched))
                {
                    unresolvedCounts[piece]++;
                    continue;
                }

                // Each matched line sets this again, so the last matched entry's journal id is the
                // one kept.
                piece.JournalId = matched.JournalId;
                AccountingFileWriter.FecSides(e.Debit, e.Credit, out var debit, out var credit);

                piece.Lines.Add(new PennylanePieceLine
                {
                    LedgerAccountId = matched.LedgerAccountId,
                    AccountNumber = e.Compte,
                    Debit = debit,
                    Credit = credit,
                    Label = e.Libelle
                });

                // An empty label is not null, so it can still become the piece label.
                if (e.Libelle != null)
                {
                    // The piece takes the first line label it meets.
                    piece.Label = piece.Label == null ? e.Libelle : piece.Label;
                }
            }

            // Only the first failed check is recorded: a piece with one unresolved entry and one
            // line is refused for the unresolved entry.
            foreach (var piece in pieces)
            {
                if (unresolvedCounts[piece] > 0)
                {
                    piece.RefusalReason = unresolvedCounts[piece]
                        + " ligne(s) sans journal ou sans compte dans le dossier (voir CORRESPONDANCE)";
                    continue;
                }

                if (piece.Lines.Count < 2)
                {
                    piece.RefusalReason = "une ligne seule : une écriture en demande deux au moins";
                    continue;
                }

                // For example, 1001 lines are refused and 1000 are allowed.
                if (piece.Lines.Count > PennylanePiece.MaxLines)
                {
                    piece.RefusalReason = piece.Lines.Count + " lignes : Pennylane en accepte "
                        + PennylanePiece.MaxLines + " au plus par écriture";
                    continue;
                }

                // Both totals add up each line's amount after ExportFamilyReader.Round, so a debit
                // of 100.00 against a credit of 99.99 is refused.
                if (piece.TotalDebit != piece.TotalCredit)
                {
                    piece.RefusalReason = "pièce déséquilibrée (débit " + PennylanePiece.Amount(piece.TotalDebit)
                        + ", crédit " + PennylanePiece.Amount(piece.TotalCredit) + ")";
                }
            }

            // Refused pieces stay in the list, and CanBeSent tells them apart.
            return pieces;
        }
    }
}
