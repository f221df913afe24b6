/*
 * String constants naming the kinds of sales document, from tickets, invoices and gift cards to
 * quotes, supplier orders, receptions, notes and inventory.
 */
namespace Brimera.Objects;

public class SalesOrderDocumentTypes
{
    public const string Ticket = "Ticket";
    public const string Transaction = "Transaction";
    public const string FactureClient = "Facture client";
    public const string FactureRegroupement = "Facture regroupement";
    public const string TransactionInit = "Transaction init";
    public const string CarteCadeau = "Carte cadeau";
    public const string Perte = "Perte";
    public const string CommandeClient = "Commande client";
    public const string Devis = "Devis";
    public const string CommandeFournisseur = "Commande fournisseur";
    public const string ReceptionFournisseur = "Réception fournisseur";
    public const string Note = "Note";
    /// <summary>
    /// The member name is English but the stored text is French, so any comparison has to use the
    /// value, not the name.
    /// </summary>
    public const string Cart = "Panier";
    public const string Inventaire = "Inventaire";
}
