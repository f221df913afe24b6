using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Brimera.Objects
{
	/// <summary>
	/// Chaînes concaténées dans l'ordre exact des colonnes du dictionnaire fiscal.
	/// Les montants sont en centimes entiers (pour 1234,56 €), les taux en su-centièmes (pour 20,00 %),
	/// les nombres sans séparateur de milliers, le dictionnaire mettant le point décimal.
	/// </summary>
	public static class FiscalSignedStrings
	{
		/// <summary>
		/// Culture-invariant 24-hour form, e.g. 2024-03-05 14:07:09 gives "20240305140709".
		/// </summary>
		public static string Gdh(DateTime value)
			=> value.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);

		/// <summary>
		/// The amount is truncated, not rounded, after multiplying by 100: 1234.567 gives "123456",
		/// and -0.005 gives "0".
		/// </summary>
		public static string Amount(decimal value)
			=> ((long)(value * 100m)).ToString(CultureInfo.InvariantCulture);

		/// <summary>
		/// Code IDTFG d'une ligne de ventilation, par exemple 20.0% → "2000", 5.5% → "0550".
		/// </summary>
		public static string RateCode(double rate)
			=> ((long)(rate * 10000d)).ToString("D4", CultureInfo.InvariantCulture);

		/// <summary>
		/// Une ventilation de taxes : code du taux puis montant, séparés par ":".
		/// </summary>
		public static string TaxDetail(double rate, decimal amountAllTaxesIncluded)
			=> RateCode(rate) + ":" + Amount(amountAllTaxesIncluded);

		/// <summary>
		/// Lines are ordered by rate ascending so the signed string does not depend on input order,
		/// e.g. 5.5% then 20%: "0550:1000|2000:5000".
		/// </summary>
		public static string TaxDetails(IEnumerable<KeyValuePair<double, decimal>> amountByRate)
			=> string.Join("|", amountByRate.OrderBy(x => x.Key).Select(x => TaxDetail(x.Key, x.Value)));
		/// <summary>TicketTPV : ventilation,montant,gdh,numéro de ticket,type de vente.</summary>
		public static string Ticket(string taxDetails, decimal totalDue, string gdh, string receiptNumber, string salesOrderType)
			=> string.Join(",", taxDetails, Amount(totalDue), gdh, receiptNumber, salesOrderType);

		/// <summary>NoteTPV : ventilation,montant,gdh,numéro de l'avoir.</summary>
		public static string Note(string taxDetails, decimal totalDue, string gdh, string noteNumber)
			=> Ticket(taxDetails, totalDue, gdh, noteNumber, "Vente");

		/// <summary>FactureTPV : ventilation,montant,gdh,numéro de facture,type ou nom/code postal/TVA client.</summary>
		public static string Bill(string taxDetails, decimal totalDue, string gdh, string billNumber,
			string type, string customerName, string customerPostalCode, string customerVatNumber)
			=> type != null
				? string.Join(",", taxDetails, Amount(totalDue), gdh, billNumber, type,
					customerName, customerPostalCode, customerVatNumber)
				: string.Join(",", taxDetails, Amount(totalDue), gdh, billNumber,
					customerName, customerPostalCode, customerVatNumber);

		/// <summary>DuplicataTPV : numéro de document,type,numéro de duplicata,utilisateur,gdh,numéro de ticket.</summary>
		public static string Duplicata(string documentNumber, string documentType, string duplicataNumber,
			string userLogin, string gdh, string ticketNumber)
			=> string.Join(",", documentNumber, documentType, duplicataNumber, userLogin, gdh, ticketNumber);

		/// <summary>OperationFinanciere : information,valeur,somme infinie,gdh,numéro/numéro d'opération.</summary>
		public static string FinancialOperation(string info, decimal operationValue,
			decimal infiniteSum, string gdh, string documentNumber, string operationNumber)
			=> string.Join(",", info, Amount(operationValue), Amount(infiniteSum), gdh,
				documentNumber + "/" + operationNumber);

		/// <summary>TotalGeneralTPV : information,montant,somme infinie,gdh,identifiant.</summary>
		public static string GrandTotal(string info, decimal grandTotal, decimal infiniteGrandTotal,
			string gdh, string identifier)
			=> string.Join(",", info, Amount(grandTotal), Amount(infiniteGrandTotal),
				gdh, identifier);

		/// <summary>
		/// Ligne signée du cumul général : étiquette,colonnes.
		/// Le cumul général accepte un tableau vide; dans ce cas il reste l'étiquette suivie du séparateur.
		/// </summary>
		public static string GrandCumul(string tag, IEnumerable<string> columns)
			=> tag + "," + string.Join(",", columns);

		/// <summary>
		/// Chaîne de signature FCU : corps,rapport,signature précédente.
		/// La première signature du lot utilise "N,", puis chaque signature chaîne est "O,precedente".
		/// </summary>
		public static string Chain(string body, string report, string previousSignature)
			=> body + "," + report + "," + previousSignature;

		/// <summary>
		/// Chaîne de signature avec la liaison de la première signature du lot,
		/// la signature signée la plus récente, ou null.
		/// </summary>
		public static string Chain(string body, string previousSignature)
			=> string.IsNullOrEmpty(previousSignature)
				? Chain(body, "N", string.Empty)
				: Chain(body, "O", previousSignature);
	}
}
