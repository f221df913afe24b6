/*
 * One portal link, pairing a Kind string with a Url string.
 */
namespace RenriLia.Plus.Contracts.Settings;

public sealed record GeneralPortalLinkDto(
    string Kind,
    string Url);
