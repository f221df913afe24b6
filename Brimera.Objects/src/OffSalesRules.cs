using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects
{
    /// <summary>
    /// Termes réservés et règles du hors chiffre d'affaires, partagés par la caisse et le back.
    /// </summary>
    public static class OffSalesRules
    {
        /// <summary>Le refus de caisse : la règle en français suivie de sa traduction anglaise, les deux d'un bloc.</summary>
        public const string Refusal = "ARTICLE HORS CA : À RÉGLER AU COMPTANT, SANS FACTURE" + "\n" +
                                      "OFF-SALES ITEM: PAY IN FULL AT ONCE, NO INVOICE";

        /// <summary>
        /// Shown when a professional's ticket mixes turnover and off-sales; French line then
        /// English, in one block.
        /// </summary>
        public const string MixedRefusal = "METTRE LE HORS CA SUR UN TICKET À PART" + "\n" +
                                           "PUT OFF-SALES ITEMS ON A SEPARATE TICKET";

        /// <summary>
        /// Title of the help text, French line then English.
        /// </summary>
        public const string HelpTitle = "ARTICLES HORS CA" + "\n" +
                                        "OFF-SALES ITEMS";

        /// <summary>
        /// Help text in French; HelpTextEn carries the English version of the same rules.
        /// </summary>
        public const string HelpText = "Le chiffre d'affaires, c'est ce que vous vendez pour vous-même (une baguette, un café) : vous encaissez le prix et reversez la TVA." + "\n\n" +
                                       "Le hors CA, c'est de l'argent encaissé pour le compte d'un autre : vous n'êtes qu'intermédiaire." + "\n" +
                                       "Presse : pour l'éditeur, vous gardez une commission." + "\n" +
                                       "Timbres, recharges, jeux : pour la Poste, l'opérateur ou la FDJ." + "\n" +
                                       "Débours : une dépense avancée au nom de votre client et remboursée au centime. Les débours sont un cas particulier du hors CA." + "\n\n" +
                                       "RÈGLES DE LA CAISSE" + "\n" +
                                       "Un ticket avec du hors CA se règle en entier, au comptant." + "\n" +
                                       "Il ne va ni en compte client ni sur une facture (une facture présenterait cet argent comme votre vente, et un compte vous ferait faire crédit sur l'argent d'un autre)." + "\n" +
                                       "Pour un client professionnel, mettez le hors CA sur un ticket à part." + "\n" +
                                       "Les retours restent possibles.";

        /// <summary>
        /// English version of HelpText, kept in step with the French text.
        /// </summary>
        public const string HelpTextEn = "Turnover is what you sell for yourself (a baguette, a coffee): you collect the price and pay the VAT over." + "\n\n" +
                                         "Off-sales is money collected on behalf of someone else: you are only an intermediary." + "\n" +
                                         "Press: for the publisher, you keep a commission." + "\n" +
                                         "Stamps, top-ups, lottery: for the Post Office, the operator or the lottery operator." + "\n" +
                                         "Disbursements: an expense paid in your customer's name and refunded to the cent. Disbursements are a particular case of off-sales." + "\n\n" +
                                         "REGISTER RULES" + "\n" +
                                         "A ticket with off-sales is paid in full, at once." + "\n" +
                                         "It goes neither on a customer account nor on an invoice (an invoice would present this money as your sale, and an account would make you give credit on someone else's money)." + "\n" +
                                         "For a professional customer, put off-sales on a separate ticket." + "\n" +
                                         "Returns remain possible.";

        /// <summary>Visible quand le réglage est actif ou dès que le produit le porte.</summary>
        public static bool IsOptionVisible(bool settingEnabled, bool productIsOffSales)
        {
            // The option stays visible on a product already flagged off-sales even with the
            // setting off, so the flag can still be seen and cleared.
            return settingEnabled || productIsOffSales;
        }

        /// <summary>Une ligne annulée ne pèse ni au ticket ni au total.</summary>
        public static bool IsOffSalesLine(int xFlags, bool isCancelled)
        {
            // The off-sales flag is read from xFlags through SalesOrderDetail.
            return !isCancelled && SalesOrderDetail.xFlagsGetOffSales(xFlags);
        }

        public static bool IsSalesLine(int xFlags, bool isCancelled)
        {
            // A cancelled line counts neither as a sales line nor as an off-sales line.
            return !isCancelled && !SalesOrderDetail.xFlagsGetOffSales(xFlags);
        }

        /// <summary>Vrai quand une ligne non annulée du ticket est hors CA.</summary>
        public static bool CarriesOffSales(IEnumerable<SalesOrderDetail> details)
        {
            // A null list counts as carrying no off-sales.
            return details != null && details.Any(d => IsOffSalesLine(d.xFlags, d.IsCancelled));
        }

        /// <summary>Ticket mixte : du chiffre d'affaires et du hors CA dans la même vente.</summary>
        public static bool IsMixed(IEnumerable<SalesOrderDetail> details)
        {
            // Both kinds must be present on lines that are not cancelled; CarriesOffSales runs
            // first, so a null list returns false before the second check.
            return CarriesOffSales(details) && details.Any(d => IsSalesLine(d.xFlags, d.IsCancelled));
        }

        /// <summary>
        /// Le motif du refus du ticket mixte d'un professionnel, en bilingue, ou null
        /// quand la vente passe.
        /// </summary>
        public static string MixedProfessionalRefusal(IEnumerable<SalesOrderDetail> details, bool isProfessional)
        {
            // Only professional customers are refused a mixed ticket; every other sale passes with
            // null.
            if (!isProfessional || !IsMixed(details))
                return null;

            return MixedRefusal;
        }
    }
}
