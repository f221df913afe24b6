namespace Brimera.Objects.Services.Models
{
    // Origine du libelle d'une ligne de la ventilation 1.1.1.2 du bloc e-reporting des
    // encaissements.
    [System.Runtime.Serialization.DataContract]
    public enum ZCollectionOrigin
    {
        /// <summary>
        /// Values are explicit data members that are serialized; keep the numbers stable.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        DaySales = 0,            // vente du jour
        [System.Runtime.Serialization.EnumMember]
        PriorReceivable = 1,     // creance differe reglee (ticket anterieur, OriginSalesType 2) -> "REGLEMENT DES CREANCES"
        [System.Runtime.Serialization.EnumMember]
        FileBalance = 2,         // solde de dossier (ticket anterieur, OriginSalesType 5) -> "SOLDES DE DOSSIER"
        [System.Runtime.Serialization.EnumMember]
        Advance = 3,             // acompte encaisse -> "ACOMPTES"
        /// <summary>
        /// AdvanceRefund and CreditNoteRefund are cash going out (refunds) rather than money
        /// collected.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        AdvanceRefund = 4,       // retrait d'acompte : remboursement en especes d'un acompte encaisse
        [System.Runtime.Serialization.EnumMember]
        CreditNoteRefund = 5     // retrait d'avoir : remboursement en especes d'un avoir TVA
    }
}
