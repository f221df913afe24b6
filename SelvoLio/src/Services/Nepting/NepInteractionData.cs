namespace SelvoLio.Services.Nepting;

/// <summary>
/// One interaction the terminal asks the till to handle during a transaction (display, question,
/// menu, entry, card info), read from the EftRequest fields; absent fields stay null.
/// </summary>
public sealed record NepInteractionData
{
    public NepInteractionType Type { get; init; }
    public string MessageId { get; init; } = string.Empty;
    public string? Text { get; init; }
    public string? Title { get; init; }
    public string? Amount { get; init; }
    public string? CardToken { get; init; }
    public IReadOnlyList<string>? MenuOptions { get; init; }
}
