/*
 * Holds the customer values an edit screen submits; Status, Company, Address, Advertising and
 * Options default to null when omitted.
 */
using Brimera.Objects;

namespace Brimera.CarreWebComponents.BackOffice.Customers;

/// <summary>
/// Donnees d'un client modifiables par l'ecran de modification.
/// </summary>
public sealed record CustomerEdit(string? Description, string? ContactName, string? Email, string? Email2,
	string? Information, ECustomerStatus? Status = null, CompanyEdit? Company = null, AddressEdit? Address = null,
	int? Advertising = null, string? Options = null)
{
}

/// <summary>
/// Company identifiers, each nullable, with a flag marking the customer as a company.
/// </summary>
public sealed record CompanyEdit(string? Siret, string? Ape, string? VatNumber, bool IsSociety);

/// <summary>
/// Address line, postal code and city; each may be null.
/// </summary>
public sealed record AddressEdit(string? Line1, string? PostalCode, string? City);
