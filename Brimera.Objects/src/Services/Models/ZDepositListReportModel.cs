using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Brimera.Objects.Services.Models
{
	/// <summary>
	/// Une ligne par commande portant un acompte.
	/// </summary>
	public class ZDepositListRow
	{
		public string Order { get; set; }

		public string Customer { get; set; }

		public string PaymentTypes { get; set; }

		public decimal Amount { get; set; }
	}

	/// <summary>
	/// Section LISTE DES ACOMPTES du ticket de fond de caisse.
	/// Le detail est liste jusqu'a 30 lignes ; au-dela, seul le total
	/// est imprime.
	/// </summary>
	public class ZDepositListReportModel : ZSectionModelBase
	{
		public const int MaxListedRows = 30;

		public ZDepositListReportModel(IEnumerable<ZDepositListRow> rows)
		{
			Title = "LISTE DES ACOMPTES";
			// Zero-amount rows are removed here, so they affect neither the count, the total nor
			// HasData.
			Rows = (rows ?? Enumerable.Empty<ZDepositListRow>()).Where(r => r.Amount != 0m).ToList();
			FillLineItems();
		}

		public static ZDepositListReportModel Build(IEnumerable<ZDepositListRow> rows)
		{
			return new ZDepositListReportModel(rows);
		}

		public List<ZDepositListRow> Rows { get; }

		public override bool HasData { get { return Rows.Count > 0; } }

		protected override IEnumerable<ZLine> Render(int width)
		{
			yield return ZLine.Title(Title);
			// Above 30 rows the detail is replaced by a note, but the total line still reports the
			// count and the sum of every row.
			if (Rows.Count <= MaxListedRows)
			{
				foreach (ZDepositListRow row in Rows)
				{
					// Empty or blank parts are skipped so no double spaces appear; the remaining
					// parts are trimmed.
					yield return ZLine.Row(string.Join(" ", new[] { row.Order, row.Customer, row.PaymentTypes }
						.Where(it => !string.IsNullOrWhiteSpace(it)).Select(it => it.Trim())), ZSectionFormat.Money(row.Amount), 1);
				}
			}
			else
			{
				yield return ZLine.Note("liste détaillée dans les rapports du jour", 0);
			}
			yield return ZLine.Total("TOTAL (" + Rows.Count.ToString(CultureInfo.CurrentCulture) + ")", ZSectionFormat.Money(Rows.Sum(r => r.Amount)));
		}
	}
}
