namespace Brimera.ZalneRex.Agent.Contracts;

/// <summary>Outcome of a single agent action.</summary>
public sealed record ActionResult(bool Success, string Message);
