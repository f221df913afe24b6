namespace SelvoLio.Services.Nepting;

/// <summary>
/// Answers the terminal as <see cref="NepDefaultInteractionHandler"/> does, passes the text of
/// each display to <c>onStatus</c> (for the transaction status on screen) and calls
/// <c>onInteraction</c> on every interaction (during a login, the sign of a terminal update).
/// </summary>
public sealed class NepStatusCallbackInteractionHandler(Action<string> onStatus, Action? onInteraction = null)
    : NepDefaultInteractionHandler
{
    private readonly Action<string> _OnStatus = onStatus;
    private readonly Action? _OnInteraction = onInteraction;

    public override Task<NepInteractionResponse> OnDisplayAsync(NepInteractionData data)
    {
        _OnInteraction?.Invoke();
        if (!string.IsNullOrWhiteSpace(data.Text))
        {
            _OnStatus(data.Text);
        }
        return base.OnDisplayAsync(data);
    }

    public override Task<NepInteractionResponse> OnQuestionAsync(NepInteractionData data)
    {
        _OnInteraction?.Invoke();
        return base.OnQuestionAsync(data);
    }

    public override Task<NepInteractionResponse> OnMenuAsync(NepInteractionData data)
    {
        _OnInteraction?.Invoke();
        return base.OnMenuAsync(data);
    }

    public override Task<NepInteractionResponse> OnEntryAsync(NepInteractionData data)
    {
        _OnInteraction?.Invoke();
        return base.OnEntryAsync(data);
    }

    public override Task<NepInteractionResponse> OnCardInfoAsync(NepInteractionData data)
    {
        _OnInteraction?.Invoke();
        return base.OnCardInfoAsync(data);
    }
}
