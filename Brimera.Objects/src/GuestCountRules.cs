/*
 * Decides whether the guest count is prompted for, shown or changeable on an order, and formats it
 * for a badge. Display depends on the visibility flag alone, while prompting also needs the prompt
 * setting. GetChangeRefusal returns a refusal message, or null when a change is allowed.
 */
namespace Brimera.Objects
{
    public static class GuestCountRules {
        private const int BadgeMaximum = 99;
        public static bool ShouldPrompt(bool promptGuestCount, bool isGuestCountVisible) {
            return promptGuestCount && isGuestCountVisible; }
        public static bool ShouldDisplay(bool isGuestCountVisible) {
            return isGuestCountVisible; }
        /// <summary>
        /// A null, zero or negative count gives null, so no badge is shown. A count of 42 gives
        /// "42" and a count of 150 gives "99+".
        /// </summary>
        public static string BadgeText(int? guestCount) {
            return !guestCount.HasValue || guestCount.Value <= 0 ? null
                : guestCount.Value <= BadgeMaximum ? guestCount.Value.ToString()
                : BadgeMaximum + "+"; }

        /// <summary>
        /// Checks run in a fixed order and the first one that matches wins, so a cancelled account
        /// order reports the cancellation. salesOrder is dereferenced only after the visibility
        /// check.
        /// </summary>
        public static string GetChangeRefusal(SalesOrder salesOrder, bool isGuestCountVisible) {
            if (!ShouldDisplay(isGuestCountVisible))
                return "LES COUVERTS NE SONT PAS AFFICHES";
            if (salesOrder.IsProductGuestCount)
                return "NOMBRE DE COUVERTS DEFINI PAR LES PRODUITS";
            if (salesOrder.IsCancelled || salesOrder.CanceledDate.HasValue)
                return "IMPOSSIBLE, LE TICKET A ETE ANNULE";
            if (salesOrder.SalesOrderType == "Compte" ||
                salesOrder.IsCustomerAccountTransaction)
                return "IMPOSSIBLE CAR C'EST UNE OPERATION COMPTE CLIENT";
            if (!string.IsNullOrEmpty(salesOrder.ProofNumber))
                return "IMPOSSIBLE, DES JUSTIF ONT ETE CREES";
            if (salesOrder.IsNegativeSalesOrderCreated)
                return "IMPOSSIBLE, UN TICKET NEGATIF A ETE CREE";
            if (salesOrder.IsNegativeSalesOrder)
                return "IMPOSSIBLE, C'EST UN TICKET NEGATIF";
            return null; } } }
