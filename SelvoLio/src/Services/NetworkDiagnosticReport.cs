using System;
using System.Collections.Generic;

namespace SelvoLio.Services;

/// <summary>
/// Snapshot of network diagnostics for the current pad.
/// </summary>
public sealed record NetworkDiagnosticReport(IReadOnlyList<NetworkDiagnosticStep> Steps, DateTime? LastServerContactUtc, NetworkDiagnosticRoute Route = NetworkDiagnosticRoute.Unknown);
