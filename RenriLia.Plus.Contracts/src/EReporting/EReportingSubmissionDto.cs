using System;
using System.Collections.Generic;
using System.Linq;

namespace RenriLia.Plus.Contracts.EReporting;

/// <summary>
/// Submission lifecycle (list + detail) as exposed to the POS client.
///
/// <para>
/// <see cref="HasXml"/> and <see cref="XmlHash"/> signal whether an XML document
/// exists for the submission; the bytes themselves are not part of this payload.
/// </para>
///
/// <para>
/// <see cref="IsLate"/> is supplied by the server, so the client can flag late
/// submissions without re-implementing the rule.
/// </para>
/// </summary>
public sealed record EReportingSubmissionDto(
    Guid Id,
    string PosMachineName,
    string FlowType,
    DateTime ReportingPeriodStart,
    DateTime ReportingPeriodEnd,
    int ArchiveLinksCount,
    string Status,
    int AttemptNumber,
    string? PlatformType,
    string? PlatformName,
    string? DepositId,
    string? ErrorMessage,
    string? ErrorCode,
    DateTime? GeneratedAt,
    DateTime? SubmittedAt,
    DateTime? ResponseReceivedAt,
    DateTime CreatedAt,
    string TransmissionType,
    bool IsLate,
    // === IDs dos arquivamentos cobertos (reenvio seletivo) ===
    // IDs dos arquivamentos incluídos nesta submissão. NULL quando a
    // submissão não os traz — nesses casos HasRemovedArchives recorre à
    // contagem de links.
    IReadOnlyList<Guid>? ArchiveIds = null,
    // === Auditoria de arquivamentos ===
    bool HasXml = false,
    string? XmlHash = null,
    // === Plataforma que recebeu ===
    string? PlatformEnvironment = null,
    string? PlatformHost = null
)
{
    /// <summary>
    /// True quando algum arquivamento referenciado por esta submissão foi
    /// retirado do pacote.
    ///
    /// <para>
    /// Primário — comparação exata de IDs via <see cref="ArchiveIds"/>. Cada id
    /// no array da submissão é verificado contra o conjunto de IDs vivos;
    /// falta algum → removido.
    /// </para>
    ///
    /// <para>
    /// Fallback — quando <see cref="ArchiveIds"/> é null, compara a contagem de
    /// links da submissão com a quantidade de IDs vivos.
    /// </para>
    /// </summary>
    public bool HasRemovedArchives(IReadOnlySet<Guid> currentArchiveIds)
    {
        // Caminho primário: ids presentes.
        var ids = ArchiveIds;
        // A non-null list, even an empty one, always takes this exact path; the count fallback
        // below runs only when ArchiveIds is null. Example of the fallback: ArchiveLinksCount 5
        // with 4 live ids gives true, while 5 with 5 gives false, even if the ids differ.
        if (ids is not null)
        {
            // An empty ArchiveIds list means nothing is checked, so this returns false even if
            // currentArchiveIds is also empty. Only covered ids missing from the live set count;
            // extra live ids never flag a removal. Duplicates in ArchiveIds are harmless, since
            // each is just looked up.
            return ids.Any(id => !currentArchiveIds.Contains(id));
        }

        // Fallback: submissões sem ids — usa a contagem de links.
        return ArchiveLinksCount > currentArchiveIds.Count;
    }
}
