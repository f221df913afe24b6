namespace Brimera.ZalneRex.Agent.Contracts;

/// <summary>Constants governing conversation memory.</summary>
public static class Conversations
{
    // Sliding window of recent messages sent to the LLM.
    public const int ShortWindow = 8;

    // Number of most recent messages that keep their image payload - see DropStaleImages.
    public const int DataWindow = 24;

    /// <summary>Strips the image payload from every turn that falls before the last
    /// <see cref="DataWindow"/> turns. Gesture turns leave the conversation untouched.</summary>
    public static void DropStaleImages(System.Collections.Generic.IList<ChatTurn> conversation, bool gesture)
    {
        // Gesture turns return before any stripping, so images outside the window survive until
        // the next non-gesture call.
        if (gesture)
            return;
        // The bound is Count minus DataWindow, so with 30 turns indices 0 to 5 are stripped; with
        // 24 or fewer the loop never runs.
        for (var i = 0; i < conversation.Count - DataWindow; i++)
            if (conversation[i].ImageData is not null)
                conversation[i] = conversation[i] with { ImageData = null };
    }
}
