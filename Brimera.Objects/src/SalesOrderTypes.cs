/*
 * Holds the string constants used as sale and document type names, referenced as
 * SalesOrderTypes.Name. AccountOperationN is commented as the negative account variant. Because
 * the values are const, they are copied into calling code when it is built.
 */
namespace Brimera.Objects;

public class SalesOrderTypes
{
    public const string Vente = "Vente";
    public const string VenteNegative = "VenteN";
    public const string Annulation = "Annulation";
    public const string Remboursement = "Remboursement";
    public const string Perte = "Perte";
    public const string Avoir = "Avoir";
    public const string AccountOperation = "Compte";
    public const string AccountOperationN = "CompteN"; // Négatif
    public const string Regroupement = "Regroupement";
    public const string Reservation = "Reservation";
    public const string SelfOrder = "Commande à table";
    public const string Order = "Commande";
    public const string CustomerOrder = "Commande client";
    public const string Tresorie = "Tresorie";
    public const string TresorieN = "TresorieN";
    public const string Stock_Fournisseur = "Fournisseur";
    public const string Stock_Inventaire = "Inventaire";
}
