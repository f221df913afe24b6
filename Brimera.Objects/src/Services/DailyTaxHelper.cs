using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects.Services
{
	/// <summary>
	/// Une ligne de taxe quotidienne telle que restituée par p_ReportingSales_GetDailyTax_v1.
	/// La requête renvoie le montant taxes incluses ; le détail HT/TVA est calculé depuis le taux.
	/// </summary>
	public class DailyTaxAmount
	{
		public DateTime Day { get; set; }
		public double TaxRate { get; set; }
		public decimal AmountTtc { get; set; }
		public int Category { get; set; }
	}

	/// <summary>
	/// Une ligne du récapitulatif des taxes d'une période.
	/// En POS, un taux au libellé ambigu se répartit sur plusieurs lignes : une par catégorie,
	/// chacune portant son libellé.
	/// </summary>
	public class TaxBreakdownLine
	{
		public double TaxRate { get; set; }
		public int Category { get; set; }
		public decimal AmountTtc { get; set; }
		public decimal AmountExcludingTax { get; set; }
		public decimal TaxAmount { get; set; }
	}

	/// <summary>
	/// Cumul des taxes sur une période, par sommation des valeurs stockées et non par décomposition du
	/// total TTC : le TTC étant arrondi à la vente, le décomposer au moment du cumul ferait diverger le
	/// récapitulatif de la somme des tickets (POS et V1). Le HT affiché se déduit du TTC arrondi, jamais
	/// du montant HT stocké, absent sur les commandes versées via le contournement SP V2.
	/// </summary>
	public static class DailyTaxHelper
	{
		/// <summary>Montant HT d'un montant TTC à un taux donné, arrondi à 2 décimales.</summary>
		public static decimal ExcludingTax(decimal ttc, double taxRate)
		{
			// Example: 12.00 TTC at a rate of 0.2 gives 12.00 / 1.2 = 10.00 HT.
			return Math.Round(ttc / (decimal)(1 + taxRate), 2, MidpointRounding.AwayFromZero);
		}

		/// <summary>Montant de TVA d'un montant TTC à un taux donné, arrondi à 2 décimales.</summary>
		public static decimal TaxAmount(decimal ttc, double taxRate)
		{
			// Tax is TTC minus the rounded HT, so HT + tax always equals TTC exactly, with no
			// second rounding.
			return ttc - ExcludingTax(ttc, taxRate);
		}

		/// <summary>
		/// HT d'une ligne d'historique. En POS (V1), le montant HT est stocké à l'encaissement
		/// (VTE1100) dans la monnaie du moment : il est repris tel quel, comme le fait l'instantané
		/// d'historique moteur sur postes serveur. En V2, il est absent et le total TTC arrondi de
		/// la vente est décomposé au taux de la ligne.
		/// </summary>
		public static decimal LineExcludingTax(decimal totalDue, double taxRate, bool isWoTax, decimal storedExcludingTax)
		{
			// isWoTax selects the stored amount; otherwise the line is split from its TTC.
			return isWoTax ? storedExcludingTax : ExcludingTax(totalDue, taxRate);
		}

		/// <summary>
		/// TVA d'une ligne d'historique. En POS (V1), le montant est stocké à l'encaissement
		/// (VTE1100) dans la monnaie du moment : il est repris tel quel, comme le fait l'instantané
		/// d'historique moteur sur postes serveur — recalculé, il diverge du montant de l'encaissement
		/// si la date de vente replonge avant le basculement de l'euro (l'ancienne monnaie porte
		/// alors 2 décimales). En V2, il est absent et le total TTC arrondi de la vente est
		/// décomposé au taux de la ligne.
		/// </summary>
		public static decimal LineTaxAmount(decimal totalDue, double taxRate, bool isWoTax, decimal storedTaxAmount)
		{
			return isWoTax ? storedTaxAmount : TaxAmount(totalDue, taxRate);
		}

		/// <summary>
		/// Additionne les lignes quotidiennes. La clé inclut le taux canonisé ET la catégorie (qui
		/// partitionne les ventes au TVA 2 dans le temps) et l'abscisse est canonisée à la journée :
		/// sur cassette SQLite, DATETIME() stocke une précision sous-seconde que le round-trip
		/// double perd — sans ce point, chaque vente serait son propre compartiment.
		/// </summary>
		public static List<TaxBreakdownLine> SumOfDays(IEnumerable<DailyTaxAmount> lines, bool byCategory = false)
		{
			var result = new List<TaxBreakdownLine>();
			if (lines == null)
				return result;
			// Daily totals of zero are dropped, so a day whose sales cancel out contributes
			// nothing.
			foreach (var group in lines.Where(l => l != null)
				.Select(l => new { l.Day.Date, Rate = CanonicalRate(l.TaxRate), Category = byCategory ? l.Category : 0, l.AmountTtc })
				.GroupBy(d => new { d.Date, d.Rate, d.Category })
				.Select(g => new { g.Key.Date, g.Key.Rate, g.Key.Category, Ttc = g.Sum(l => l.AmountTtc) })
				.Where(d => d.Ttc != 0)
				.ToList()
				.GroupBy(d => new { d.Rate, d.Category })
				.OrderBy(g => g.Key.Rate)
				.ThenBy(g => g.Key.Category))
			{
				var line = new TaxBreakdownLine { TaxRate = group.Key.Rate, Category = group.Key.Category };
				foreach (var daily in group)
				{
					// HT is rounded per day and then summed, so the period total can differ by a
					// few cents from splitting the period's TTC in one go.
					var excludingTax = ExcludingTax(daily.Ttc, daily.Rate);
					line.AmountTtc += daily.Ttc;
					line.AmountExcludingTax += excludingTax;
					line.TaxAmount += daily.Ttc - excludingTax;
				}
				// A line whose days sum to zero on every column is left out of the result.
				if (line.AmountTtc != 0 || line.AmountExcludingTax != 0 || line.TaxAmount != 0)
					result.Add(line);
			}
			return result;
		}

		/// <summary>Total de colonne des lignes du récapitulatif.</summary>
		public static TaxBreakdownLine Total(IEnumerable<TaxBreakdownLine> lines)
		{
			var total = new TaxBreakdownLine();
			// Null lines and a null sequence are skipped; an empty input gives a total of zero.
			foreach (var line in (lines ?? Enumerable.Empty<TaxBreakdownLine>()).Where(l => l != null))
			{
				total.AmountTtc += line.AmountTtc;
				total.AmountExcludingTax += line.AmountExcludingTax;
				total.TaxAmount += line.TaxAmount;
			}
			return total;
		}

		private static double CanonicalRate(double rate)
		{
			// Going through decimal at 9 places turns rates like 0.2 and 0.20000000000000001 into
			// the same key.
			return (double)Math.Round((decimal)rate, 9);
		}
	}
}
