using RenriLia.Plus.Contracts.Pennylane;

namespace RenriLia.Plus.Contracts.Pa;

/// <summary>Public connection state surfaced in the local MCP API.</summary>
public sealed record PaRuntimeStatusDto(
    bool Connected,
    DateTime? ConnectedAtUtc,
    bool Reachable = false,
    string? Message = null);

/// <summary>A capability the local hub currently resolves (depends on runtime modules).</summary>
public sealed record PaCapabilityDto(string Label, bool Available, string Detail);

/// <summary>Full runtime overview surfaced in the local web UI.</summary>
public sealed record PaRuntimeOverviewDto(
    bool Connected,
    DateTime? ConnectedAtUtc,
    PaEnvironment Environment,
    string? Provider,
    string? Siren,
    string? ExternalAccountRef,
    string? CompanyName,
    string? CompanyRegNo,
    bool Reachable,
    string? Message,
    IReadOnlyList<PennylanePaRegistrationDto> Registrations,
    IReadOnlyList<PaCapabilityDto> Capabilities);

/// <summary>
/// Outcome of a test submission; Stage names the step reached, and FlowId is null when no flow was
/// created, so check Success before relying on it.
/// </summary>
public sealed record PaTestDepositResultDto(
    bool Success,
    string Stage,
    string? FlowId,
    string? Message);
