/*
 * Decides whether a closed sales ticket may be delivered again, and carries the delivery request
 * and its result. GetRefusal applies its checks in a fixed order and returns the first matching
 * refusal message, or null when delivery may proceed. ReceiptDeliverRequest and
 * ReceiptDeliverResult are data contracts for the exchange. ReceiptAtCashIn decides whether a
 * ticket is printed at payment.
 */
namespace Brimera.Objects
{
	using System;
	using System.Runtime.Serialization;

	/// <summary>
	/// Checks whether a closed sales ticket may be delivered again, as a PDF or by e-mail.
	/// </summary>
	public static class ReceiptDeliverRules
	{
		public const string NotFoundMessage = "TICKET INTROUVABLE";
		public const string NoTicketMessage = "IMPOSSIBLE, CE N'EST PAS UN TICKET DE VENTE CLOS";
		public const string CustomerAccountMessage = "IMPOSSIBLE CAR C'EST UNE OPERATION COMPTE CLIENT";
		public const string CancelledMessage = "IMPOSSIBLE CAR C'EST TICKET ANNULE";
		public const string ChannelMessage = "CANAL DE REMISE INCONNU : PDF OU MAIL";
		public const string EmailRequiredMessage = "ADRESSE MAIL OBLIGATOIRE";
		public const string ReasonRequiredMessage = "RÉIMPRESSION ANNULÉE : MOTIF OBLIGATOIRE";

		public const string MailDuplicataReason = "ENVOI PAR MAIL";
		public const string CustomerRequestDuplicataReason = "DEMANDE DU CLIENT";

		/// <summary>
		/// MailDuplicataReason is not part of this list.
		/// </summary>
		public static readonly string[] DuplicataReasons =
		{
			CustomerRequestDuplicataReason,
			"TICKET PERDU OU ILLISIBLE",
			"INCIDENT D'IMPRESSION",
			"CONTRÔLE OU JUSTIFICATIF"
		};

		public static string GetRefusal(SalesOrder salesOrder, string channel, string email, string duplicataReason)
		{
			// The channel is checked first, so an unknown channel is reported even when the order
			// is missing. The comparison is case-sensitive, so "pdf" is refused.
			if (channel != "PDF" && channel != "MAIL")
				return ChannelMessage;
			if (salesOrder == null)
				return NotFoundMessage;
			if (salesOrder.IsCustomerAccountTransaction)
				return CustomerAccountMessage;
			// Any one of these four conditions refuses delivery.
			if (salesOrder.CanceledDate != null || salesOrder.IsLost || salesOrder.IsCancelled || salesOrder.IsNegativeSalesOrderCreated)
				return CancelledMessage;
			// A blank DocumentType is accepted as a ticket; any other value except "Ticket" is
			// refused, as is a missing receipt number.
			if (string.IsNullOrEmpty(salesOrder.ReceiptNumber) || (salesOrder.DocumentType != "Ticket" && !string.IsNullOrEmpty(salesOrder.DocumentType)))
				return NoTicketMessage;
			if (channel == "MAIL" && string.IsNullOrWhiteSpace(email))
				return EmailRequiredMessage;
			// The reason is checked last, so every other refusal takes precedence.
			if (string.IsNullOrWhiteSpace(duplicataReason))
				return ReasonRequiredMessage;
			return null;
		}
	}

	[DataContract]
	public class ReceiptDeliverRequest : BaseObject
	{
		[DataMember]
		public Guid SalesOrderId { get; set; }

		[DataMember]
		public string Channel { get; set; }

		[DataMember]
		public string Email { get; set; }

		[DataMember]
		public string DuplicataReason { get; set; }

		[DataMember]
		public string UserLogin { get; set; }

		[DataMember]
		public string PosMachineName { get; set; }

		/// <summary>
		/// Month and year are left out of the serialized form when null.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int? ArchiveYear { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int? ArchiveMonth { get; set; }
	}

	[DataContract]
	public class ReceiptDeliverResult : BaseObject
	{
		[DataMember]
		public string Channel { get; set; }

		[DataMember]
		public string DocumentName { get; set; }

		[DataMember]
		public byte[] Content { get; set; }
	}

	/// <summary>
	/// Whether the ticket is printed when the order is paid: always in automatic mode,
	/// otherwise only when the cashier requests it.
	/// </summary>
	public static class ReceiptAtCashIn
	{
		public static bool IsPrinted(int printReceiptModeId, bool requestedByCashier)
		{
			// Automatic mode prints regardless of the cashier's choice; any other mode prints only
			// on request.
			return printReceiptModeId == PrintReceiptMode.AUTO.Id || requestedByCashier;
		}
	}
}
