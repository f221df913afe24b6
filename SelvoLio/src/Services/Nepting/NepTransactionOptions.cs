/*
 * Holds the inputs for one payment transaction as an immutable record in which every value is a
 * string. Callers must set the required members in an object initializer. The currency members
 * have defaults, and each remaining optional member stays null unless given.
 */
namespace SelvoLio.Services.Nepting;

/// <summary>
/// As a record with init-only members, two instances with equal values compare equal, and a variant
/// is made with a `with` expression instead of by mutation.
/// </summary>
public sealed record NepTransactionOptions
{
    public required string EftAddress { get; init; }
    public required string Type { get; init; }
    public required string Token { get; init; }
    public required string Amount { get; init; }
    /// <summary>
    /// Each of the three currency defaults is applied on its own, so overriding one leaves the
    /// other two at their defaults.
    /// </summary>
    public string CurrencyCode { get; init; } = "978";
    public string CurrencyFraction { get; init; } = "2";
    public string CurrencyAlpha { get; init; } = "EUR";
    public required string PosNumber { get; init; }
    public required string MerchantTransactionId { get; init; }
    /// <summary>
    /// Nothing here checks the format or content of any string.
    /// </summary>
    public string? EftNumber { get; init; }
    public string? StoreId { get; init; }
    public string? MeanOfPayment { get; init; }
    public string? MeanOfPaymentType { get; init; }
    public string? LunchVoucherEligibleAmount { get; init; }
    public string? TipsAmount { get; init; }
    public string? ServiceLabel { get; init; }
    public string? PosCapabilities { get; init; }
    public string? SubMessageType { get; init; }
    public string? CashierId { get; init; }
    public string? DonationAmount { get; init; }
    public string? MerchantPrivateData { get; init; }
    public string? EntryModeDeactivated { get; init; }
    public string? CardToken { get; init; }
    public string? RefMerchantTrsId { get; init; }
    public string? ReservationId { get; init; }
    public string? TrsAdviceIdentifier { get; init; }
    public string? WalletData { get; init; }
    public string? TicketType { get; init; }
    public string? TicketFormat { get; init; }
    public string? UserLanguage { get; init; }
    public string? CustomerLanguage { get; init; }
    public string? PosEditor { get; init; }
    public string? PosSolution { get; init; }
    public string? PosVersion { get; init; }
    public string? Ruf3 { get; init; }
}
