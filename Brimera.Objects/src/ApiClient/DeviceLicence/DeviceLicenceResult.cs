namespace Brimera.Objects.ApiClient.DeviceLicence;

/// <summary>
/// Result of the association process.
/// `Alert` is independent of the outcome (volatile station) and may still be set
/// on success.
/// </summary>
public sealed record DeviceLicenceResult(
	DeviceLicenceOutcome Outcome,
	string? PairedDeviceId = null,
	bool Alert = false);
