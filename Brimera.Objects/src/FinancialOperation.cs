using System;
using System.Runtime.Serialization;

namespace Brimera.Objects;
/// <summary>
/// Financial operation (opération financière).
/// Corresponds to entity “OPERATION FINANCIERE”.
/// </summary>
[DataContract]
public class FinancialOperation
{
    /// <summary>
    /// Values of OperationType. "A FACTURER" is used both as an operation type and as a category.
    /// </summary>
    public const string OperationType_AFacturer = "A FACTURER";
    public const string OperationType_Facturation = "FACTURATION";
    public const string OperationType_MiseEnCompte = "MISE EN COMPTE";
    public const string OperationType_DepotSurCompte = "DEPOT SUR COMPTE";
    public const string OperationType_RetraitSurCompte = "RETRAIT SUR COMPTE";
    public const string OperationType_UtilisationCompte = "UTILISATION COMPTE";
    public const string OperationType_Creation = "CREATION";
    public const string OperationType_Utilisation = "UTILISATION";
    public const string OperationType_Transformation = "TRANSFORMATION";

    /// <summary>
    /// Values of Category. "GIFTCARD" and "CARTE CADEAU" are two separate category codes.
    /// </summary>
    public const string Category_CarteKdo = "GIFTCARD";
    public const string Category_Avance = "AVANCE";
    public const string Category_CarteCadeau = "CARTE CADEAU";
    public const string Category_Avoir = "AVOIR";
    public const string Category_CompteClient = "COMPTE CLIENT";
    public const string Category_AFacturer = "A FACTURER";

    /// <summary>
    /// Also an OperationType value, even though it is declared after the category constants.
    /// </summary>
    public const string OperationType_ReglementFacture = "REGLEMENT FACTURE";

    public FinancialOperation() 
    {
        // Set to the local time of the machine when the object is built; it is not UTC. A
        // deserialized or assigned value replaces it.
        OperationDate = DateTime.Now;
    }

    /// <summary>
    /// UUID interne
    /// </summary>
    public Guid FinancialOperationId { get; set; }

    /// <summary>
    /// Date de l'opération
    /// </summary>
    public DateTime OperationDate { get; set; }

    /// <summary>
    /// Catégorie opération (champ TYPE)
    /// Exemple : "GIFTCARD", "COMPTE CLIENT", "AVANCE", "AVOIR", ...
    /// </summary>
    public string Category { get; set; }

    /// <summary>
    /// Login création
    /// </summary>
    public string CreateUserLogin { get; set; }

    /// <summary>
    /// Caisse création
    /// </summary>
    public string CreatePosMachineName { get; set; }

    /// <summary>
    /// Boutique création
    /// </summary>
    public string CreateBusinessEntityName { get; set; }

    /// <summary>
    /// Montant opération (montant fini)
    /// </summary>
    public decimal OperationValue { get; set; }

    /// <summary>
    /// Montant infini (si utilisé)
    /// </summary>
    public decimal InfiniteSum { get; set; }

    /// <summary>
    /// Info libre
    /// </summary>
    public string Info { get; set; }

    /// <summary>
    /// Signature numérique messages financiers
    /// </summary>
    public string DigitalSignature { get; set; }

    /// <summary>
    /// The class is marked DataContract, yet none of its members carry DataMember, so the data
    /// contract serializer writes none of these properties.
    /// </summary>
    public bool IsFirstDigitalSignature { get; set; }

    /// <summary>
    /// Type opération (champ AFFAIRE)
    /// Exemple : "FACTURATION", "REGLEMENT FACTURE", "MISE EN COMPTE", "DEPOT SUR COMPTE", "RETRAIT SUR COMPTE",
    /// "UTILISATION COMPTE", "CREATION", "UTILISATION", "TRANSFORMATION"
    /// </summary>
    public string OperationType { get; set; }

    /// <summary>
    /// Numéro d'opération / numéro de tranche (ND)
    /// </summary>
    public string OperationNumber { get; set; }

    /// <summary>
    /// Numéro de document (NAD)
    /// </summary>
    public string DocumentNumber { get; set; }
}



/// <summary>
/// Pairs a stored category code with its display name. Only the gift card entry differs: code
/// "GIFTCARD", name "CARTE KDO".
/// </summary>
public class FinancialOperationCategory
{
    public static readonly FinancialOperationCategory Category_CarteKdo = new FinancialOperationCategory("GIFTCARD", "CARTE KDO");
    public static readonly FinancialOperationCategory Category_Avance = new FinancialOperationCategory("AVANCE", "AVANCE");
    public static readonly FinancialOperationCategory Category_CarteCadeau = new FinancialOperationCategory("CARTE CADEAU", "CARTE CADEAU");
    public static readonly FinancialOperationCategory Category_Avoir = new FinancialOperationCategory("AVOIR", "AVOIR");
    public static readonly FinancialOperationCategory Category_CompteClient = new FinancialOperationCategory("COMPTE CLIENT", "COMPTE CLIENT");
    public static readonly FinancialOperationCategory Category_AFacturer = new FinancialOperationCategory("A FACTURER", "A FACTURER");

    public FinancialOperationCategory(string code, string name)
    {
        Code = code;
        Name = name;
    }

    /// <summary>
    /// Both properties have public setters, so code holding one of the shared static instances can
    /// alter its code or name for every user of that instance.
    /// </summary>
    public string Code { get; set; }
    public string Name { get; set; }
}
