/*
 * Builds the credit-notes and cancellations section of the Z report. Build turns raw input into
 * ZCreditNotesData, dropping null rows and summing their amounts. The constructor stores that data
 * and calls FillLineItems. Render produces the title, a total, one row per credit note and then
 * the cancelled-before-payment block.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects.Services.Models
{
	/// <summary>Une ligne d'avoir/annulation du jour.</summary>
	public class ZCreditNoteRow
	{
		public string Reference { get; set; }
		public string Label { get; set; }
		public decimal Amount { get; set; }
	}

	public class ZCreditNotesInput
	{
		public List<ZCreditNoteRow> Rows { get; set; } = new List<ZCreditNoteRow>();
		public int CancelledBeforePaymentCount { get; set; }
		public decimal CancelledBeforePaymentAmount { get; set; }
	}

	public class ZCreditNotesData
	{
		public List<ZCreditNoteRow> Rows { get; set; } = new List<ZCreditNoteRow>();
		public decimal Total { get; set; }
		public int CancelledBeforePaymentCount { get; set; }
		public decimal CancelledBeforePaymentAmount { get; set; }
		/// <summary>
		/// The cancelled amount is not checked, so a nonzero amount with a zero count still counts
		/// as empty.
		/// </summary>
		public bool IsEmpty { get { return Rows.Count == 0 && CancelledBeforePaymentCount == 0; } }
	}

	/// <summary>
	/// Section du ticket Z des avoirs et des tickets annules caisse
	/// avant paiement.
	/// </summary>
	public class ZCreditNotesReportModel : ZSectionModelBase
	{
		public const string SectionTitle = "AVOIRS ET ANNULATIONS";

		public ZCreditNotesReportModel()
		{
		}

		public ZCreditNotesReportModel(ZCreditNotesData data)
		{
			Title = SectionTitle;
			// Null data becomes an empty instance, which renders only the title and "Aucun".
			Data = data ?? new ZCreditNotesData();
			FillLineItems();
		}

		public ZCreditNotesData Data { get; private set; }

		public override bool HasData { get { return !Data.IsEmpty; } }

		public static ZCreditNotesData Build(ZCreditNotesInput input)
		{
			input = input ?? new ZCreditNotesInput();
			// Nulls are removed before summing, so Total covers exactly the listed rows: rows of
			// 10, null and -4 give a Total of 6.
			var rows = input.Rows.Where(r => r != null).ToList();
			return new ZCreditNotesData
			{
				Rows = rows,
				Total = rows.Sum(r => r.Amount),
				CancelledBeforePaymentCount = input.CancelledBeforePaymentCount,
				CancelledBeforePaymentAmount = input.CancelledBeforePaymentAmount
			};
		}

		protected override IEnumerable<ZLine> Render(int width)
		{
			yield return ZLine.Title(Title);
			if (Data.IsEmpty)
			{
				yield return ZLine.Note("Aucun", 0);
				yield break;
			}

			yield return ZLine.Total("TOTAL", ZSectionFormat.Money(Data.Total));
			yield return ZLine.Blank();
			foreach (ZCreditNoteRow row in Data.Rows)
			{
				// A null Reference adds nothing and Trim drops the leading space, so a null
				// Reference with the Label "X" prints "X".
				yield return ZLine.Row(((row.Reference ?? string.Empty) + " " + row.Label).Trim(), ZSectionFormat.Money(row.Amount), 1);
			}

			// This block is shown only for a positive count, and its amount is not part of Total.
			if (Data.CancelledBeforePaymentCount > 0)
			{
				if (Data.Rows.Count > 0)
				{
					yield return ZLine.Blank();
				}
				yield return ZLine.Group("TICKETS ANNULÉS AVANT PAIEMENT", ZSectionFormat.Money(Data.CancelledBeforePaymentAmount), 0);
				yield return ZLine.Row("nombre de tickets", Data.CancelledBeforePaymentCount.ToString(System.Globalization.CultureInfo.InvariantCulture), 1);
				yield return ZLine.Note("hors ventes, hors encaissements", 1);
			}
		}
	}
}
