namespace Brimera.Objects.Services.Models
{
    // Nature d'une ligne de la section IDENTIFICATION DETAILLEE DES OPERATIONS
    // TVA CONCERNEES de l'etat X e-reporting.
    public enum ZVatDueKind
    {
        /// <summary>
        /// The numbers are fixed per row nature; NotYetDue = 6 is the last one.
        /// </summary>
        Goods = 0,               // Marchandises (Goods)
        ServicesCollected = 1,   // Services encaisses (Effectively collected services)
        DepositsCollected = 2,   // Acomptes encaisses (Effectively collected deposits)
        InvoicesCollected = 3,   // Factures encaissees (Effectively collected invoices)
        ServicesSold = 4,        // Services vendus (Services sold)
        InvoicesIssued = 5,      // Factures emises (Invoiced)
        NotYetDue = 6            // Exigibilite non atteinte (Not yet due)
    }
}
