using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects
{
	/// <summary>
	/// Règles de présentation et de sélection de la "Réédition sans prix".
	/// </summary>
	public static class FreeReceiptRules
	{
		// Textes affichés côté PDF.
		public const string NotFoundMessage = "TICKET INTROUVABLE";
		public const string NotClosedMessage = "IMPOSSIBLE, CE N'EST PAS UN TICKET DE VENTE CLOS";
		public const string NotEligibleMessage = "IMPOSSIBLE : TICKET ANNULÉ, PERDU OU OPÉRATION COMPTE CLIENT";
		public const string NoLineMessage = "AUCUN ARTICLE DÉPLACÉ VERS LE TICKET SANS PRIX";
		public const string UnknownLineMessage = "ARTICLE INCONNU SUR CE TICKET";
		public const string QtyMessage = "QUANTITÉ INVALIDE";

		/// <summary>
		/// Ordonne les mouvements pour l'affichage : d'abord l'argent (encaissements,
		/// cartes cadeau, clôtures de dépôt), puis les articles, sans annulés.
		///
		/// Les lignes verrouillées d'un dépôt (DepositTicket) sont écartées.
		/// </summary>
		public static List<SalesOrderDetail> Arrange(IEnumerable<SalesOrderDetail> salesOrderDetails)
		{
			// Money movements keep their input order and come first; only the articles are sorted
			// by creation date.
			var moneyMovements = new List<SalesOrderDetail>();
			var items = new List<SalesOrderDetail>();
			foreach (var detail in salesOrderDetails)
				if (detail.HasSPSetFlag)
					moneyMovements.Add(detail);
				else
					items.Add(detail);
			items.Sort((x, y) => x.CreateDate.CompareTo(y.CreateDate));

			var arranged = new List<SalesOrderDetail>(moneyMovements);
			foreach (var detail in items)
				if (!detail.IsCancelled && !DepositTicket.IsLockedLine(detail.xFlags))
					arranged.Add(detail);
			return arranged;
		}

		/// <summary>
		/// Mouvement divisible par unité : quantité supérieure à un, hors kit.
		/// </summary>
		public static bool MovesByUnit(SalesOrderDetail line)
			=> Math.Abs(line.Qty) > 1 && !line.HasSPSetFlag && !line.HasSetFlag;

		/// <summary>Motif de refus du dédoublement, null si la sélection est autorisée.</summary>
		public static string GetEligibilityRefusal(SalesOrder salesOrder)
		{
			if (salesOrder == null)
				return NotFoundMessage;
			// A ticket counts as closed only if it has both a closing date and a receipt number.
			if (!salesOrder.ClosedDate.HasValue || string.IsNullOrEmpty(salesOrder.ReceiptNumber))
				return NotClosedMessage;
			if (salesOrder.CanceledDate != null || salesOrder.IsLost || salesOrder.IsCustomerAccountTransaction)
				return NotEligibleMessage;
			return null;
		}

		/// <summary>
		/// Motif de refus de la sélection, null si elle est acceptable.
		/// Sélection vide, article inconnu ou absent de la pagination, quantité hors plafond.
		/// </summary>
		public static string GetRefusal(SalesOrder salesOrder,
			IEnumerable<SalesOrderDetail> salesOrderDetails,
			IList<FreeReceiptLine> chosen)
		{
			var refusal = GetEligibilityRefusal(salesOrder);
			if (refusal != null)
				return refusal;
			if (chosen == null || chosen.Count == 0)
				return NoLineMessage;
			// Only displayable lines can be chosen, so a cancelled or locked line is reported as
			// unknown. ToDictionary throws if two lines share an identifier.
			var offered = Arrange(salesOrderDetails)
				.ToDictionary(it => it.SalesOrderDetailId);
			// Choices are grouped by line, so the same line picked twice is checked against its
			// total.
			foreach (var chosenGroup in chosen.GroupBy(it => it.SalesOrderDetailId))
			{
				if (!offered.TryGetValue(chosenGroup.Key, out var original))
					return UnknownLineMessage;
				// Each part must be positive and their sum must not exceed the absolute original
				// quantity: 2 + 1 on a line of -3 is allowed.
				if (chosenGroup.Any(it => it.Qty <= 0) ||
					chosenGroup.Sum(it => it.Qty) > Math.Abs(original.Qty))
					return QtyMessage;
				// A line that cannot be split must be chosen once and for its full quantity.
				if (!MovesByUnit(original) && (chosenGroup.Count() != 1 ||
					chosenGroup.First().Qty != Math.Abs(original.Qty)))
					return QtyMessage;
			}
			return null;
		}

		/// <summary>
		/// Mouvements à déplacer, copies exactes des mouvements d'origine sauf la quantité.
		/// Un mouvement total est intouché : l'enregistrement gardera son identifiant.
		/// </summary>
		public static SalesOrderDetail[] Select(IEnumerable<SalesOrderDetail> salesOrderDetails,
			IEnumerable<FreeReceiptLine> chosen)
		{
			// This assumes GetRefusal already accepted the selection; an unknown identifier throws
			// here.
			var offered = Arrange(salesOrderDetails).ToDictionary(it => it.SalesOrderDetailId);
			return chosen.Select(it =>
			{
				var original = offered[it.SalesOrderDetailId];
				// A full quantity returns the original object itself, keeping its identity.
				if (it.Qty == Math.Abs(original.Qty))
					return original;
				// Copie exacte par JSON : aucun champ ne se perd, le signe d'origine est restitué.
				var part = ObjectHelper.DeserializeObject<SalesOrderDetail>(
					ObjectHelper.SerializeObject(original));
				// Restores the original sign: choosing 2 from -5 gives -2.
				part.Qty = it.Qty * Math.Sign(original.Qty);
				return part;
			}).ToArray();
		}
	}
}
