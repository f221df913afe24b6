/*
 * Carries the Cgv and Rgpd legal texts, each optional and capped at 16,000 characters.
 */
using System.ComponentModel.DataAnnotations;

namespace RenriLia.Plus.Contracts.Settings;

public sealed record UpdateGeneralLegalTextsRequest(
    [property: StringLength(16000)]
    string? Cgv,
    [property: StringLength(16000)]
    string? Rgpd);
