namespace SelvoLio.Services;

/// <summary>One local prerequisite, ordered as operators diagnose access failures.</summary>
public sealed record NetworkDiagnosticStep(string TitleFrench, string TitleEnglish, NetworkDiagnosticState State, NetworkDiagnosticCause Cause, string MessageFrench, string MessageEnglish, bool IsSkipped = false);
