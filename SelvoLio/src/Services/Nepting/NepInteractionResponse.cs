namespace SelvoLio.Services.Nepting;

/// <summary>
/// The till's answer to an interaction, sent back as an EftResponse: GlobalStatus 1 accepts (the
/// success code of NepTransactionResult), with the entered text or amount when there is one.
/// </summary>
public sealed record NepInteractionResponse
{
    public int GlobalStatus { get; init; } = 1;
    public string? InputText { get; init; }
    public string? Amount { get; init; }

    public static NepInteractionResponse Accept() => new();

    public static NepInteractionResponse WithInput(string inputText) => new() { InputText = inputText };
}
