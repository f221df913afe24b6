/*
 * Renders the touch dialogs with bUnit and drives them through their buttons. The tests check what
 * each dialog submits, that the keyboard value is reset on each opening, that an empty value is
 * blocked, and that the initial choice is marked.
 */
using Brimera.Blazor.Core.Controls;
using Bunit;
using Xunit;

namespace Brimera.Tests.Blazor;

public class TouchDialogsTests
{
    [Fact]
    public void KeyboardDialogSubmitsTheTypedValueAndStartsAgainAtEachOpening()
    {
        using var context = new BunitContext();
        string? submitted = null;
        // The dialog opens on the initial value "12", and keys are appended to it.
        var dialog = context.Render<VirtualKeyboardDialog>(parameters => parameters
            .Add(p => p.Visible, true)
            .Add(p => p.InitialValue, "12")
            .Add(p => p.Layout, EVirtualKeyboardLayout.Numeric)
            .Add(p => p.OnSubmit, (string value) => submitted = value));

        dialog.Find("button[aria-label='3']").Click();
        dialog.Find("button.td-btn-primary").Click();
        Assert.Equal("123", submitted);

        // Hiding and showing again starts over from the initial value, so the "3" typed before is
        // gone.
        dialog.Render(parameters => parameters.Add(p => p.Visible, false));
        dialog.Render(parameters => parameters.Add(p => p.Visible, true));
        dialog.Find("button.td-btn-primary").Click();
        Assert.Equal("12", submitted);
    }

    [Fact]
    public void KeyboardDialogRequiringAValueCannotSubmitAnEmptyOne()
    {
        using var context = new BunitContext();
        // With no initial value the entry is empty, and submitting stays disabled until a key is
        // pressed.
        var dialog = context.Render<VirtualKeyboardDialog>(parameters => parameters
            .Add(p => p.Visible, true)
            .Add(p => p.Layout, EVirtualKeyboardLayout.Numeric));

        Assert.True(dialog.Find("button.td-btn-primary").HasAttribute("disabled"));
        dialog.Find("button[aria-label='5']").Click();
        Assert.False(dialog.Find("button.td-btn-primary").HasAttribute("disabled"));
    }

    [Fact]
    public void ChoiceDialogFindsARebuiltInitialSelectionAmongItsTiles()
    {
        using var context = new BunitContext();
        IReadOnlyList<ChoiceOption>? submitted = null;
        // The initial selection is a separate instance with the same fields, so it must be matched
        // by value to find its tile.
        var dialog = context.Render<TouchChoiceDialog>(parameters => parameters
            .Add(p => p.Visible, true)
            .Add(p => p.Multiple, true)
            .Add(p => p.Options, new[] { new ChoiceOption("Gluten", null, null, 1), new ChoiceOption("Soja", null, null, 2) })
            .Add(p => p.InitialSelection, new[] { new ChoiceOption("Soja", null, null, 2) })
            .Add(p => p.OnSubmit, (IReadOnlyList<ChoiceOption> chosen) => submitted = chosen));

        // Only the Soja tile is marked as selected.
        Assert.Single(dialog.FindAll("button.cd-option-on"));
        dialog.Find("button.td-btn-primary").Click();

        Assert.Equal([new ChoiceOption("Soja", null, null, 2)], submitted);
    }
}
