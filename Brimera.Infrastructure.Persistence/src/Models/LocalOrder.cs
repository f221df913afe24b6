using SQLite;
using Brimera.Objects;

namespace Brimera.Infrastructure.Persistence.Sqlite.Models;

/// <summary>
/// Commande stockée localement pour fonctionner hors-ligne
/// </summary>
[Table("Orders")]
public class LocalOrder
{
    /// <summary>
    /// The Guid key is supplied by the caller and never generated here. Inserting an existing id
    /// fails on the primary key.
    /// </summary>
    [PrimaryKey]
    public Guid SalesOrderId { get; set; }

    /// <summary>
    /// Date de création de la commande
    /// </summary>
    public DateTime CreateDate { get; set; }

    /// <summary>
    /// Montant total de la commande
    /// </summary>
    public decimal TotalDue { get; set; }

    /// <summary>
    /// Statut de la commande
    /// </summary>
    public ESalesStatus Status { get; set; }

    /// <summary>
    /// Nombre de convives/personnes
    /// </summary>
    public int? GuestCount { get; set; }

    /// <summary>
    /// Détails du paiement
    /// </summary>
    public string? PaymentDetails { get; set; }

    /// <summary>
    /// Niveau suivant à envoyer en cuisine
    /// </summary>
    public int? NextLevelToSend { get; set; }

    /// <summary>
    /// Statut de l'envoi
    /// </summary>
    public int CurrentLevelSendStatus { get; set; }

    /// <summary>
    /// Statut de l'encaissement
    /// </summary>
    public ECashInStatus CashInStatus { get; set; }

    /// <summary>
    /// Nom du poste de clôture
    /// </summary>
    public string? ClosedPosMachineName { get; set; }

    /// <summary>
    /// Login de l'utilisateur de clôture
    /// </summary>
    public string? ClosedUserLogin { get; set; }

    /// <summary>
    /// Login de l'utilisateur de création
    /// </summary>
    public string? CreateUserLogin { get; set; }

    /// <summary>
    /// Nom du poste de création
    /// </summary>
    public string? CreatePosMachineName { get; set; }

    /// <summary>
    /// Informations supplémentaires
    /// </summary>
    public string? Information { get; set; }

    /// <summary>
    /// Code du type de vente
    /// </summary>
    public string? SalesTypeCode { get; set; }

    /// <summary>
    /// Libellé du type de vente
    /// </summary>
    public string? SalesTypeName { get; set; }

    /// <summary>
    /// Flags spécifiques
    /// </summary>
    public int xFlags { get; set; }

    /// <summary>
    /// Numéro d'archive (ticket clos)
    /// </summary>
    public string? ReceiptNumber { get; set; }

    /// <summary>
    /// Numéro du rapport de clôture rattaché
    /// </summary>
    public string? ReportNumber { get; set; }

    /// <summary>
    /// Date d'archivage (null tant que la vente n'est pas clôturée)
    /// </summary>
    public DateTime? ArchivedDate { get; set; }

    /// <summary>
    /// Nom de la commande
    /// </summary>
    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// Données sérialisées en JSON (lignes de commande)
    /// </summary>
    public string ContentJson { get; set; } = "[]";

    /// <summary>
    /// Indique si la commande a été synchronisée avec le serveur
    /// </summary>
    public bool IsSynced { get; set; }

    /// <summary>
    /// Date de la dernière synchronisation
    /// </summary>
    public DateTime? LastSyncedAt { get; set; }
}
