/*
 * Compares three gift card totals and turns their gaps into flags and a French diagnostic:
 * accounting emissions minus uses, the outstanding value on valid and neutralised cards, and the
 * register's created value minus used value. Only the stored counts and values are data members.
 * Balances, gaps and flags are recomputed from them on each read.
 */
using System;
using System.Runtime.Serialization;
using System.Text;

namespace Brimera.Objects
{
	[DataContract]
	public class GiftCardBalanceControlResult
	{
		/// <summary>
		/// Gaps up to one cent either way are tolerated, so a CardGap of -0.01 is not significant
		/// while -0.02 is.
		/// </summary>
		public const decimal Tolerance = 0.01m;

		[DataMember]
		public DateTime ControlDate { get; set; }
		[DataMember]
		public decimal AccountingEmittedValue { get; set; }
		[DataMember]
		public int AccountingEmittedCount { get; set; }
		[DataMember]
		public decimal AccountingUsedValue { get; set; }
		[DataMember]
		public int AccountingUsedCount { get; set; }
		public decimal AccountingBalance => AccountingEmittedValue - AccountingUsedValue;

		[DataMember]
		public int ValidCardCount { get; set; }
		[DataMember]
		public decimal ValidCardOutstanding { get; set; }
		[DataMember]
		public int NeutralizedCardCount { get; set; }
		[DataMember]
		public decimal NeutralizedCardOutstanding { get; set; }
		public decimal CardOutstanding => ValidCardOutstanding + NeutralizedCardOutstanding;

		[DataMember]
		public decimal RegisterCreatedValue { get; set; }
		[DataMember]
		public int RegisterCreatedCount { get; set; }
		[DataMember]
		public decimal RegisterUsedValue { get; set; }
		[DataMember]
		public int RegisterUsedCount { get; set; }
		public decimal RegisterBalance => RegisterCreatedValue - RegisterUsedValue;

		[DataMember]
		public int PendingMigrationLineCount { get; set; }

		/// <summary>
		/// Both gaps use the accounting balance as reference. With emitted 100, used 30, valid
		/// outstanding 60 and neutralised 5, CardGap is 70 - 65 = 5.
		/// </summary>
		public decimal CardGap => AccountingBalance - CardOutstanding;
		public decimal RegisterGap => AccountingBalance - RegisterBalance;
		public bool CardGapIsSignificant => Math.Abs(CardGap) > Tolerance;
		public bool RegisterGapIsSignificant => Math.Abs(RegisterGap) > Tolerance;
		public bool IsNegativeBalance => AccountingBalance < -Tolerance;
		/// <summary>
		/// Pending migration lines alone raise an anomaly, even when every gap is within tolerance.
		/// </summary>
		public bool HasAnomaly => IsNegativeBalance || CardGapIsSignificant || RegisterGapIsSignificant || PendingMigrationLineCount > 0;

		/// <summary>
		/// Construit l'hypothèse la plus probable et non une conclusion absolue.
		/// </summary>
		public string Diagnostic
		{
			get
			{
				var builder = new StringBuilder();
				// Migration comes first because its message asks for the migration to run before
				// other gaps are investigated.
				if (PendingMigrationLineCount > 0)
					builder.AppendLine($"{PendingMigrationLineCount} emission(s) non reprise(s) : le solde comptable est sous-evalue d'autant. Lancer la reprise avant d'instruire les autres ecarts.");
				if (IsNegativeBalance)
					builder.AppendLine("Solde negatif : plus de cartes consommees qu'emises. Une jambe d'emission manque — cartes emises avant la bascule et utilisees apres, ou documents remontes apres la reprise.");
				if (RegisterGapIsSignificant)
					builder.AppendLine($"Ecart de {RegisterGap:0.00} avec le registre : une carte a ete activee sans ecriture au registre, ou l'inverse.");
				if (CardGapIsSignificant)
					builder.AppendLine($"Ecart de {CardGap:0.00} avec l'encours des cartes : parametrage ou mapping du mode CARTE KDO a verifier.");
				// The "no gap" text appears only when no check wrote a line. Trim then removes the
				// final line break left by AppendLine.
				if (builder.Length == 0)
					builder.Append("Aucun ecart. Les trois totalisateurs coincident.");
				return builder.ToString().Trim();
			}
		}

		public string Summary => $"Solde comptable {AccountingBalance:0.00} | Encours cartes {CardOutstanding:0.00} | Registre {RegisterBalance:0.00}";
	}
}
