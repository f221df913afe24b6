using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
	/// <summary>
	/// Rapport d'une reprise de l'historique des cartes cadeau.
	/// </summary>
	[DataContract]
	public class GiftCardEgcMigrationResult
	{
		public GiftCardEgcMigrationResult()
		{
			// Both lists are created by the constructor so Summary can read Anomalies.Count; a
			// payload that sets them to null would break it.
			Lines = new List<GiftCardEgcMigrationLine>();
			Anomalies = new List<GiftCardEgcMigrationAnomaly>();
		}

		/// <summary>Aucune écriture : ce compte rendu a été produit sans toucher aux documents.</summary>
		[DataMember]
		public bool IsSimulation { get; set; }
		[DataMember]
		public int Version { get; set; }
		[DataMember]
		public DateTime ExecutionDate { get; set; }
		[DataMember]
		public string OperatorUserLogin { get; set; }
		[DataMember]
		public int DocumentCount { get; set; }
		[DataMember]
		public int PaymentCount { get; set; }
		[DataMember]
		public decimal TotalValue { get; set; }
		/// <summary>Lignes déjà présentes lors d'une relance, pour signaler un recouvrement total.</summary>
		[DataMember]
		public int SkippedLineCount { get; set; }
		/// <summary>Écritures portées au registre de caisse, pour rapprochement immédiat.</summary>
		[DataMember]
		public int RegisterOperationCount { get; set; }
		[DataMember]
		public decimal RegisterTotalValue { get; set; }
		[DataMember]
		public List<GiftCardEgcMigrationLine> Lines { get; set; }
		[DataMember]
		public List<GiftCardEgcMigrationAnomaly> Anomalies { get; set; }

		/// <summary>Le registre porte une écriture par règlement et le même montant qu'eux.</summary>
		public bool RegisterMatches =>
			RegisterOperationCount == PaymentCount && RegisterTotalValue == TotalValue;

		public string Summary
		{
			get
			{
				var builder = new System.Text.StringBuilder();
				builder.AppendFormat("{0} document(s), {1} reglement(s), {2:0.00}",
					DocumentCount, PaymentCount, TotalValue);
				// Skipped lines and anomalies are shown only when there are some; a register gap
				// is shown whenever counts or totals differ.
				if (SkippedLineCount > 0)
					builder.AppendFormat(", {0} deja pose(s)", SkippedLineCount);
				if (Anomalies.Count > 0)
					builder.AppendFormat(", {0} anomalie(s)", Anomalies.Count);
				if (!RegisterMatches)
					builder.AppendFormat(", ECART REGISTRE : {0} operation(s) pour {1:0.00}",
						RegisterOperationCount, RegisterTotalValue);
				return builder.ToString();
			}
		}
	}

	/// <summary>
	/// Un bon posé, ou déjà présent s'il est repris lors d'une relance.
	/// </summary>
	[DataContract]
	public class GiftCardEgcMigrationLine
	{
		[DataMember]
		public Guid SalesOrderId { get; set; }
		[DataMember]
		public string ReceiptNumber { get; set; }
		[DataMember]
		public DateTime? ClosedDate { get; set; }
		[DataMember]
		public string BarCode { get; set; }
		[DataMember]
		public decimal Value { get; set; }
	}
}
