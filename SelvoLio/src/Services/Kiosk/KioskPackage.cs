using System.Text.Json;
using System.Text.Json.Serialization;

namespace SelvoLio.Services.Kiosk;

/// <summary>
/// Manifest of a kiosk package: format, creation time and item counts.
/// </summary>
public sealed record KioskPackageManifest(
	int Format,
	DateTime CreatedUtc,
	Dictionary<string, int> Counts);

/// <summary>Outcome of an export: count done, errors, and the written file if any.</summary>
public sealed record KioskPackageResult(
	int Done,
	List<string> Errors,
	string? FilePath = null);

/// <summary>One offline catalog item row serialized in the kiosk package.</summary>
public sealed record KioskPackageEntry(
	string Code,
	string Name,
	string Category,
	string Description,
	[property: JsonPropertyName("xModifiedDate")] DateTime XModifiedDate,
	[property: JsonPropertyName("xFlags")] int XFlags,
	string Entry);
