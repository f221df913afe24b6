using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
	/// <summary>
	/// Ligne d'un dossier ouvert chez GE HO INVOICE.
	/// </summary>
	[DataContract]
	public class GeHoInvoiceLine
	{
		/// <summary>Numero de chambre.</summary>
		[DataMember]
		public string RoomNo { get; set; }

		/// <summary>Nom du client tel que GE HO INVOICE l'a enregistre a l'ouverture du dossier.</summary>
		[DataMember]
		public string CustomerName { get; set; }

		/// <summary>Cle de facture GE HO INVOICE.</summary>
		[DataMember]
		public string FactKey { get; set; }
	}

	/// <summary>
	/// Dossiers ouverts chez GE HO INVOICE.
	/// </summary>
	[DataContract]
	public class GeHoInvoicesResult
	{
		/// <summary>Vide quand le web service a joint la liste. Sinon, motif du refus.</summary>
		[DataMember]
		public string ErrorMessage { get; set; }

		/// <summary>
		/// The list starts empty, so a result with an error message still has a non-null list.
		/// </summary>
		[DataMember]
		public List<GeHoInvoiceLine> Invoices { get; set; } = new List<GeHoInvoiceLine>();
	}

	/// <summary>
	/// Envoi de l'addition vers un dossier ouvert chez GE HO INVOICE.
	/// </summary>
	[DataContract]
	public class GeHoTransferRequest
	{
		// Ticket envoye vers le dossier.
		[DataMember]
		public Guid SalesOrderId { get; set; }

		[DataMember]
		public string RoomNo { get; set; }

		/// <summary>Cle de facture du dossier choisi.</summary>
		[DataMember]
		public string FactKey { get; set; }
	}
}
