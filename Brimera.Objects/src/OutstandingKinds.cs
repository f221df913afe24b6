namespace Brimera.Objects
{
    /// <summary>Nature d'un solde d'encours restant. Chaque encours restant appartient à
    /// exactement une nature ; la part des natures non nulles restitue le TTC de l'encours.</summary>
    public static class OutstandingKinds
    {
        /// <summary>Montages individuels à facturer.</summary>
        public const int Individual = 0;

        /// <summary>Solde à facturer.</summary>
        public const int ToInvoice = 1;

        /// <summary>Facture émise impayée.</summary>
        public const int InvoicedUnpaid = 2;

        /// <summary>Acomptes reçus sur commandes.</summary>
        public const int DepositsReceived = 3;
    }
}
