/*
 * Each test builds a keyboard view directly, without a running app, and installs an inline
 * dispatcher first so anything the view dispatches runs at once on the test thread. Controls are
 * then found by walking the view's content by control type, grid row or column, button text and
 * visibility. The test executes the bound command as a tap would and checks the view model or the
 * caller's callback.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;
using SelvoLio.ViewModels;
using SelvoLio.Views;
using Xunit;

namespace Brimera.Tests.Kviews;

/// <summary>
/// The on-screen keyboards: what is typed in the overlay's field goes to the caller when OK is pressed, and the
/// keyboard dialog's keys switch its layout; the text entry that opens a keyboard shows its floating label only with a label.
/// </summary>
[Collection(Brimera.Tests.App.Views.DispatcherCollection.Name)]
public class KeyboardOverlayViewTests
{
    /// <summary>
    /// Both dispatcher and provider: every action runs synchronously on the calling thread, and
    /// IsDispatchRequired is false so callers do not try to marshal.
    /// </summary>
    private sealed class InlineDispatcher : IDispatcher, IDispatcherProvider
    {
        public bool IsDispatchRequired => false;
        public bool Dispatch(Action action) { action(); return true; }
        /// <summary>
        /// The delay is ignored, so delayed work also runs before the call returns.
        /// </summary>
        public bool DispatchDelayed(TimeSpan delay, Action action) { action(); return true; }
        public IDispatcherTimer CreateTimer() => null;
        /// <summary>
        /// The provider hands back this same instance for every thread.
        /// </summary>
        public IDispatcher GetForCurrentThread() => this;
    }

    [Fact]
    public void TypedText_ThenOk_IsHandedToTheCaller()
    {
        DispatcherProvider.SetCurrent(new InlineDispatcher());
        var calls = new List<(bool?, string)>();
        // The last argument is the callback the view model calls with a nullable result and the
        // text; the list records each call so the test can count them.
        var view = new KeyboardOverlayView { BindingContext = new KeyboardOverlayViewModel("Nom", "", "", false, (r, v) => calls.Add((r, v))) };
        var root = (Layout)view.Content;

        // This relies on the Entry's Text binding carrying the typed value into the view model.
        root.Children.OfType<Entry>().Single().Text = "Table 4";
        // The OK button is the only button with that text inside the single nested layout; running
        // its command stands in for a tap.
        root.Children.OfType<Layout>().Single().Children.OfType<Button>().Single(b => b.Text == "OK").Command.Execute(null);

        // Exactly one callback, carrying true and the typed text.
        Assert.Equal((true, "Table 4"), Assert.Single(calls));
    }

    [Fact]
    public void TextEntry_LabelCleared_HidesTheFloatingLabel()
    {
        DispatcherProvider.SetCurrent(new InlineDispatcher());
        var view = new UITextEntryView { LabelText = "Nom" };

        // Clearing after setting checks that the property follows label changes, not only the
        // initial value.
        view.LabelText = null;

        Assert.False(view.ShouldShowFloatingLabel);
    }

    [Fact]
    public void KeyboardDialog_SymbolKey_SwitchesToSymbolsAndBack()
    {
        DispatcherProvider.SetCurrent(new InlineDispatcher());
        var model = new KeyboardDialogModel(null, "Nom", "", "");
        // OfType is deferred, so each later Single re-reads the children and sees their current
        // IsVisible.
        var keys = ((Grid)new KeyboardDialog(model).Content).Children.OfType<CardButton>();
        void TapSymbolKey()
        {
            // Row 2 may hold more than one CardButton with only one visible at a time; Single
            // throws if none or two are visible.
            var key = keys.Single(k => Grid.GetRow(k) == 2 && k.IsVisible);
            key.Command.Execute(key.CommandParameter);
        }

        TapSymbolKey();
        // The first key of row 1 shows "$" in the symbol layout and "a" again after the second
        // tap.
        Assert.Equal("$", model.R1C1.Value);
        TapSymbolKey();
        Assert.Equal("a", model.R1C1.Value);
    }

    [Fact]
    public void KeyboardDialog_FirstKey_FollowsTheSymbolLayout()
    {
        DispatcherProvider.SetCurrent(new InlineDispatcher());
        var model = new KeyboardDialogModel(null, "Nom", "", "");
        var grid = (Grid)new KeyboardDialog(model).Content;
        var firstKey = grid.Children.OfType<KeyPadButton>().Single(k => Grid.GetRow(k) == 0 && Grid.GetColumn(k) == 0);

        // The layout is switched through the model's command, not through a key.
        model.ShowSymboleCommand.Execute(null);
        // The key's CommandParameter follows the layout, so tapping it adds "$" to the empty
        // value.
        firstKey.Command.Execute(firstKey.CommandParameter);

        Assert.Equal(("$", "$"), (firstKey.Text, model.Value));
    }

    [Fact]
    public void KeyboardDialog_CaseKey_SwitchesToCapitalsAndBack()
    {
        DispatcherProvider.SetCurrent(new InlineDispatcher());
        var model = new KeyboardDialogModel(null, "Nom", "", "");
        var keys = ((Grid)new KeyboardDialog(model).Content).Children.OfType<CardButton>();
        // The case key is the visible CardButton in column 20; its command takes no parameter.
        void TapCaseKey() => keys.Single(k => Grid.GetColumn(k) == 20 && k.IsVisible).Command.Execute(null);

        TapCaseKey();
        Assert.Equal("Z", model.R1C2.Value);
        TapCaseKey();
        Assert.Equal("z", model.R1C2.Value);
    }
}
