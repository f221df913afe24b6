namespace SelvoLio.Services.Nepting;

/// <summary>
/// Handler used when no screen follows the terminal: every display, question and card info is
/// accepted, a menu gets its first entry ("0") and an entry an empty text, so the terminal never
/// waits on the till.
/// </summary>
public class NepDefaultInteractionHandler : INepInteractionHandler
{
    public virtual Task<NepInteractionResponse> OnDisplayAsync(NepInteractionData data)
        => Task.FromResult(NepInteractionResponse.Accept());

    public virtual Task<NepInteractionResponse> OnQuestionAsync(NepInteractionData data)
        => Task.FromResult(NepInteractionResponse.Accept());

    public virtual Task<NepInteractionResponse> OnMenuAsync(NepInteractionData data)
        => Task.FromResult(NepInteractionResponse.WithInput("0"));

    public virtual Task<NepInteractionResponse> OnEntryAsync(NepInteractionData data)
        => Task.FromResult(NepInteractionResponse.WithInput(string.Empty));

    public virtual Task<NepInteractionResponse> OnCardInfoAsync(NepInteractionData data)
        => Task.FromResult(NepInteractionResponse.Accept());
}
