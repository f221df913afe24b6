/*
 * Models the bills the till still holds open, and stores them on the server as text chunks that
 * can be read back and totalled. Serialize sorts the bills and writes each one as a seven-field
 * line separated by `;`. It then packs the lines, joined by newlines, into chunks of at most
 * ChunkLimit characters. Parse reverses this and rejects the whole input on the first malformed
 * row. Dashboard builds a BillDocument for each bill and passes the list to BillDashboard.Compute.
 * DashboardByCustomer runs Dashboard once per customer, and Ageing sorts invoice amounts into
 * lateness buckets.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects
{
	// Une pièce non soldée, telle que la caisse locale la connaît.

	public sealed class OpenBill
	{
		public Guid CustomerId { get; set; }
		public string BillNumber { get; set; }
		public EBillDocumentKind Kind { get; set; }
		/// <summary>
		/// Not nullable: when the stored date can't be read, Parse sets it to DateTime.MinValue.
		/// </summary>
		public DateTime BillDate { get; set; }
		public DateTime? DueDate { get; set; }
		public decimal Remaining { get; set; }
		public DateTime? LastReminderDate { get; set; }
	}
	// Le cumul des créances, tel qu'il est conservé sur le serveur.

	public static class OpenBillLedger
	{
		// ==================== Format ====================

		public const int Version = 1;

		public const string VersionCode = "CREANCE_V";
		public const string ChunkPrefix = "CREANCE_L";
		public const string MarkPrefix = "CREANCE_M_";
		public const string AllCustomers = "*";

		// Un marqueur et un paragraphe doivent tenir dans les 4 000
		// caractères du Memo, avec leur code.

		public const int MaxMarks = 200;
		/// <summary>
		/// A newline plus the next line may not push a chunk past this limit. 3900 leaves 100 of
		/// the Memo's 4,000 characters free.
		/// </summary>
		public const int ChunkLimit = 3900;
		/// <summary>
		/// Ageing buckets: 0 is not yet due, 1 is up to 30 days late, 2 is 31–60, 3 is 61–90 and 4
		/// is beyond 90.
		/// </summary>
		public const int AgeingBucketCount = 5;

		/// <summary>
		/// Pads the index to four digits, so 7 gives "CREANCE_L0007".
		/// </summary>
		public static string ChunkCode(int index)
		{
			return ChunkPrefix + index.ToString("0000", System.Globalization.CultureInfo.InvariantCulture);
		}

		// ==================== Sérialisation ====================

		private static string Day(DateTime? date)
		{
			// A null date becomes an empty field, which ParseDay reads back as null.
			return date.HasValue ? date.Value.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture) : string.Empty;
		}

		/// <summary>
		/// Any text that is not exactly yyyyMMdd, the empty string included, gives null.
		/// </summary>
		private static DateTime? ParseDay(string text)
		{
			DateTime value;
			return DateTime.TryParseExact(text, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture,
				System.Globalization.DateTimeStyles.None, out value) ? value : null;
		}

		/// <summary>
		/// The GUID is written in "N" form, 32 hex digits with no hyphens, as Parse requires. The
		/// amount uses the invariant culture, so the decimal point doesn't depend on the machine.
		/// </summary>
		private static string Line(OpenBill bill)
		{
			// GUID, numéro, nature, émission, échéance, reste, dernière relance.
			// Le numéro est assaini : le `;` et le saut de ligne ne servent pas
			// de séparateurs.
			return string.Join(";", new[]
			{
				bill.CustomerId.ToString("N"),
				(bill.BillNumber ?? string.Empty).Replace(';', ',').Replace('\n', ' '),
				((int)bill.Kind).ToString(System.Globalization.CultureInfo.InvariantCulture),
				Day(bill.BillDate),
				Day(bill.DueDate),
				bill.Remaining.ToString(System.Globalization.CultureInfo.InvariantCulture),
				Day(bill.LastReminderDate)
			});
		}

		/// <summary>
		/// No bills give an empty list. The sort keeps each customer's lines next to each other.
		/// </summary>
		public static List<string> Serialize(IEnumerable<OpenBill> bills)
		{
			// Trié sur le tiers, puis la date d'émission, puis le numéro.
			var ordered = bills
				.OrderBy(b => b.CustomerId)
				.ThenBy(b => b.BillDate)
				.ThenBy(b => b.BillNumber, StringComparer.Ordinal);

			var chunks = new List<string>();
			var builder = new System.Text.StringBuilder();

			foreach (var bill in ordered)
			{
				var line = Line(bill);

				// With 3850 characters buffered and a 60-character line, 3850+1+60=3911 exceeds
				// 3900, so the chunk is flushed. A single line longer than the limit still goes
				// alone into its own chunk.
				if (builder.Length > 0 && builder.Length + 1 + line.Length > ChunkLimit)
				{
					chunks.Add(builder.ToString());
					builder.Clear();
				}

				// The newline goes only between lines, so no chunk ends with one.
				if (builder.Length > 0)
					builder.Append('\n');

				builder.Append(line);
			}

			// Flushes the last, partly filled chunk.
			if (builder.Length > 0)
				chunks.Add(builder.ToString());

			return chunks;
		}

		// ==================== Lecture ====================

		public static List<OpenBill> Parse(IEnumerable<string> chunks)
		{
			var results = new List<OpenBill>();

			foreach (var chunk in chunks)
			{
				// A null chunk counts as empty, and blank rows are skipped.
				foreach (var row in (chunk ?? string.Empty).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
				{
					var fields = row.Split(';');
					Guid customerId;
					int kind;
					decimal remaining;

					// Because Line replaces `;` in the number, a well-formed row always splits
					// into exactly seven fields.
					if (fields.Length != 7 ||
						!Guid.TryParseExact(fields[0], "N", out customerId) ||
						!int.TryParse(fields[2], System.Globalization.NumberStyles.Integer,
							System.Globalization.CultureInfo.InvariantCulture, out kind) ||
						!decimal.TryParse(fields[5], System.Globalization.NumberStyles.Number,
							System.Globalization.CultureInfo.InvariantCulture, out remaining))
					{
						throw new System.FormatException("Cumul des créances illisible : " + row);
					}

					results.Add(new OpenBill
					{
						CustomerId = customerId,
						BillNumber = fields[1],
						Kind = (EBillDocumentKind)kind,
						BillDate = ParseDay(fields[3]) ?? DateTime.MinValue,
						DueDate = ParseDay(fields[4]),
						Remaining = remaining,
						LastReminderDate = ParseDay(fields[6])
					});
				}
			}

			return results;
		}

		// ==================== Calculs ====================

		public static BillDashboard Dashboard(IEnumerable<OpenBill> bills, DateTime today, Guid? customerId = null)
		{
			var documents = new List<BillDocument>();
			foreach (var bill in bills)
			{
				// With a customerId, the bills of every other customer are left out.
				if (customerId.HasValue && bill.CustomerId != customerId.Value)
					continue;

				var state = BillDocument.StateOf(bill.Kind, false, false, true, bill.Remaining, bill.DueDate, today);

				documents.Add(new BillDocument
				{
					Kind = bill.Kind,
					State = state,
					Remaining = bill.Remaining,
					DueDate = bill.DueDate,
					LastReminderDate = bill.LastReminderDate,
					ReminderDue = InvoiceReminder.IsDue(state, bill.DueDate, bill.LastReminderDate, today)
				});
			}

			return BillDashboard.Compute(documents);
		}

		public static decimal[] Ageing(IEnumerable<OpenBill> bills, DateTime today)
		{
			var buckets = new decimal[AgeingBucketCount];

			foreach (var bill in bills)
			{
				if (bill.Kind != EBillDocumentKind.Invoice && bill.Kind != EBillDocumentKind.MonthlyInvoice)
					continue;

				var state = BillDocument.StateOf(bill.Kind, false, false, true, bill.Remaining, bill.DueDate, today);

				// Bills in any other state are not counted.
				if (state == EBillDocumentState.Unpaid)
					buckets[0] += bill.Remaining;
				else if (state == EBillDocumentState.Overdue)
				{
					// The time of day is dropped, so only whole days count: 45 days late goes to
					// bucket 2, and 91 to bucket 4.
					var late = (today.Date - bill.DueDate.Value.Date).Days;
					buckets[late <= 30 ? 1 : late <= 60 ? 2 : late <= 90 ? 3 : 4] += bill.Remaining;
				}
			}

			return buckets;
		}

		public static Dictionary<Guid, BillDashboard> DashboardByCustomer(IEnumerable<OpenBill> bills, DateTime today)
		{
			var results = new Dictionary<Guid, BillDashboard>();

			foreach (var group in
				System.Linq.Enumerable.GroupBy(bills, b => b.CustomerId))
			{
				// Each group holds one customer's bills, so no further filter is passed.
				results[group.Key] = Dashboard(group, today, null);
			}

			return results;
		}
	}
}
