// Stand-in for the CommunityToolkit.Maui package, which no registry here serves. This machine
// shows no soft keyboard, so there is none to hide.
using Microsoft.Maui;

namespace CommunityToolkit.Maui.Core.Platform;

public static class KeyboardExtensions
{
    /// <summary>Hides the soft keyboard of the input; answers whether one was hidden (never, here).</summary>
    public static Task<bool> HideKeyboardAsync(this ITextInput textInput, CancellationToken token = default) => Task.FromResult(false);
}
