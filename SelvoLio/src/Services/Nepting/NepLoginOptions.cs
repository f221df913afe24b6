/*
 * Holds the fields of a Nepting login request. EftAddress, WebServiceUrl, MerchantCode and
 * PosNumber must be set at construction; User, Password, PosEditor, PosSolution and PosVersion
 * default to an empty string rather than null, while the other optional fields stay null unless
 * set.
 */
namespace SelvoLio.Services.Nepting;

/// <summary>
/// The fields of the Nepting PosRequest login; the optional ones stay null and are then not sent.
/// </summary>
public sealed record NepLoginOptions
{
    public required string EftAddress { get; init; }
    public string User { get; init; } = string.Empty;
    public string Password { get; init; } = string.Empty;
    public required string WebServiceUrl { get; init; }
    public required string MerchantCode { get; init; }
    public required string PosNumber { get; init; }
    public string? EftNumber { get; init; }
    public string? PosAlias { get; init; }
    public string? CashierId { get; init; }
    public string? StoreId { get; init; }
    public string? TerminalType { get; init; }
    public string? UpdateActivated { get; init; }
    public string? LoadBalancingAlgo { get; init; }
    public string PosEditor { get; init; } = string.Empty;
    public string PosSolution { get; init; } = string.Empty;
    public string PosVersion { get; init; } = string.Empty;
    public string? Ruf1 { get; init; }
    public string? Ruf2 { get; init; }
    public string? Ruf3 { get; init; }
}
