/*
 * Decides whether order lines carry a gift card purchase, and holds the bilingual refusal texts
 * used for such tickets.
 */
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects
{
    public static class GiftCardPurchaseRules
    {
        public const string OnAccountRefusal = "UNE CARTE CADEAU SE PAIE IMMÉDIATEMENT\nA GIFT CARD MUST BE PAID FOR AT ONCE";
        public const string BillRefusal = "UN TICKET QUI PORTE UNE CARTE CADEAU NE SE FACTURE PAS\nA TICKET WITH A GIFT CARD CANNOT BE INVOICED";

        public static bool IsPurchaseLine(int xFlags, bool isCancelled)
        {
            return !isCancelled && SalesOrderDetail.xFlagsGiftCard(xFlags);
        }

        public static bool CarriesPurchase(IEnumerable<SalesOrderDetail> details)
        {
            // Null or empty details give false; a single line that is not cancelled and carries
            // the gift card flag is enough to give true.
            return details != null && details.Any(d => IsPurchaseLine(d.xFlags, d.IsCancelled));
        }
    }
}
