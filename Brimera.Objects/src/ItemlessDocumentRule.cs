namespace Brimera.Objects
{
    /// <summary>
    /// Verdict metier sur les documents sans article : un devis sans article ne peut être ni émis
    /// ni accepté, et une facture sans article n'est pas possible.
    /// </summary>
    public static class ItemlessDocumentRule
    {
        /// <summary>
        /// Each message is French, then English, separated by a newline.
        /// </summary>
        public const string QuotationMessage =
            "UN DEVIS SANS ARTICLE NE PEUT PAS ÊTRE ÉMIS : AJOUTEZ UN ARTICLE OU ANNULEZ LE DEVIS.\n" +
            "A QUOTE WITHOUT ANY ITEM CANNOT BE ISSUED: ADD AN ITEM OR CANCEL THE QUOTE.";

        public const string AcceptanceMessage =
            "UN DEVIS SANS ARTICLE NE PEUT PAS ÊTRE ACCEPTÉ : AJOUTEZ UN ARTICLE OU ANNULEZ LE DEVIS.\n" +
            "A QUOTE WITHOUT ANY ITEM CANNOT BE ACCEPTED: ADD AN ITEM OR CANCEL THE QUOTE.";

        public const string BillMessage =
            "UNE FACTURE SANS ARTICLE N'EST PAS POSSIBLE.\n" +
            "AN INVOICE WITHOUT ANY ITEM IS NOT ALLOWED.";

        /// <summary>
        /// Verdict de blocage d'un document sans article.
        /// Renvoie null quand le document a au moins un article (aucun blocage), le message métier sinon.
        /// </summary>
        public static string Refusal(int lineCount, ItemlessDocument document) => lineCount > 0 ? null
            : document switch
            {
                ItemlessDocument.QuotationAcceptance => AcceptanceMessage,
                ItemlessDocument.Bill => BillMessage,
                _ => QuotationMessage,
            };
    }
}
