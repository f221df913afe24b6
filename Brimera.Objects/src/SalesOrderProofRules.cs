/*
 * Pure rules, with no data access, decide whether a closed sales ticket may get meal proofs and
 * how much amount is left to cover. GetRefusal is the single entry point: it runs
 * GetEligibilityRefusal, then GetRemainingValue, then checks the entered quantity, name and
 * amount, and returns the first refusal message or null. The remaining value and default quantity
 * subtract what earlier proofs of the same ticket already used. BillRefusal is a separate check on
 * billing and content. SalesOrderProofValue is a serializable holder for one tax rate's amounts,
 * and it raises change notifications.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects
{
    /// <summary>
    /// Règles d'éligibilité et de montant du justificatif repas. Pures
    /// (aucun accès BD).
    /// </summary>
    public static class SalesOrderProofRules
    {
        /// <summary>Nom par défaut suggéré au ticket restaurant.</summary>
        public const string DefaultName = "REPAS COMPLET";

        public const string NotFoundMessage = "TICKET INTROUVABLE";
        public const string NotClosedMessage = "IMPOSSIBLE, CE N'EST PAS UN TICKET DE VENTE CLOS";
        public const string NotEligibleMessage = "IMPOSSIBLE : TICKET ANNULÉ, PERDU OU OPÉRATION COMPTE CLIENT";
        public const string NothingLeftMessage = "PLUS DE MONTANT DISPONIBLE";
        public const string TooHighMessage = "MONTANT DEMANDE TROP GRAND";
        public const string AmountRequiredMessage = "MONTANT DU JUSTIFICATIF OBLIGATOIRE";
        public const string QtyMessage = "QUANTITÉ INVALIDE";
        public const string NameRequiredMessage = "NOM DU JUSTIFICATIF OBLIGATOIRE";

        /// <summary>Montant déjà imprimé en justificatifs.</summary>
        public static decimal GetAlreadyPrinted(IEnumerable<SalesOrderProof>? existingProofs)
        {
            // A null or empty proof list both give 0.
            return existingProofs?.Sum(it => it.SubTotal) ?? 0m;
        }

        /// <summary>
        /// Reste justifiable = TTC - cartes cadeaux - déjà imprimé.
        /// </summary>
        public static decimal GetRemainingValue(SalesOrder salesOrder, IEnumerable<SalesOrderProof>? existingProofs)
        {
            // A missing gift card total counts as 0. Example: TotalDue 50, gift cards 10, already
            // printed 15 gives 25 left. The result can go negative if earlier proofs exceed the
            // rest, and GetRefusal treats that the same as 0.
            return salesOrder.TotalDue
                - (salesOrder.TotalGiftCard ?? 0m)
                - GetAlreadyPrinted(existingProofs);
        }

        /// <summary>Quantité proposée par défaut : couverts moins déjà imprimés.</summary>
        public static int GetDefaultQty(SalesOrder salesOrder, IEnumerable<SalesOrderProof>? existingProofs)
        {
            // A missing guest count counts as 1 cover. Example: 4 guests with proofs already
            // totalling 3 gives 1.
            int qty = (salesOrder.GuestCount ?? 1)
                - (existingProofs?.Sum(it => it.Qty) ?? 0);
            // The result is never below 1. For example, 2 guests with 3 already printed gives -1,
            // which is replaced by 1.
            return qty > 0 ? qty : 1;
        }

        /// <summary>
        /// Ticket justificatif-valide ? null si oui, sinon la raison
        /// d'inéligibilité, y compris le refus de plafond de note de frais
        /// appliqué au total HT.
        /// </summary>
        public static string GetEligibilityRefusal(SalesOrder salesOrder, decimal? expenseReceiptCeiling)
        {
            // The checks run in a fixed order (missing, not closed, excluded status, ceiling), and
            // the first failure decides the message.
            if (salesOrder == null)
            {
                return NotFoundMessage;
            }
            // A ticket counts as closed only if it has both a close date and a receipt number.
            if (!salesOrder.ClosedDate.HasValue || string.IsNullOrEmpty(salesOrder.ReceiptNumber))
            {
                return NotClosedMessage;
            }
            if (salesOrder.CanceledDate.HasValue || salesOrder.IsLost || salesOrder.IsCustomerAccountTransaction)
            {
                return NotEligibleMessage;
            }
            // The last check hands the pre-tax total and the optional ceiling to
            // ExpenseReceiptCeilingRules and returns its answer unchanged, null meaning eligible.
            return ExpenseReceiptCeilingRules.GetRefusal(salesOrder.TotalDueWoTax, expenseReceiptCeiling);
        }

        /// <summary>
        /// Refus du justificatif pour un ticket facturé, à facturer, ou portant
        /// une carte cadeau ou un article hors CA ; null s'il y a droit.
        /// </summary>
        public static string? BillRefusal(string? receiptNumber, string? billNumber,
            string? billGroupNumber, bool isToBill,
            bool carriesGiftCardPurchase = false, bool carriesOffSales = false)
        {
            // The checks are evaluated in this order and the first match wins, so a billed ticket
            // that also carries a gift card reports the bill. A null receiptNumber concatenates as
            // an empty string.
            if (!string.IsNullOrEmpty(billNumber))
            {
                return "LE TICKET " + receiptNumber + " EST FACTURÉ (" + billNumber + ") : PAS DE JUSTIFICATIF REPAS.";
            }
            if (!string.IsNullOrEmpty(billGroupNumber))
            {
                return "LE TICKET " + receiptNumber + " EST DANS LA FACTURE DU MOIS " + billGroupNumber + " : PAS DE JUSTIFICATIF REPAS.";
            }
            if (isToBill)
            {
                return "LE TICKET " + receiptNumber + " EST À FACTURER : IL AURA SA FACTURE DU MOIS, PAS DE JUSTIFICATIF REPAS.";
            }
            if (carriesGiftCardPurchase)
            {
                return "LE TICKET " + receiptNumber + " PORTE UNE CARTE CADEAU : PAS DE JUSTIFICATIF REPAS.";
            }
            if (carriesOffSales)
            {
                return "LE TICKET " + receiptNumber + " PORTE UN ARTICLE HORS CA : PAS DE JUSTIFICATIF REPAS.";
            }
            return null;
        }

        /// <summary>Refus global (éligibilité + reste + saisie), ou null s'il y a droit.</summary>
        public static string? GetRefusal(SalesOrder salesOrder, IEnumerable<SalesOrderProof>? existingProofs,
            int qty, string? name, decimal totalValue, decimal? expenseReceiptCeiling)
        {
            // Eligibility comes first, so an ineligible ticket is refused before any amount or
            // input is looked at.
            string? eligibility = GetEligibilityRefusal(salesOrder, expenseReceiptCeiling);
            if (eligibility != null)
            {
                return eligibility;
            }

            // The remaining value is computed from the proofs passed in, so the requested amount
            // is compared only against what those proofs have not yet used.
            decimal remaining = GetRemainingValue(salesOrder, existingProofs);
            if (remaining <= 0m)
            {
                return NothingLeftMessage;
            }
            // Input checks come only after the ticket is known to have something left, so a fully
            // used ticket reports NothingLeftMessage even if the input is also invalid.
            if (qty < 1)
            {
                return QtyMessage;
            }
            if (String.IsNullOrWhiteSpace(name))
            {
                return NameRequiredMessage;
            }
            if (totalValue <= 0m)
            {
                return AmountRequiredMessage;
            }
            // Example: with 25 remaining, a request of 25 passes and 25.01 is refused, because the
            // amount may equal the remaining value exactly.
            if (totalValue > remaining)
            {
                return TooHighMessage;
            }
            return null;
        }
    }

    /// <summary>
    /// Serializable amounts for one tax rate, tied to a proof through SalesOrderProofId. TaxRate is
    /// a double, while the amounts are decimals.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class SalesOrderProofValue : BaseObject
    {
        public static readonly string FilePrefix = "PFV_";

        private int _TotalFractionInfo;
        private decimal _TaxAmount;
        private decimal _ExcludingTax;
        private decimal _AllTaxesIncluded;

        public SalesOrderProofValue()
        {
            // Each new instance is stamped with the local time at creation.
            xModifiedDate = DateTime.Now;
        }

        [System.Runtime.Serialization.DataMember]
        public Guid SalesOrderProofValueId { get; set; }

        [System.Runtime.Serialization.DataMember]
        public Guid SalesOrderProofId { get; set; }

        [System.Runtime.Serialization.DataMember]
        public double TaxRate { get; set; }

        [System.Runtime.Serialization.DataMember]
        public DateTime xModifiedDate { get; set; }

        [System.Runtime.Serialization.DataMember]
        public int TotalFractionInfo
        {
            get
            {
                return _TotalFractionInfo;
            }
            set
            {
                // All four backed properties follow this pattern: the field is assigned and
                // NotifyPropertyChanged is raised only when the value actually changes, so setting
                // the same value raises nothing.
                if (_TotalFractionInfo != value)
                {
                    _TotalFractionInfo = value;
                    NotifyPropertyChanged("TotalFractionInfo");
                }
            }
        }

        [System.Runtime.Serialization.DataMember]
        public decimal TaxAmount
        {
            get
            {
                return _TaxAmount;
            }
            set
            {
                if (_TaxAmount != value)
                {
                    _TaxAmount = value;
                    NotifyPropertyChanged("TaxAmount");
                }
            }
        }

        [System.Runtime.Serialization.DataMember]
        public decimal ExcludingTax
        {
            get
            {
                return _ExcludingTax;
            }
            set
            {
                if (_ExcludingTax != value)
                {
                    _ExcludingTax = value;
                    NotifyPropertyChanged("ExcludingTax");
                }
            }
        }

        [System.Runtime.Serialization.DataMember]
        public decimal AllTaxesIncluded
        {
            get
            {
                return _AllTaxesIncluded;
            }
            set
            {
                if (_AllTaxesIncluded != value)
                {
                    _AllTaxesIncluded = value;
                    NotifyPropertyChanged("AllTaxesIncluded");
                }
            }
        }
    }
}
