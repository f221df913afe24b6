using System;
using System.Collections.Generic;
using System.Globalization;

namespace Brimera.Objects.Accounting
{
	// Ligne d'écriture de l'export comptable.
	public class AccountingEntry
	{
		public DateTime Date { get; set; }
		public string Journal { get; set; }
		public string Compte { get; set; }
		public string Auxiliaire { get; set; }
		public string Libelle { get; set; }
		public string LibelleBase { get; set; }
		public decimal Debit { get; set; }
		public decimal Credit { get; set; }
		public string Piece { get; set; }
		public string Rapport { get; set; }
		public string RuleId { get; set; }
		public int? Categorie { get; set; }
		public DateTime? ActivityDay { get; set; }
		public decimal? Taux { get; set; }
		public int? Canal { get; set; }
		public string ModeleCompte { get; set; }
		public string Lettrage { get; set; }
		public DateTime? DateLettrage { get; set; }
		// Clé d'une pièce : journal, date et numéro de pièce.
		public static string PieceKey(string journal, DateTime date, string piece)
		{
			// The date is formatted with the invariant culture, so the key does not depend on the
			// machine's culture. The shape is journal|yyyy-MM-dd|piece.
			return journal + "|" + date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "|" + piece;
		}
	}

	// Origine des encaissements réglés : tickets ou déclarés.
	public static class AccountingPaymentSources
	{
		public const string Tickets = "TICKETS";
		public const string Declared = "DECLARES";

		// Valeur inconnue ou nulle → Tickets.
		public static string Normalize(string value)
		{
			// The match ignores case. Anything other than Declared, null included, gives Tickets.
			return string.Equals(value, Declared, StringComparison.OrdinalIgnoreCase) ? Declared : Tickets;
		}
	}

	// Paramètres d'un export : régime, origine des encaissements, journaux et période.
	public class AccountingRunContext
	{
		/// <summary>
		/// A new context defaults to the "debits" regime.
		/// </summary>
		public string Regime { get; set; } = "debits";
		public string PaymentsSource { get; set; }
		public List<string> Journaux { get; set; }
		public DateTime? BeginDate { get; set; }
		public DateTime? EndDate { get; set; }
	}

	// Résultat de l'export comptable : écritures produites, contrôles et anomalies.
	public class AccountingRunResult
	{
		public List<AccountingEntry> Entries { get; set; } = new List<AccountingEntry>();
		/// <summary>
		/// These totals and Balanced are set by whoever fills the result. Nothing here computes
		/// them.
		/// </summary>
		public bool Balanced { get; set; }
		public decimal TotalDebit { get; set; }
		public decimal TotalCredit { get; set; }
		public List<string> Controls { get; set; } = new List<string>();
		public List<ExportControl> AddedControls { get; set; } = new List<ExportControl>();
		public List<string> Errors { get; set; } = new List<string>();
		public List<string> MultiDayReports { get; set; } = new List<string>();
		public List<TicketFact> PendingMonthlyTickets { get; set; } = new List<TicketFact>();
		// Rapprochement export/TVA 103.
		public List<Reconciliation103Row> Reconciliation103 { get; set; } = new List<Reconciliation103Row>();
	}

	// Une ligne du rapport de comparaison export/TVA103, par jour et par taux (ou catégorie sans taux configuré).
	public class Reconciliation103Row
	{
		public DateTime Day { get; set; }
		public int Category { get; set; }
		public decimal Rate { get; set; }
		public decimal ExportBase { get; set; }
		public decimal DeclaredBase { get; set; }
		public decimal ExportTax { get; set; }
		public decimal DeclaredTax { get; set; }
		/// <summary>
		/// Gap and Justified are separate flags. Reason is only meaningful for a justified gap.
		/// </summary>
		public bool Gap { get; set; }
		public bool Justified { get; set; }
		// Pourquoi l'écart est justifié.
		public string Reason { get; set; }
	}
}
