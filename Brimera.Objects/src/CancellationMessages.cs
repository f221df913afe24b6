/*
 * Holds the French user messages for cancellations and negative tickets, and composes them for
 * tickets whose on-account or to-bill parts must be reversed rather than refunded in money.
 */
namespace Brimera.Objects
{
    public static class CancellationMessages
    {
        public const string OnAccount = "TICKET MIS EN COMPTE CLIENT : LA PART EN COMPTE SE RETIRE DU COMPTE, ELLE NE SE REMBOURSE PAS EN ARGENT";
        public const string ToBill = "TICKET À FACTURER : LE RESTE À FACTURER DIMINUE, RIEN NE SE REMBOURSE EN ARGENT";
        public const string OnAccountAndToBill = "TICKET MIS EN COMPTE CLIENT ET À FACTURER : LA PART EN COMPTE SE RETIRE DU COMPTE ET LE RESTE À FACTURER DIMINUE, RIEN NE SE REMBOURSE EN ARGENT";
        public const string AdvanceOrder = "TICKET AVEC ACOMPTE : ANNULATION À L'ENVERS, L'ACOMPTE SE GÈRE DEPUIS LA COMMANDE";
        public const string SaleOnAccount = "VENTE EN COMPTE : SEULE L'ANNULATION PAR TICKET NEGATIF EST POSSIBLE, AUCUN REGLEMENT A RENDRE";
        public const string NoCustomerForAccountRefund = "REMBOURSEMENT SUR LE COMPTE CLIENT IMPOSSIBLE : AUCUN CLIENT SUR LE TICKET";
        public const string InactiveCustomerForAccountRefund = "REMBOURSEMENT SUR LE COMPTE CLIENT IMPOSSIBLE : FICHE CLIENT INACTIVE";
        public const string AccountModeNoCustomer = "COMPTE CLIENT : AUCUN CLIENT SUR LE TICKET";
        public const string AccountModeInactiveCustomer = "COMPTE CLIENT : FICHE CLIENT INACTIVE";
        public const string RefundAboveTotal = "REMBOURSEMENT SUPÉRIEUR AU TOTAL DU TICKET : SEULE LA PART PAYÉE SE REMBOURSE";
        public const string PartialRefund = "REMBOURSEMENT PARTIEL IMPOSSIBLE : LA PART PAYÉE SE REMBOURSE EN ENTIER";

        /// <summary>
        /// Picks a message by which non-refundable parts are present; for example (true, false)
        /// gives OnAccount, and with neither flag it returns null.
        /// </summary>
        public static string NotRefundable(bool hasOnAccount, bool hasToBill)
        {
            if (hasOnAccount) return hasToBill ? OnAccountAndToBill : OnAccount;
            return hasToBill ? ToBill : null;
        }

        /// <summary>
        /// Builds a three-line text: the refundable amount, the reversed amount, then the
        /// NotRefundable message; callers pass amounts already formatted.
        /// </summary>
        public static string MixedTicket(string refundable, string reversed, bool hasOnAccount, bool hasToBill)
        {
            // When both flags are false, NotRefundable yields null, which string concatenation
            // treats as empty, so the text ends with a newline.
            return "PART PAYÉE, REMBOURSABLE : " + refundable + "\nPART RETIRÉE À L'ENVERS : " + reversed + "\n" + NotRefundable(hasOnAccount, hasToBill);
        }
    }
}
