namespace RenriLia.Plus.Contracts.Pennylane;

/// <summary>
/// Données de pré-remplissage du formulaire d'inscription Pennylane.
/// </summary>
public sealed record PennylanePrefillDto(
    string Siren,
    string CompanyName,
    string FirstName,
    string LastName,
    string Email,
    string Phone,
    string? Address          = null,
    string? City             = null,
    string? PostalCode       = null,
    string? NafCode          = null,
    string? PennylaneLoginUrl = null);

/// <summary>
/// Requête d'inscription Pennylane.
/// </summary>
public sealed record PennylaneSignupRequest(
    string  Email,
    string  FirstName,
    string  LastName,
    string  Phone,
    string  CompanyName,
    string  CompanySiren,
    string  Address,
    string  City,
    string  PostalCode,
    string  ActivityCode,
    string  NumberOfEmployees,
    bool    LegalAccepted,
    string? LinkToken = null);

/// <summary>
/// Résultat d'une inscription Pennylane.
/// </summary>
public sealed record PennylaneSignupResult(
    bool                  Success,
    string?               ErrorMessage,
    long?                 CompanyId,
    string?               CompanySiren,
    PennylaneSignupOutcome Outcome = PennylaneSignupOutcome.Failed);
