/*
 * Checks the kiosk number pad. Keys append digits, Delete drops the last one, and ConfirmAsync
 * completes Result with the typed text.
 */
using SelvoLio.Views.KioskBlazor.Overlays;
using Xunit;

namespace Brimera.Tests.App.Blazor;

/// <summary>The kiosk's number pad overlay, as the session opens it to ask the table number before payment.</summary>
public class KioskNumberInputModelTests
{
    [Fact]
    public async Task TypedTableNumber_IsTheOverlaysResult()
    {
        var pad = new KioskNumberInputModel(null!, null, 1, 999);

        pad.PressKey('1');
        pad.PressKey('7');
        // The pad goes "1", "17", "1", then "12" after the last key.
        pad.Delete();
        pad.PressKey('2');
        await pad.ConfirmAsync();

        // WaitAsync bounds the wait, so a Result that never completes fails after five seconds
        // instead of hanging.
        Assert.Equal("12", await pad.Result.WaitAsync(TimeSpan.FromSeconds(5)));
    }

    [Fact]
    public async Task DigitsPastTheMaximumLength_AreDropped()
    {
        // With maxLength 2, the third press ('3') is ignored.
        var pad = new KioskNumberInputModel(null!, null, maxLength: 2);

        foreach (char key in "123")
            pad.PressKey(key);
        await pad.ConfirmAsync();

        Assert.Equal("12", await pad.Result.WaitAsync(TimeSpan.FromSeconds(5)));
    }
}
