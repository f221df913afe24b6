/*
 * Immutable record carrying one currency code string for an establishment.
 */
namespace RenriLia.Plus.Contracts.Home;

public sealed record EstablishmentCurrencyDto(string Code);
