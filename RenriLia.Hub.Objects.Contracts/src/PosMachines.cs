using System;
using System.Collections.Generic;

namespace RenriLia.Hub.Objects.Contracts;

/// <summary>
/// One live connection of a register, as seen by the hub.
/// </summary>
public sealed class PosConnectionDto
{
    /// <summary>Identifiant opaque de la connexion.</summary>
    public string ConnectionId { get; set; } = string.Empty;

    /// <summary>Signature du sondage vérifiée : la caisse s'identifie elle-même.</summary>
    public bool IsProven { get; set; }

    /// <summary>Connexion écartée du sondage, nommée dans <see cref="IsolationReason"/>.</summary>
    public bool IsIsolated { get; set; }

    /// <summary>
    /// Empty when the connection is not isolated.
    /// </summary>
    public string IsolationReason { get; set; } = string.Empty;

    public string Ip { get; set; } = string.Empty;
    public DateTime ConnectedSinceUtc { get; set; }
}

public sealed class PosConnectionStatusDto
{
    /// <summary>
    /// Aggregated status of one register across all its current connections.
    /// </summary>
    public string PosId { get; set; } = string.Empty;
    public bool IsConnected { get; set; }
    public bool IsIsolated { get; set; }

    /// <summary>Isolation de la connexion présente, si une subsiste ; vide sinon.</summary>
    public string IsolationReason { get; set; } = string.Empty;
    /// <summary>
    /// Null when the register has never been seen.
    /// </summary>
    public DateTime? LastSeenUtc { get; set; }
    public string LastIp { get; set; } = string.Empty;
    public string Version { get; set; } = string.Empty;
    public List<PosConnectionDto> Connections { get; set; } = new();
}

public sealed class PosConnectionStatusRequest
{
    /// <summary>
    /// Registers whose status is wanted; an empty list asks for none.
    /// </summary>
    public List<string> PosIds { get; set; } = new();
}
