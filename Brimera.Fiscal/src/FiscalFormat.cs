using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace Brimera.Fiscal
{
    /// <summary>
    /// Données à signer du protocole fiscal : champs séparés par des virgules, chaînés à la signature
    /// précédente de la chaîne.
    /// </summary>
    public static class FiscalFormat
    {
        private const string DateFormat = "yyyyMMddHHmmss";

        /// <summary>Montant multiplié par cent, partie fractionnaire des centimes tronquée.</summary>
        public static string Cents(decimal amount)
        {
            // The cast truncates toward zero: 12.349 gives 1234, -0.019 gives -1; a value beyond
            // the long range throws OverflowException.
            long totalInCents = (long)(amount * 100m);
            return totalInCents.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>Horodatage fiscal au format <c>yyyyMMddHHmmss</c> (les millisecondes sont abandonnées).</summary>
        public static string Date(DateTime value)
        {
            // Rebuilding from components drops sub-second ticks and gives Unspecified kind; no
            // time zone conversion happens.
            var truncated = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second);
            return truncated.ToString(DateFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Empilement des montants TTC par taux, trié par taux croissant, taux multipliés par 10000 sur au moins
        /// 4 chiffres, montants en centimes : <c>&lt;taux&gt;:&lt;montant&gt;|&lt;taux&gt;:&lt;montant&gt;</c>.
        /// </summary>
        public static string TaxInfo(IEnumerable<TaxTotal> totals)
        {
            var byRate = new SortedDictionary<double, decimal>();
            foreach (var total in totals)
            {
                // A missing rate leaves amount at zero, so duplicates of one rate are summed.
                byRate.TryGetValue(total.TaxRate, out var amount);
                byRate[total.TaxRate] = amount + total.TotalTaxIncluding;
            }

            var sb = new StringBuilder();
            foreach (var entry in byRate)
            {
                // 0.2 becomes 2000 and 0.055 becomes 550, shown as 0550; the cast truncates, so
                // floating error can lose one unit.
                sb.Append(((long)(entry.Key * 10000d)).ToString("D4", CultureInfo.InvariantCulture));
                sb.Append(':');
                sb.Append(Cents(entry.Value));
                sb.Append('|');
            }
            // Drops the trailing pipe; an empty input yields an empty string.
            if (sb.Length > 1) sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
        }

        /// <summary>
        /// Chaînage : <c>,O,</c> suivi de la signature précédente,
        /// ou <c>,N,</c> sans suite pour le premier enregistrement de la chaîne.
        /// </summary>
        internal static string Chain(string fields, string previousSignature)
        {
            // Null and empty both mark the first record of a chain.
            if (!string.IsNullOrEmpty(previousSignature))
            {
                return fields + ",O," + previousSignature;
            }
            return fields + ",N,";
        }

        /// <summary>Ticket de caisse : taxes, total, date de clôture, numéro, type de commande.</summary>
        public static string Receipt(string taxInfo, decimal totalDue, DateTime closedDate, string receiptNumber, string salesOrderType, string previousSignature)
        {
            // Fields are joined raw, so a comma inside a value shifts every following field in the
            // signed string.
            return Chain(taxInfo + "," + Cents(totalDue) + "," + Date(closedDate) + "," + receiptNumber + "," + salesOrderType, previousSignature);
        }

        /// <summary>Note : taxes, total, date, numéro, type de document « Vente ».</summary>
        public static string Note(string taxInfo, decimal totalDue, DateTime createDate, string salesOrderNumber, string previousSignature)
        {
            return Chain(taxInfo + "," + Cents(totalDue) + "," + Date(createDate) + "," + salesOrderNumber + ",Vente", previousSignature);
        }

        /// <summary>Facture : taxes, total, date, numéro, nom, code postal et numéro de TVA du client.</summary>
        public static string Bill(string taxInfo, decimal totalDue, DateTime createDate, string billNumber, string customerName, string customerPostalCode, string customerVatNumber, string previousSignature)
        {
            return Chain(taxInfo + "," + Cents(totalDue) + "," + Date(createDate) + "," + billNumber + "," + customerName + "," + customerPostalCode + "," + customerVatNumber, previousSignature);
        }

        /// <summary>N° de document + type de duplicata + N° de duplicata + utilisateur + date + N° du ticket.</summary>
        public static string Duplicata(string documentNumber, string duplicataType, int duplicataNumber, string userLogin, DateTime createDate, string receiptNumber, string previousSignature)
        {
            return Chain(documentNumber + "," + duplicataType + "," + duplicataNumber.ToString(CultureInfo.InvariantCulture) + "," + userLogin + "," + Date(createDate) + "," + receiptNumber, previousSignature);
        }

        /// <summary><c>N° doc, montant, date, n° doc associé</c>.</summary>
        public static string Proof(string proofNumber, decimal subTotal, DateTime createDate, string receiptNumber, string previousSignature)
        {
            return Chain(proofNumber + "," + Cents(subTotal) + "," + Date(createDate) + "," + receiptNumber, previousSignature);
        }

        /// <summary><c>info, montant oper, somme infinie, date, n° doc associé/n° mouvement</c>.</summary>
        public static string FinancialOperation(string info, decimal operationValue, decimal infiniteSum, DateTime operationDate, string documentNumber, string operationNumber, string previousSignature)
        {
            // Document and operation numbers share one field, separated by a slash.
            return Chain(info + "," + Cents(operationValue) + "," + Cents(infiniteSum) + "," + Date(operationDate) + "," + documentNumber + "/" + operationNumber, previousSignature);
        }

        /// <summary>Grand total : info, valeur du GT, somme infinie, date, n° doc.</summary>
        public static string GrandTotal(string info, decimal grandTotalValue, decimal infiniteGrandTotalSum, DateTime operationDate, string number, string previousSignature)
        {
            return Chain(info + "," + Cents(grandTotalValue) + "," + Cents(infiniteGrandTotalSum) + "," + Date(operationDate) + "," + number, previousSignature);
        }

        /// <summary>Événement du JET : position, code, données contextuelles, date, utilisateur, poste.</summary>
        public static string Jet(int position, string operationCode, string contextualData, DateTime operationDate, string userLogin, string posMachineName, string previousSignature)
        {
            return Chain(position.ToString(CultureInfo.InvariantCulture) + "," + operationCode + "," + contextualData + "," + Date(operationDate) + "," + userLogin + "," + posMachineName, previousSignature);
        }

        /// <summary>
        /// Neutralise les données contextuelles du JET : tout caractère hors de l'alphabet sûr est remplacé par
        /// un tiret, la longueur reste inchangée.
        /// </summary>
        public static string CleanJetContext(string contextualData)
        {
            // Null and empty are returned unchanged; every other character outside letters,
            // digits, space, underscore and dot becomes a dash one for one.
            return string.IsNullOrEmpty(contextualData)
                ? contextualData
                : System.Text.RegularExpressions.Regex.Replace(contextualData, "[^A-Za-z0-9 _.]", "-");
        }

        /// <summary>
        /// Archive : empreinte du contenu, date de création, poste, type « Archive ».
        /// </summary>
        public static string Archive(string contentHash, DateTime createDate, string posMachineName, string previousSignature)
        {
            return Chain(contentHash + "," + Date(createDate) + "," + posMachineName + ",Archive", previousSignature);
        }

        /// <summary>SHA-256 du contenu en UTF-8, encodé en Base64 URL.</summary>
        public static string ContentHash(string content)
        {
            using (var sha256 = SHA256.Create())
            {
                // The hash covers the UTF-8 bytes, so the same text always gives the same value
                // whatever the platform encoding.
                return Base64Url.Encode(sha256.ComputeHash(Encoding.UTF8.GetBytes(content)));
            }
        }
    }
}
