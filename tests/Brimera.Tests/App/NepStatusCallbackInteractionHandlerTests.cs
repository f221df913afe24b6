using SelvoLio.Services.Nepting;
using Xunit;

namespace Brimera.Tests.App;

/// <summary>The payment screen's terminal handler: display texts reach the status, every prompt is answered.</summary>
public class NepStatusCallbackInteractionHandlerTests
{
    [Fact]
    public async Task TerminalPrompts_ShowDisplayText_SignalEachInteraction_AndAnswer()
    {
        var statuses = new List<string>();
        var interactions = 0;
        // Display texts go to the status list, and the callback counts each interaction.
        var handler = new NepStatusCallbackInteractionHandler(statuses.Add, () => interactions++);

        var display = await handler.OnDisplayAsync(new NepInteractionData { Type = NepInteractionType.PosDisplay, Text = "Présentez carte" });
        var menu = await handler.OnMenuAsync(new NepInteractionData { Type = NepInteractionType.PosMenu, MenuOptions = ["CB", "TR"] });

        // Only the display adds a status; the menu adds none. Both are counted.
        Assert.Equal(["Présentez carte"], statuses);
        Assert.Equal(2, interactions);
        Assert.Equal(NepGlobalStatus.OK, display.GlobalStatus);
        // The menu is answered with "0".
        Assert.Equal("0", menu.InputText);
    }
}
