using System;
using System.Collections.Generic;

namespace RenriLia.Plus.Contracts.Pennylane;

/// <summary>Statut du raccordement PA pour une entreprise (siren + liste des inscriptions).</summary>
public sealed record PennylanePaStatusDto(
    string Siren,
    string CompanyName,
    long? CompanyId,
    IReadOnlyList<PennylanePaRegistrationDto> Registrations,
    string? DirigeantEmail = null);

/// <summary>
/// One registration entry per establishment, carrying both its Siren and Siret. Status is a plain
/// string, not an enum, so its values go unchecked here. ExchangeDirection and CreatedAt default to
/// null when the caller omits them.
/// </summary>
public sealed record PennylanePaRegistrationDto(
    string Siren,
    string Siret,
    string Status,
    string? ExchangeDirection = null,
    DateTimeOffset? CreatedAt = null);

/// <summary>Résultat de SIRENE enrichi pour pré-remplir l'onboarding PA.</summary>
public sealed record PennylaneCompanySearchDto(
    string Siren,
    string CompanyName,
    string? PostalCode,
    string? City,
    string? Address = null,
    string? NafCode = null);

/// <summary>URL de signature Ministère pré-générée par Pennylane.</summary>
public sealed record PennylaneSignupLinkDto(string Url);
