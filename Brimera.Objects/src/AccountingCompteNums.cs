/*
 * Supplies French chart-of-accounts numbers and labels used when building accounting exports, and
 * derives default payment accounts from a payment type and its display label. Payment types are
 * first classified by PaymentType.GetAccountingType. Some types map to constant accounts, while
 * others get a prefix followed by a compacted form of the label from WithCompactLabel, capped at
 * MaxCompteNumLength characters. The two product helpers work the other way, mapping an account
 * number back to a group code or label by its prefix. All members are static and keep no state.
 */
using Brimera.Common;
using System;
using System.Linq;
using System.Text;

namespace Brimera.Objects
{
    public class AccountingCompteNums
    {
        public const string VeCaisseCompteNum = "530CAISSE";
        public const string VeCaisseCompteLib = "COMPTE CAISSE";
        public const string EcartPerteCompteNum = "658";
        public const string EcartExcedentCompteNum = "758";
        public const string EcartPerteCompteLib = "Charges diverses de gestion courante";
        public const string EcartExcedentCompteLib = "Produits divers de gestion courante";
        /// <summary>
        /// Payment surpluses share account 758 with cash-count surpluses, so both post to the same
        /// account.
        /// </summary>
        public const string ExcedentPaiementCompteNum = "758";
        public const string ExcedentPaiementCompteLib = "Produits divers de gestion courante";

        public const string PourboireCompteNum = "421";
        public const string PourboireCompteLib = "Pourboires à reverser";

        public const string ProduitCompteNum = "701";
        public const string ServiceCompteNum = "706";
        public const string MarchandiseCompteNum = "707";

        public const string AutresTiersCrediteursCompteNum = "467";
        public const string AutresTiersCrediteursLib = "Autres Tiers Crediteurs";

        public const string DetteClientCompteNum = "4198";
        public const string DetteClientCompteLib = "Clients - bons et cartes cadeaux a honorer";

        public const string AvanceClientCompteNum = "4191";
        public const string AvanceClientCompteLib = "Clients - avances et acomptes recus sur commandes";

        public const string CreanceClientCompteNumPrefix = "411";
        public const string TitreAEncaisserCompteNumPrefix = "511";
        public const string TiersEncaisseurCompteNumPrefix = "467";
        /// <summary>
        /// Upper bound on the length of an account number built by WithCompactLabel, with the
        /// prefix counted in it.
        /// </summary>
        public const int MaxCompteNumLength = 17;

        public const string ProduitCompteLib = "Produit";
        public const string ServiceCompteLib = "Service";
        public const string MarchandiseCompteLib = "Marchandise";

        /// <summary>
        /// Returns prefix followed by the label reduced to uppercase ASCII letters and digits,
        /// truncated so the whole stays within MaxCompteNumLength. A null label yields the prefix
        /// alone, and prefix must not be null because its Length is read.
        /// </summary>
        public static string WithCompactLabel(string prefix, string label)
        {
            var vCompactLabel = new StringBuilder();
            // FormD decomposition splits an accented letter into its base letter plus a combining
            // mark, so the mark can be skipped and the base kept; "Chèque Déjeuner" becomes
            // CHEQUEDEJEUNER this way.
            foreach (var vChar in (label ?? string.Empty).Normalize(NormalizationForm.FormD))
            {
                if (char.GetUnicodeCategory(vChar) == System.Globalization.UnicodeCategory.NonSpacingMark)
                {
                    continue;
                }
                var vAsciiChar = char.ToUpperInvariant(vChar);
                // Any other character left after uppercasing, such as spaces, punctuation or
                // letters outside A–Z, is dropped.
                if ((vAsciiChar >= 'A' && vAsciiChar <= 'Z') || (vAsciiChar >= '0' && vAsciiChar <= '9'))
                {
                    vCompactLabel.Append(vAsciiChar);
                }
            }

            // With prefix "511" the label may use 14 characters, so "Chèque Déjeuner" gives
            // exactly "511CHEQUEDEJEUNER". A prefix of 17 or more characters leaves no room and is
            // returned whole, not shortened.
            int vMaxLabelLength = Math.Max(0, MaxCompteNumLength - prefix.Length);
            return prefix + (vCompactLabel.Length > vMaxLabelLength ? vCompactLabel.ToString(0, vMaxLabelLength) : vCompactLabel.ToString());
        }

        /// <summary>
        /// Picks the default account for a payment from its accounting type; the type codes below
        /// are compared exactly, case included.
        /// </summary>
        public static string GetDefaultPaymentCompteNum(string paymentType, string paymentLabel)
        {
            switch (PaymentType.GetAccountingType(paymentType))
            {
                case EPaymentAccountingType.Debt:
                    // "AVANCE" gets 4191, and any other debt-type payment goes to 4198.
                    return (paymentType == "AVANCE" )?AvanceClientCompteNum: DetteClientCompteNum;
                case EPaymentAccountingType.Receivable:
                    // These three customer-account types become 411 accounts keyed by label, and
                    // every other receivable falls to the 511 prefix.
                    if (paymentType == "CL" || paymentType == "A FACTURER" || paymentType == "AJUST CL")
                    {
                        return WithCompactLabel(CreanceClientCompteNumPrefix, paymentLabel);
                    }
                    return WithCompactLabel(TitreAEncaisserCompteNumPrefix, paymentLabel);
                case EPaymentAccountingType.ThirdParty:
                    return WithCompactLabel(TiersEncaisseurCompteNumPrefix, paymentLabel);
                case EPaymentAccountingType.OffRevenue:
                    return PourboireCompteNum;
                // Types outside the listed cases get the 511 prefix, the same as non-customer
                // receivables.
                default:
                    return WithCompactLabel(TitreAEncaisserCompteNumPrefix, paymentLabel);
            }
        }

        /// <summary>
        /// Label counterpart of GetDefaultPaymentCompteNum. It only distinguishes debt and
        /// off-revenue types, so receivable, third-party and unlisted types all get the generic
        /// "Recette" label.
        /// </summary>
        public static string GetDefaultPaymentCompteLib(string paymentType, string paymentLabel)
        {
            switch (PaymentType.GetAccountingType(paymentType))
            {
                case EPaymentAccountingType.Debt:
                    return (paymentType == "AVANCE") ? AvanceClientCompteLib : DetteClientCompteLib;
                case EPaymentAccountingType.OffRevenue:
                    return PourboireCompteLib;
                default:
                    // A null label gives "Recette " with a trailing space, since interpolation
                    // renders null as empty.
                    return $"Recette {paymentLabel}";
            }
        }

        /// <summary>
        /// Returns the first code that compteNum starts with, checking 701, 706, 707 and then 467.
        /// For example, "7071" yields "707", while "512" and null both yield an empty string.
        /// </summary>
        public static string GetProductAccountingGroupCode(string compteNum)
        {
            if (compteNum == null)
            {
                return string.Empty;
            }
            if (compteNum.StartsWith(ProduitCompteNum))
            {
                return ProduitCompteNum;
            }
            if (compteNum.StartsWith(ServiceCompteNum))
            {
                return ServiceCompteNum;
            }
            if (compteNum.StartsWith(MarchandiseCompteNum))
            {
                return MarchandiseCompteNum;
            }
            if (compteNum.StartsWith(TiersEncaisseurCompteNumPrefix))
            {
                return TiersEncaisseurCompteNumPrefix;
            }
            return string.Empty;
        }

        /// <summary>
        /// Uses the same prefix order as GetProductAccountingGroupCode but returns a label, with a
        /// 467 account mapping to AutresTiersCrediteursLib. There is no null guard here, so
        /// compteNum must not be null.
        /// </summary>
        public static string GetProductAccountingLib(string compteNum)
        {
            if (compteNum.StartsWith(ProduitCompteNum)) 
            { 
                return ProduitCompteLib;
            }
            if (compteNum.StartsWith(ServiceCompteNum))
            {
                return ServiceCompteLib;
            }
            if (compteNum.StartsWith(MarchandiseCompteNum))
            {
                return MarchandiseCompteLib;
            }
            if (compteNum.StartsWith(TiersEncaisseurCompteNumPrefix))
            {
                return AutresTiersCrediteursLib;
            }
            return string.Empty;
        }
    }
}
