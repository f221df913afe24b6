/*
 * Carries one runtime URL, which validation requires and checks for URL format.
 */
using System.ComponentModel.DataAnnotations;

namespace RenriLia.Plus.Contracts.Pa;

public sealed record PaRuntimeConnectDto([property: Required][property: Url] string Url);
