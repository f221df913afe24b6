/*
 * Checks that CommonDialogService.AskNumberAsync goes through PadDialogHost. The host's Keyboard
 * opens with a layout and initial value, and CloseKeyboard answers the pending task with the
 * parsed number, or null when cancelled. Preferences is first pointed at an in-memory store, so
 * SettingsService needs no platform storage.
 */
using System.Reflection;
using Brimera.Blazor.Core.Controls;
using Brimera.Objects.Services.BusinessServices;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Maui.Storage;
using SelvoLio.Views;
using SelvoLio.Views.PosHost;
using Xunit;

namespace Brimera.Tests.App.Blazor;

/// <summary>
/// The quantity the till's line menu asks for ("Changer la quantité" → AskNumberAsync): the till's dialog host shows
/// its number pad, and what the pad submits (PadDialogs: Host.CloseKeyboard) comes back as the new quantity.
/// </summary>
public class PadQuantityPromptTests
{
    /// <summary>
    /// Ignores sharedName, so every shared store is one dictionary.
    /// </summary>
    private sealed class MemoryPreferences : IPreferences
    {
        private readonly Dictionary<string, object?> _Values = new();
        public bool ContainsKey(string key, string? sharedName = null) => _Values.ContainsKey(key);
        public void Remove(string key, string? sharedName = null) => _Values.Remove(key);
        public void Clear(string? sharedName = null) => _Values.Clear();
        public void Set<T>(string key, T value, string? sharedName = null) => _Values[key] = value;
        /// <summary>
        /// A stored value of a type other than T makes the cast throw; a missing key gives the
        /// default.
        /// </summary>
        public T Get<T>(string key, T defaultValue, string? sharedName = null) =>
            _Values.TryGetValue(key, out var value) ? (T)value! : defaultValue;
    }

    /// <summary>
    /// Both flags are set so the host takes the dialogs itself.
    /// </summary>
    private readonly PadDialogHost _Host = new() { IsMounted = true, IsOnScreen = true };
    private readonly CommonDialogService _Dialogs;

    public PadQuantityPromptTests()
    {
        // Runs in the constructor, and xUnit builds a new instance for each test, so every test
        // starts with empty preferences.
        typeof(Preferences).GetMethod("SetDefault", BindingFlags.NonPublic | BindingFlags.Static)!
            .Invoke(null, [new MemoryPreferences()]);
        _Dialogs = new CommonDialogService(NullLoggerFactory.Instance, new SettingsService(), _Host);
    }

    [Fact]
    public async Task SubmittedQuantity_WithADecimalComma_IsTheNewQuantity()
    {
        var asked = _Dialogs.AskNumberAsync("CHANGER LA QUANTITÉ", "ENTRER UNE QUANTITE", "1", true, false, false);

        // With the fourth argument true, the pad opens with the decimal layout; the cancel test
        // passes false and does not check the layout.
        Assert.Equal(EVirtualKeyboardLayout.Decimal, _Host.Keyboard!.Layout);
        Assert.Equal("1", _Host.Keyboard.InitialValue);
        // The submitted text uses a decimal comma and must still parse to 2.5.
        _Host.CloseKeyboard(true, "2,5");

        Assert.Equal(2.5, await asked.WaitAsync(TimeSpan.FromSeconds(5)));
        // Closing the pad also clears the host's keyboard.
        Assert.Null(_Host.Keyboard);
    }

    [Fact]
    public async Task CancelledPad_GivesNoQuantity()
    {
        var asked = _Dialogs.AskNumberAsync("CHANGER LA QUANTITÉ", "ENTRER UNE QUANTITE", "3", false, false, false);

        _Host.CloseKeyboard(false, null);

        // A cancelled pad answers null rather than the initial "3".
        Assert.Null(await asked.WaitAsync(TimeSpan.FromSeconds(5)));
    }
}
