namespace SelvoLio.Services;

/// <summary>
/// Reports the outcome of a bounded network recovery action in both languages.
/// </summary>
/// <remarks>Creates an immutable result because the diagnostic screen must not infer action success from navigation alone.</remarks>
public sealed record NetworkRecoveryResult(string MessageFrench, string MessageEnglish);
