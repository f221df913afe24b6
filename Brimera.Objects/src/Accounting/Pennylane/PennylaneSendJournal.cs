using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Brimera.Objects.Accounting.Pennylane
{
    /// <summary>One run of "Envoyer à Pennylane", kept for the audit trail.</summary>
    /// <remarks>Dates without time: they are the days the export covers; SentAt is the instant of the run.</remarks>
    public class PennylaneSendRecord
    {
        public DateTime SentAt { get; set; }
        public string Model { get; set; }
        public string Company { get; set; }

        public DateTime Begin { get; set; }
        public DateTime End { get; set; }

        public int Sent { get; set; }
        public int Refused { get; set; }
        public int NotSent { get; set; }
        public int Uncertain { get; set; }

        /// <summary>Pieces whose entry Pennylane created differently from what was sent.</summary>
        public int EchoDiffers { get; set; }

        public string StoppedBecause { get; set; }
        public List<string> Causes { get; set; } = new List<string>();

        /// <summary>
        /// Begin and End keep only the day part; SentAt keeps the full instant passed in as now.
        /// </summary>
        public static PennylaneSendRecord From(PennylaneSendResult result, string model, string company,
            DateTime begin, DateTime end, DateTime now)
        {
            return new PennylaneSendRecord
            {
                SentAt = now,
                Model = model,
                Company = company,
                Begin = begin.Date,
                End = end.Date,
                Sent = result.Count(PennylanePieceResult.Sent),
                Refused = result.Count(PennylanePieceResult.Refused),
                NotSent = result.Count(PennylanePieceResult.NotSent),
                Uncertain = result.Count(PennylanePieceResult.Uncertain),
                EchoDiffers = result.Pieces.Count(p => p.EchoDiffers),
                StoppedBecause = result.StoppedBecause,

                // One cause per distinct refusal or failure, the count attached.
                Causes = result.Pieces
                    .Where(p => !string.IsNullOrEmpty(p.Cause) && p.State != PennylanePieceResult.NotSent)
                    .GroupBy(p => p.Cause, System.StringComparer.Ordinal)
                    .OrderByDescending(g => g.Count())
                    .ThenBy(g => g.Key, System.StringComparer.Ordinal)
                    .Select(g => g.Count() + " × " + g.Key + " (ex. "
                        + string.Join(", ", System.Linq.Enumerable.Take(g, 2).Select(p => p.Piece.Describe())) + ")")
                    .ToList()
            };
        }

        /// <summary>
        /// A one-line summary; zero counts other than Sent are left out.
        /// </summary>
        public string Describe()
        {
            var culture = System.Globalization.CultureInfo.InvariantCulture;
            var line = SentAt.ToString("dd/MM/yyyy HH:mm", culture) + " · " + (Model ?? "?")
                + " · du " + Begin.ToString("dd/MM/yyyy", culture) + " au " + End.ToString("dd/MM/yyyy", culture) + " : "
                + Sent + " envoyée(s)";
            if (Refused > 0)
            {
                line += ", " + Refused + " refusée(s)";
            }

            if (NotSent > 0)
            {
                line += ", " + NotSent + " non envoyée(s)";
            }

            if (Uncertain > 0)
            {
                line += ", " + Uncertain + " incertaine(s)";
            }

            if (EchoDiffers > 0)
            {
                line += ", " + EchoDiffers + " à vérifier dans Pennylane";
            }

            return line;
        }
    }

    /// <summary>
    /// The accumulated runs of "Envoyer à Pennylane".
    /// </summary>
    /// <remarks>
    /// This record answers "was this period already sent?", so that a second run over the same period
    /// can be warned before it posts the same entries a second time.
    /// </remarks>
    public class PennylaneSendJournal
    {
        /// <summary>Records kept: the audit trail, not a growing table.</summary>
        public const int MaxRecords = 200;

        public List<PennylaneSendRecord> Records { get; set; } = new List<PennylaneSendRecord>();

        /// <summary>
        /// Newest first: inserting at index 0 and trimming the tail drops the oldest runs.
        /// </summary>
        public void Add(PennylaneSendRecord record)
        {
            // The same run recorded twice is kept once.
            if (Records.Exists(r => r.SentAt == record.SentAt
                && r.Model == record.Model && r.Begin == record.Begin && r.End == record.End
                && r.Sent == record.Sent && r.Refused == record.Refused
                && r.NotSent == record.NotSent && r.Uncertain == record.Uncertain))
            {
                return;
            }

            Records.Insert(0, record);
            if (Records.Count > MaxRecords)
            {
                // The list is trimmed back to 200 entries, dropping the oldest.
                Records.RemoveRange(MaxRecords, Records.Count - MaxRecords);
            }
        }

        /// <summary>
        /// The run that already sent something within <paramref name="begin"/>..<paramref name="end"/>. Returns null when none.
        /// </summary>
        public PennylaneSendRecord FindOverlapping(DateTime begin, DateTime end)
        {
            // Runs that sent nothing are ignored. Uncertain runs count because their entries may
            // exist. Bounds are inclusive days, so two runs sharing only their end day still
            // overlap. The newest match is returned first.
            return Records.Find(r => (r.Sent > 0 || r.Uncertain > 0) && r.Begin <= end.Date && begin.Date <= r.End);
        }

        public string ToJson()
        {
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        public static PennylaneSendJournal FromJson(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return new PennylaneSendJournal();
            }

            // A literal "null" payload also gives an empty journal.
            return JsonConvert.DeserializeObject<PennylaneSendJournal>(json) ?? new PennylaneSendJournal();
        }
    }
}
