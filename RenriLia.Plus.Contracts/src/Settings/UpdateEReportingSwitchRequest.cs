using System.ComponentModel.DataAnnotations;

namespace RenriLia.Plus.Contracts.Settings;

/// <summary>Enables or disables the self-service e-reporting feature at store (company) level.</summary>
public sealed record UpdateEReportingSwitchRequest([property: Required] bool IsEnabled);
