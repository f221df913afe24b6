using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
	[DataContract] public class SendToPreparationRequest : BaseObject
	{
		[DataMember] public Guid SalesOrderId { get; set; }
		[DataMember] public int? Level { get; set; }
		[DataMember] public string UserLogin { get; set; }
		[DataMember] public string PosMachineName { get; set; }
	}

	/// <summary>
	/// Règles de validation de l'envoi en préparation depuis un terminal client.
	/// </summary>
	public static class SendToPreparationRules
	{
		/// <summary>
		/// Plus haut niveau accepté pour un envoi en préparation.
		/// </summary>
		public const int MaxLevel = 3;

		/// <summary>Aucune commande ne porte l'identifiant demandé.</summary>
		public const string NotFoundMessage = "TICKET INTROUVABLE";

		/// <summary>La commande existe mais n'est pas un ticket de vente clos.</summary>
		public const string NotClosedMessage = "IMPOSSIBLE, CE N'EST PAS UN TICKET DE VENTE CLOS";

		/// <summary>Ticket annulé, marqué perdu ou opération sur compte client.</summary>
		public const string NotEligibleMessage = "IMPOSSIBLE : TICKET ANNULÉ, PERDU OU OPÉRATION COMPTE CLIENT";

		/// <summary>Aucune ligne ne peut partir en préparation.</summary>
		public const string NothingToSendMessage = "AUCUN ARTICLE À ENVOYER EN PRÉPARATION";

		/// <summary>Niveau hors plage.</summary>
		public const string LevelMessage = "SUITE INCONNUE";

		/// <summary>
		/// Renvoie le motif de refus de l'envoi, ou null si l'envoi peut avoir lieu. Sont
		/// contrôlés, dans l'ordre : l'existence de la commande, sa clôture, son éligibilité,
		/// la présence d'articles à envoyer, puis le niveau demandé.
		/// </summary>
		public static string GetRefusal(SalesOrder salesOrder, int? level)
		{
			if (salesOrder == null)
			{
				return NotFoundMessage;
			}
			// A receipt number and a close date are both required; either one missing makes the
			// ticket not closed.
			if (!salesOrder.ClosedDate.HasValue || string.IsNullOrEmpty(salesOrder.ReceiptNumber))
			{
				return NotClosedMessage;
			}
			if (salesOrder.CanceledDate.HasValue || salesOrder.IsCancelled || salesOrder.IsLost || salesOrder.IsCustomerAccountTransaction)
			{
				return NotEligibleMessage;
			}
			if (!salesOrder.HasItemToSend)
			{
				return NothingToSendMessage;
			}
			// No level means the whole order; a given level must be 0..3, a narrower range than
			// the 0..9 levels on lines.
			if (level.HasValue && (level.Value < 0 || level.Value > MaxLevel))
			{
				return LevelMessage;
			}
			return null;
		}

		/// <summary>
		/// Niveaux présents dans une commande, dans l'ordre croissant. Seules comptent les
		/// lignes racine non annulées dont le niveau est dans la plage acceptée.
		/// </summary>
		public static List<int> Levels(IEnumerable<SalesOrderDetail> details)
		{
			// Only root lines count; sub-lines have a parent id and are skipped, as are levels
			// outside 0..3.
			return details
				.Where(it => !it.ParentSalesOrderDetailId.HasValue && !it.IsCancelled && it.Level >= 0 && it.Level <= MaxLevel)
				.Select(it => it.Level)
				.Distinct()
				.OrderBy(it => it)
				.ToList();
		}
	}

	[DataContract]
	public class SendToPreparationContent : BaseObject
	{
		public static SendToPreparationContent Deserialize(string dataInJson)
		{
			if (string.IsNullOrEmpty(dataInJson))
				return new SendToPreparationContent();
            var content = ObjectHelper.DeserializeObject<SendToPreparationContent>(dataInJson, true);
            // Print locations fall back to All only when none were stored, so a stored
            // restriction to some locations is kept.
            if (content != null && content.PrintLocations == default(EPrintLocation))
                content.PrintLocations = EPrintLocation.All;
            return content;
        }

		public static string Serialize(SendToPreparationContent data)
		{
			return ObjectHelper.SerializeObject(data, true);
		}

		/// <summary>
		/// New content prints to all locations unless a caller narrows it afterwards.
		/// </summary>
		public SendToPreparationContent()
		{
			PrintLocations = EPrintLocation.All;
		}

        public override string ToString()
        {
            return Serialize(this);
        }

		[DataMember] public Guid SalesOrderId {get ; set;}
		[DataMember] public int? LevelToSend {get ; set;}
		/// <summary>
		/// Niveau à demander.
		/// </summary>
		[DataMember] public int? LevelToRequest { get; set; }
		[DataMember] public ESendStatus TargetSendStatus {get ; set;}
		[DataMember] public EPrintLocation PrintLocations { get; set; }
		[DataMember] public string UserLogin { get; set; }
		[DataMember] public string PosMachineName { get; set; }
		[DataMember] public SalesOrderPrintResults PrintResults { get; set; }
        [DataMember] public SalesOrderPrintResults SetSendStatusPrintResults { get; set; }
        [DataMember] public List<Guid> SetSendStatusSalesOrderDetailIds { get; set; }
        [DataMember] public int BarDistributionRetryCount { get; set; }
		[DataMember] public bool UseFallBack { get; set; }
		[DataMember] public bool IgnoreEditionStatus { get; set; }
		/// <summary>
		/// Impression sur l'imprimante de reçu.
		/// </summary>
        [DataMember] public bool UseReceiptPrinter { get; set; }
        /// <summary>
        /// Localisations d'impression ayant une erreur.
        /// </summary>
        [DataMember] public EPrintLocation PrintLocationsInError { get; set; }
        /// <summary>
        /// Nombre d'erreurs de réimpression
        /// </summary>
        [DataMember] public int PrintRetryCount { get; set; }
        /// <summary>
        /// Nombre d'erreurs de demande d'impression
        /// </summary>
        [DataMember] public int RequestRetryCount { get; set; }
        /// <summary>
        /// Nombre total d'erreurs
        /// </summary>
        [DataMember] public int ErrorCount { get; set; }
		/// <summary>
		/// Identifiant du profil à utiliser pour l'impression
		/// </summary>
		[DataMember] public string ProfilId { get; set; }
        /// <summary>
        /// Imprimante partagée à utiliser pour l'impression
        /// </summary>
        [DataMember] public string SharedPrinterId { get; set; }
    }

	/// <summary>
	/// Représentation d'un heartbeat de machine (pour le monitoring)
	/// </summary>
	public class MachineHeartbeat
	{
		/// <summary>
		/// Nom de la machine
		/// </summary>
		public string MachineName { get; set; }
		
		/// <summary>
		/// Date du dernier heartbeat
		/// </summary>
		public DateTime LastHeartbeat { get; set; }
		
		/// <summary>
		/// Indique si la machine est considérée comme active
		/// </summary>
		public bool IsActive { get; set; }
		
		/// <summary>
		/// Temps écoulé depuis le dernier heartbeat
		/// </summary>
		public TimeSpan TimeSinceLastHeartbeat => DateTime.Now - LastHeartbeat;
		
		/// <summary>
		/// Temps en minutes depuis le dernier heartbeat
		/// </summary>
		public double MinutesSinceLastHeartbeat => TimeSinceLastHeartbeat.TotalMinutes;
		
		public override string ToString()
		{
			// The age is measured against local DateTime.Now, so LastHeartbeat has to be local
			// time for the minutes to be right.
			return $"{MachineName} - Last heartbeat: {LastHeartbeat:yyyy-MM-dd HH:mm:ss} ({MinutesSinceLastHeartbeat:F1} minutes ago) - {(IsActive ? "ACTIVE" : "INACTIVE")}";
		}
	}

	[DataContract]
	public class SetSendStatusResult
	{
		/// <summary>
		/// The list starts empty, so callers can add ids without a null check on a freshly built
		/// result.
		/// </summary>
		public SetSendStatusResult()
		{
			AffectedSalesOrderDetailIds = new List<Guid>();
		}
		[DataMember] public List<Guid> AffectedSalesOrderDetailIds {get ; set; }
		[DataMember] public ESendStatus SendStatus { get; set; }
		[DataMember] public SalesOrder SalesOrder { get; set; }
	} 
}
