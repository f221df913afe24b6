/*
 * Immutable records reporting API health and POS connection status; equality compares their
 * values.
 */
using System;

namespace RenriLia.Plus.Contracts.System;

public sealed record ApiHealthDto(string Service, string Environment, DateTimeOffset ServerTime, bool TenantRequired);
public sealed record PosStatusDto(bool Connected, DateTime? LastSeenUtc);
