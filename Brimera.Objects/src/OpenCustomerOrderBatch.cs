using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
	// Traitement groupé des commandes clients ouvertes depuis la caisse :
	// reporter, annuler, ou marquer non retirée.

	public static class OpenCustomerOrderBatchActions
	{
		public const string Reschedule = "REPORTER";
		public const string Cancel = "ANNULER";
		public const string NotCollected = "NON RETIRÉE";

		public static bool IsKnown(string action)
		{
			return action == Reschedule || action == Cancel || action == NotCollected;
		}

		// ==================== Repères d'opération ====================
		//
		// Les repères des derniers traitements appliqués à une commande,
		// séparés par `;` : seuls les OperationMemory plus récents sont
		// conservés.

		public static string GetOperationMarker(string operationId, string action)
		{
			// Operation id and action together identify a batch run, so the same id with a
			// different action gives a distinct marker.
			return "BATCH:" + operationId + ":" + action;
		}

		public static string AddOperationMarker(string markers, string marker)
		{
			var kept = new List<string>();
			if (!string.IsNullOrEmpty(markers))
				kept.AddRange(markers.Split(';').Where(m => m.Length > 0 && m != marker));
			kept.Add(marker);

			// Keeps only the last OperationMemory markers, e.g. adding a fourth drops the oldest.
			return string.Join(";", kept.Skip(Math.Max(0, kept.Count - OperationMemory)));
		}

		public const int OperationMemory = 3;

		public static bool HasOperationMarker(string markers, string marker)
		{
			// Matches whole markers only, never a substring of another marker.
			return !string.IsNullOrEmpty(markers) && markers.Split(';').Contains(marker);
		}

		// Case « non retirée » des indicateurs de la commande (0x02000000).
		public static bool IsNotCollected(int salesOrderXFlags)
		{
			return (salesOrderXFlags & 0x02000000) == 0x02000000;
		}

		// ==================== Report de dates ====================
		//
		// Quand aucune date commune n'est donnée, la commande se reporte
		// de offsetDays à partir de sa propre date prévue.

		public static DateTime? GetNewDate(DateTime? plannedDate, DateTime? commonDate, int? offsetDays)
		{
			// A common date keeps the order's own time of day when it has one; without a planned
			// date the common date's time is used.
			if (commonDate.HasValue)
				return commonDate.Value.Date + (plannedDate.HasValue ? plannedDate.Value.TimeOfDay : commonDate.Value.TimeOfDay);

			// An offset needs a planned date; otherwise no new date is computed.
			if (offsetDays.HasValue && plannedDate.HasValue)
				return plannedDate.Value.AddDays(offsetDays.Value);

			return null;
		}
	}

	public class OpenCustomerOrderBatchRequest : BaseObject
	{
		[DataMember] public string Action { get; set; }
		[DataMember] public Guid[] SalesOrderIds { get; set; }

		// Date commune envoyée par l'opérateur ; à défaut, la commande
		// se reporte de OffsetDays à partir de sa propre date prévue.
		[DataMember] public DateTime? NewDate { get; set; }
		[DataMember] public int? OffsetDays { get; set; }

		[DataMember] public string Reason { get; set; }
		[DataMember] public string UserLogin { get; set; }
		[DataMember] public string PosMachineName { get; set; }

		[DataMember] public string CashDrawerCode { get; set; }

		/// <summary>
		/// When set, the request asks for the result lines without applying the action.
		/// </summary>
		[DataMember] public bool DryRun { get; set; }

		[DataMember] public string OperationId { get; set; }
	}

	public class OpenCustomerOrderBatchResult : BaseObject
	{
		[DataMember] public string ErrorMessage { get; set; }
		[DataMember] public OpenCustomerOrderBatchLine[] Lines { get; set; }
	}

	public class OpenCustomerOrderBatchLine : BaseObject
	{
		[DataMember] public Guid SalesOrderId { get; set; }
		[DataMember] public string OrderName { get; set; }

		[DataMember] public bool Accepted { get; set; }

		[DataMember] public bool OneByOne { get; set; }

		[DataMember] public string Message { get; set; }

		[DataMember] public DateTime? OldDate { get; set; }
		[DataMember] public DateTime? NewDate { get; set; }
		[DataMember] public decimal Net { get; set; }
		[DataMember] public bool AlreadyDone { get; set; }
	}
}
