/*
 * Drives NumericEntry key by key and checks its Text, the raw entry, and its DisplayText, the
 * entry as shown. Start proposes a value that the first key replaces, while Set gives a value that
 * keys extend. The tests cover the separator rule, the multiplication rule, the length limit, the
 * sign toggle and the empty display text.
 */
using Brimera.Blazor.Core.Numeric;
using Xunit;

namespace Brimera.Tests.Blazor;

public class NumericEntryTests
{
    /// <summary>
    /// Presses each key in order and returns the same entry so a call can be asserted inline.
    /// </summary>
    static NumericEntry Typed(NumericEntry entry, params string[] keys)
    {
        foreach (var key in keys)
            entry.Press(key);
        return entry;
    }

    [Fact]
    public void FirstKeyReplacesTheProposedValue()
    {
        var entry = new NumericEntry(ENumericEntryKind.Decimal);
        // Start marks the value as proposed, so IsFirstInput holds until a key is pressed.
        entry.Start("12,50");

        Typed(entry, "7");

        Assert.Equal("7", entry.Text);
        Assert.False(entry.IsFirstInput);
    }

    [Fact]
    public void KeysExtendAValueBeingEdited()
    {
        var entry = new NumericEntry(ENumericEntryKind.Decimal);
        // Set gives a value being edited, so the key is appended.
        entry.Set("12");

        Assert.Equal("127", Typed(entry, "7").Text);
    }

    [Fact]
    public void DecimalTakesOneSeparatorAndWritesItsOwn()
    {
        var entry = new NumericEntry(ENumericEntryKind.Decimal, '.');

        // The comma key writes the entry's separator; a separator typed first gets its zero.
        Assert.Equal("0.5", Typed(entry, ",", "5", ".", ",").Text);
    }

    [Fact]
    public void IntegerRefusesTheSeparator()
    {
        var entry = new NumericEntry(ENumericEntryKind.Integer);

        // The comma is dropped, so the digits join as 35.
        Assert.Equal("35", Typed(entry, "3", ",", "5").Text);
    }

    [Fact]
    public void LoneZeroIsReplaced()
    {
        var entry = new NumericEntry(ENumericEntryKind.Decimal);
        entry.Set("0");

        Assert.Equal("7", Typed(entry, "7").Text);
    }

    [Fact]
    public void OneMultiplicationAfterAQuantityShownWithItsSymbol()
    {
        // The arguments are the separator, a max length of 0, the empty text "0", the
        // multiplication symbol 'x' and permission to multiply.
        var entry = new NumericEntry(ENumericEntryKind.Decimal, ',', 0, "0", 'x', true);

        // Trace: the leading x is refused with no quantity before it, then "3*" and "3*2", the
        // second x is refused, and 5 gives "3*25".
        Typed(entry, "x", "3", "x", "2", "x", "5");

        Assert.Equal("3*25", entry.Text);
        Assert.Equal("3x25", entry.DisplayText);
    }

    [Fact]
    public void MultiplicationRefusedWhenNotAllowed()
    {
        var entry = new NumericEntry(ENumericEntryKind.Decimal, ',', 0, string.Empty, '×', false);

        // With multiplication not allowed, '×' is ignored and 3 and 2 join.
        Assert.Equal("32", Typed(entry, "3", "×", "2").Text);
    }

    [Fact]
    public void KeyPastMaxLengthIsRefused()
    {
        // The third argument caps the length at 4, so the fifth key is refused.
        var entry = new NumericEntry(ENumericEntryKind.String, ',', 4);

        Assert.Equal("1234", Typed(entry, "1", "2", "3", "4", "5").Text);
    }

    [Fact]
    public void ToggleSignFlipsTheWholeEntryButNotAnEmptyOne()
    {
        var entry = new NumericEntry(ENumericEntryKind.Decimal);
        // Toggling an empty entry leaves it empty instead of writing a lone minus sign.
        entry.ToggleSign();
        Assert.Equal(string.Empty, entry.Text);

        entry.Set("4,5");
        entry.ToggleSign();
        Assert.Equal("-4,5", entry.Text);
        entry.ToggleSign();
        Assert.Equal("4,5", entry.Text);
    }

    [Fact]
    public void EmptyEntryShowsItsEmptyText()
    {
        var entry = new NumericEntry(ENumericEntryKind.Decimal, ',', 0, "0");
        entry.Set("5");

        // Removing the only character empties Text, and DisplayText falls back to the empty text
        // "0".
        entry.Backspace();

        Assert.Equal(string.Empty, entry.Text);
        Assert.Equal("0", entry.DisplayText);
    }
}
