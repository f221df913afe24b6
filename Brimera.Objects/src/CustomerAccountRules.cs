using System;
using System.Collections.Generic;
using System.Linq;
namespace Brimera.Objects
{
    /// <summary>
    /// Métier pur du flux comptes clients : choix des modes de règlement,
    /// blocages de retrait, garde-fous métier et construction des requêtes.
    /// Aucun appel réseau, aucun affichage.
    /// </summary>
    public static class CustomerAccountRules
    {
        /// <summary> Modes encaissant une facture : règlement comptant ou virement, pas un crédit client. </summary>
        private static readonly string[] S_InvoiceModes = { "ESP", "CB", "CH", "CHV", "TR", "VIR", "PRLV" };

        /// <summary> Modes exclus du crédit / retrait porté sur le compte. </summary>
        private static readonly string[] S_AccountExcludedModes = { "AN", "CL", "A FACTURER", "DIVERS" };

        public const string InvalidAmountRefusal = "MONTANT INVALIDE";
        public const string NegativeAccountRefusal = "TRANSACTION NON AUTORISEE : COMPTE EN NEGATIF.";
        public const string AmountTooHighRefusal = "MONTANT TROP ELEVE.";

        // -----------------------------------------------------
        /// <summary> Un mode appartient-il à la liste des modes de règlement de facture ? </summary>
        public static bool IsInvoiceMode(string type)
        {
            // Exact, case-sensitive match, so "esp" or "ESP " is not an invoice mode. Null is
            // never a mode.
            return type != null && S_InvoiceModes.Contains(type);
        }

        // -----------------------------------------------------
        /// <summary>
        /// Historique des règlements de facture : fenêtre en jours et nombre
        /// maximal de règlements listés.
        /// </summary>
        public const int SettlementLookbackDays = 90;
        public const int SettlementListLimit = 30;

        /// <summary> Motifs proposés pour l'annulation d'un règlement. </summary>
        public static readonly string[] CancelSettlementReasons =
        {
            "ERREUR DE MODE DE RÈGLEMENT",
            "ERREUR DE FACTURE",
            "RÈGLEMENT NON ENCAISSÉ",
            "AUTRE MOTIF"
        };

        /// <summary>
        /// Un règlement porté dans l'historique des règlements peut-il être
        /// annulé d'ici ? Seul un règlement facture dont le montant TTC est
        /// positif et qu'aucun autre règlement ne vient déjà annuler.
        /// </summary>
        public static bool CanCancelSettlement(
            InvoicePayment payment, IEnumerable<InvoicePayment> all)
        {
            // A ticket payment or one with no identifier cannot be matched by a reversing payment,
            // so it is never offered for cancellation.
            if (payment == null || payment.IsTicketPayment ||
                payment.SalesOrderPaymentId == Guid.Empty)
            {
                return false;
            }
            // A payment that already reverses another, or one with an amount of zero or less,
            // cannot itself be cancelled.
            if (payment.ReversesSalesOrderPaymentId.HasValue ||
                payment.AmountTtc <= 0)
            {
                return false;
            }
            // Refused as soon as any other payment in the list names this one as reversed. A null
            // list counts as empty.
            return !(all ?? Enumerable.Empty<InvoicePayment>()).Any(other =>
                other != null &&
                other.ReversesSalesOrderPaymentId == payment.SalesOrderPaymentId);
        }

        /// <summary>
        /// Les règlements proposés au choix pour une annulation : les annulables,
        /// du plus recent au plus ancien.
        /// </summary>
        public static List<InvoicePayment> CancellableSettlements(IEnumerable<InvoicePayment> payments)
        {
            // The list is built once, so each CanCancelSettlement call checks against the full set
            // before it is filtered and cut down. Filtering first would hide the reversing
            // payments from the check.
            var all = (payments ?? Enumerable.Empty<InvoicePayment>()).ToList();
            // Newest first, and at most SettlementListLimit (30) entries. Sorting happens before
            // Take, so the 30 kept are the most recent.
            return all
                .Where(payment => CanCancelSettlement(payment, all))
                .OrderByDescending(payment => payment.PaymentDate)
                .Take(SettlementListLimit)
                .ToList();
        }

        /// <summary>
        /// Les modes usuels, plus le virement bancaire quand il n'y figure pas.
        /// </summary>
        public static List<PaymentType> WithTransfer(
            IEnumerable<PaymentType> usable, IEnumerable<PaymentType> all)
        {
            // Throws if usable or all is null. The result is a new list, so the caller's sequence
            // is left unchanged.
            var result = usable.ToList();
            if (!result.Any(pt => pt.Type == "VIR"))
            {
                // Only the first "VIR" entry is added, so the result holds at most one transfer
                // mode.
                var transfer = all.FirstOrDefault(pt => pt.Type == "VIR");
                if (transfer != null)
                {
                    result.Add(transfer);
                }
            }
            return result;
        }

        // -----------------------------------------------------
        /// <summary> Un mode concerne-t-il le compte client, ou une facture ? </summary>
        public static bool IsAccountMode(string type)
        {
            // Note the negation: any non-null type outside the excluded list counts as an account
            // mode, including unknown codes.
            return type != null && !S_AccountExcludedModes.Contains(type);
        }

        // -----------------------------------------------------
        /// <summary>
        /// Motif de refus d'un versement de facture, ou null s'il est légitime :
        /// le montant doit être positif et égal au reste dû.
        /// </summary>
        public static string InvoiceAmountRefusal(decimal amount, decimal remaining)
        {
            // The amount must equal the remaining balance exactly, so partial payment and
            // overpayment are both refused. Example: 50.00 against a remaining 50.00 passes, and
            // 49.99 is refused. This returns a code, not one of the refusal texts above.
            return amount <= 0m || amount != remaining
                ? "InvalidInvoiceAmount"
                : null;
        }

        /// <summary>
        /// Un retrait est refusé alors que le compte est déjà en négatif,
        /// sauf pour un administrateur.
        /// </summary>
        public static bool IsWithdrawalBlocked(bool isAdmin, decimal balance)
        {
            // A zero balance is not negative, so withdrawing from an account at exactly 0 is not
            // blocked here.
            return !isAdmin && balance < 0m;
        }

        /// <summary>
        /// Un retrait est refusé au-delà du solde, sauf pour un administrateur.
        /// </summary>
        public static bool ExceedsWithdrawal(bool isAdmin, decimal balance, decimal amount)
        {
            // Equal to the balance is allowed. Example: withdrawing 100 from a balance of 100
            // passes, and 100.01 is refused.
            return !isAdmin && amount > balance;
        }

        // -----------------------------------------------------
        /// <summary>
        /// Motif de refus d'une transaction de compte, ou null si elle est
        /// autorisée. Ordre des contrôles :
        ///   1. montant invalide (zéro ou négatif) : la saisie est rejetée
        ///      d'emblée, avant tout contrôle de solde
        ///   2. un dépôt est accepté
        ///   3. retrait déjà en négatif, sauf administrateur
        ///   4. retrait au-delà du solde, sauf administrateur
        /// </summary>
        public static string TransactionRefusal(
            bool isCredit, bool isAdmin, decimal balance, decimal amount)
        {
            // Checked first so that a zero or negative amount is refused even for a deposit or an
            // admin.
            if (amount <= 0m)
            {
                return InvalidAmountRefusal;
            }
            if (isCredit)
            {
                return null;
            }
            // The negative-balance check comes before the amount check, so an account already
            // below zero gets the negative-account message rather than the amount-too-high one.
            if (IsWithdrawalBlocked(isAdmin, balance))
            {
                return NegativeAccountRefusal;
            }
            return ExceedsWithdrawal(isAdmin, balance, amount) ? AmountTooHighRefusal : null;
        }

        /// <summary>
        /// Requête de dépôt/retrait de compte : AdditionalInfo vaut "DEPOT"
        /// pour un crédit, "RETRAIT" sinon.
        /// </summary>
        public static CustomerAccountTransactionRequest Transaction(
            Guid customerId, decimal amount, string paymentType, bool isCredit,
            string userLogin, string posMachineName)
        {
            return new CustomerAccountTransactionRequest
            {
                CustomerId = customerId,
                Value = amount,
                TransactionPaymentType = paymentType,
                IsCreditTransaction = isCredit,
                AdditionalInfo = isCredit ? "DEPOT" : "RETRAIT",
                IsOffLineMode = false,
                UserLogin = userLogin,
                PosMachineName = posMachineName
            };
        }

        // -----------------------------------------------------
        /// <summary>
        /// Requête d'encaissement de facture : TransactionType = 2 (encaissement).
        /// </summary>
        public static CustomerTransactionRequest InvoiceCashIn(
            Guid customerId, Guid salesOrderId, decimal amount, string paymentType,
            string userLogin, string posMachineName)
        {
            return new CustomerTransactionRequest
            {
                CustomerId = customerId,
                AffectedSalesOrderIds = new[] { salesOrderId },
                TransactionType = 2,
                TransactionValue = amount,
                TransactionPaymentType = paymentType,
                AdditionnalInfo = "DEPOT",
                UserLogin = userLogin,
                PosMachineName = posMachineName
            };
        }

        // -----------------------------------------------------
        /// <summary>
        /// Requête de facturation d'un groupe de ventes.
        /// </summary>
        public static BillGroupCreateRequest BillGroup(
            IEnumerable<Guid> salesOrderIds, string customerLogin,
            string userLogin, string posMachineName)
        {
            return new BillGroupCreateRequest
            {
                SalesOrderIds = salesOrderIds.ToArray(),
                CustomerLogin = customerLogin,
                UserLogin = userLogin,
                PosMachineName = posMachineName
            };
        }
    }
}
