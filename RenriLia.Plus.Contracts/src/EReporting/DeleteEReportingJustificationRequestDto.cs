using System.ComponentModel.DataAnnotations;

namespace RenriLia.Plus.Contracts.EReporting;

/// <summary>
/// Requête de suppression d'une justification de quantité (port TOTO <c>delete(machine_name, expected_date)</c>).
/// </summary>
public sealed record DeleteEReportingJustificationRequestDto(
    [property: Required] DateTime ExpectedDate,
    /// <summary>Borne quantity.machine_name ; vide = nom du poste côté serveur.</summary>
    string MachineName = "");
