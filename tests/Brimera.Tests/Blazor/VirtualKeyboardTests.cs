/*
 * Renders VirtualKeyboard per layout and presses its buttons by aria-label, reading the value back
 * from the ValueChanged callback. The tests cover shift and symbol modes, the length limit, the
 * separator rule, clearing, and the static number check for each layout.
 */
using Brimera.Blazor.Core.Controls;
using Bunit;
using Xunit;

namespace Brimera.Tests.Blazor;

public class VirtualKeyboardTests
{
    /// <summary>
    /// The value is recorded in a captured local that ValueChanged updates, and the returned
    /// function reads its latest state.
    /// </summary>
    static (IRenderedComponent<VirtualKeyboard> Keyboard, Func<string> Value) Render(BunitContext context,
        EVirtualKeyboardLayout layout, int maxLength = 0, string value = "")
    {
        string current = value;
        var keyboard = context.Render<VirtualKeyboard>(parameters => parameters
            .Add(p => p.Layout, layout)
            .Add(p => p.MaxLength, maxLength)
            .Add(p => p.Value, value)
            .Add(p => p.ValueChanged, (string changed) => current = changed));
        return (keyboard, () => current);
    }

    /// <summary>
    /// Finds each button by its exact aria-label, so the labels must match including their
    /// bilingual text.
    /// </summary>
    static void Press(IRenderedComponent<VirtualKeyboard> keyboard, params string[] labels)
    {
        foreach (var label in labels)
            keyboard.Find($"button[aria-label='{label}']").Click();
    }

    [Fact]
    public void AzertyTypesLettersShiftedLettersAndSymbols()
    {
        using var context = new BunitContext();
        var (keyboard, value) = Render(context, EVirtualKeyboardLayout.Azerty);

        // Shift turns the next letters upper case; the symbols mode puts "$" where "a" was.
        Press(keyboard, "a", "Majuscules / Uppercase", "Z", "Symboles / Symbols", "$", "Espace / Space");

        Assert.Equal("aZ$ ", value());
    }

    [Fact]
    public void AzertyRefusesAKeyPastMaxLength()
    {
        using var context = new BunitContext();
        var (keyboard, value) = Render(context, EVirtualKeyboardLayout.Azerty, maxLength: 2);

        // MaxLength 2 refuses the "c".
        Press(keyboard, "a", "b", "c");

        Assert.Equal("ab", value());
    }

    [Fact]
    public void DecimalPadKeepsOneSeparatorAndErases()
    {
        using var context = new BunitContext();
        var (keyboard, value) = Render(context, EVirtualKeyboardLayout.Decimal, value: "0");

        // Trace: 7 replaces the lone 0, the second comma is refused, and backspace removes the 2,
        // leaving "7,5".
        Press(keyboard, "7", ",", "5", ",", "2", "Effacer le dernier caractère / Backspace");

        Assert.Equal("7,5", value());
    }

    [Fact]
    public void NumericPadHasNoSeparatorButClears()
    {
        using var context = new BunitContext();
        var (keyboard, value) = Render(context, EVirtualKeyboardLayout.Numeric, value: "42");

        Assert.Empty(keyboard.FindAll("button[aria-label=',']"));
        // Clear empties "42", so the 9 starts a new value.
        Press(keyboard, "Effacer / Clear", "9");

        Assert.Equal("9", value());
    }

    [Theory]
    [InlineData(EVirtualKeyboardLayout.Azerty, "1,2.3", true)]
    [InlineData(EVirtualKeyboardLayout.Numeric, "-12", true)]
    [InlineData(EVirtualKeyboardLayout.Numeric, "1,5", false)]
    [InlineData(EVirtualKeyboardLayout.Decimal, "+1,5", true)]
    [InlineData(EVirtualKeyboardLayout.Decimal, "1,2.3", false)]
    [InlineData(EVirtualKeyboardLayout.Decimal, "-", false)]
    public void KeyboardInputChecksTheNumberOfEachLayout(EVirtualKeyboardLayout layout, string value, bool valid)
    {
        // Azerty accepts any text, Numeric a signed integer only, and Decimal a sign and one
        // separator; a lone "-" is not a number.
        Assert.Equal(valid, KeyboardInput.IsValidValue(layout, value));
    }
}
