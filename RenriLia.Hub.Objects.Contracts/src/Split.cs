/*
 * Request and status shapes for a database split. The request names the last month and who asked.
 * The state echoes that request with identifiers, the resulting split entries, finish time and
 * error text.
 */
using System;
using System.Collections.Generic;

namespace RenriLia.Hub.Objects.Contracts;

public sealed class DbSplitRequestDto
{
    public DateTime LastMonth { get; set; }
    public string? RequestedBy { get; set; }
    public string? RequestedRole { get; set; }
}

public sealed class DbSplitStateDto
{
    public string State { get; set; }
    public string BrimeraCode { get; set; }
    public string PosId { get; set; }
    public Guid? RequestId { get; set; }
    public DateTime? LastMonth { get; set; }
    public DateTime? RequestedAt { get; set; }
    public string? RequestedBy { get; set; }
    public string? RequestedRole { get; set; }
    /// <summary>
    /// Splits alone starts as an empty list; the other reference members start null.
    /// </summary>
    public List<DbSplitItemDto> Splits { get; set; } = new();
    public string? ApiKeyCode { get; set; }
    public DateTime? FinishedAt { get; set; }
    public string? Error { get; set; }
}
