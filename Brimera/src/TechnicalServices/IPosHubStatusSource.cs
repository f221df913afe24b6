namespace Brimera.TechnicalServices;

/// <summary>
/// Abstraction over how presence data are collected from the POS hub.
/// </summary>
public interface IPosHubStatusSource
{
	/// <summary>
	/// Returns the current presence status of the POS hub.
	/// </summary>
	Task<PosHubStatus> GetPosHubStatusAsync(string posId, string? apiKey = null);
}
