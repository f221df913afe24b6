using System;
using System.Collections.Generic;

namespace RenriLia.Plus.Contracts.EReporting;

/// <summary>Ligne du tableau de bord de supervision admin pour un boîtier e-Reporting
/// unique (<c>PosId</c>) : état du module, prochaine échéance, compteurs d'archives manquantes,
/// de périodes en retard, d'accusés en attente et de soumissions en erreur.
/// </summary>
public sealed record EReportingSupervisionDto(
    string PosId,
    string StoreName,
    string Plan,
    bool IsActive,
    bool IsModuleEnabled,
    bool IsPaConnected,
    bool HasAlertEmail,
    string VatRegime,
    DateTime? NextDeadline,
    int MissingArchives,
    int OverduePeriods,
    int PendingAcknowledgements,
    int ErrorSubmissions,
    EReportingSupervisionSubmissionDto LastSubmission,
    string? Error = null,
    DateTime? AsOf = null,
    /// <summary>Plus ancienne date d'archive encore manquante.</summary>
    DateTime? OldestMissingArchiveDate = null,
    /// <summary>Nom affichable du partenaire PA.</summary>
    string? PaName = null,
    /// <summary>Nombre d'archives remontées par la PA dont l'archive locale n'existe pas.</summary>
    int UnimportedArchivesCount = 0,
    /// <summary>Dernière erreur de lecture de la liste des fichiers du dépôt.</summary>
    string? LastBucketListFailure = null,
    /// <summary>Dernier état connu du parcours d'échange avec la PA.</summary>
    string? PaJourneyStatus = null,
    string? PaExchangeDirection = null,
    DateTime? PaJourneyCheckedAt = null,
    DateTime? LastBucketListFailureAtUtc = null,
    /// <summary>Archives listées par la PA mais absentes localement.</summary>
    IReadOnlyList<EReportingArchiveImportFailureDto>? UnimportedArchives = null,
    int AwaitingIncompleteConfirmationPeriods = 0);

/// <summary>Archive remontée par la PA mais non importée en base locale, avec ses dates
/// de premier et dernier échec et le nombre de tentatives.</summary>
public sealed record EReportingArchiveImportFailureDto(
    string ObjectKey,
    DateTime? FirstFailureAtUtc,
    DateTime? LastFailureAtUtc,
    int Attempts);
