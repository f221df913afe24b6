/*
 * Exercises the dialog service and its dialog models. The service keeps a current dialog and
 * raises OnDialogChanged whenever it changes. A number dialog opened over another dialog hides it
 * until it closes, and its callback then receives an ok flag and a value. The model tests cover
 * bounding, culture-aware parsing with rounding, choosing by label and margin editing.
 */
using System.Globalization;
using Brimera.CarreWebComponents.Models;
using Brimera.CarreWebComponents.Services;
using Xunit;

namespace Brimera.Tests.Blazor;

public class DialogServiceTests
{
    [Fact]
    public void NumberDialogOpensOnTopAndReturnsTheTypedNumber()
    {
        var service = new BlazorDialogService();
        var changes = 0;
        // Counts every change notification so the test can check how many times the shown dialog
        // changed.
        service.OnDialogChanged += () => changes++;
        var message = new MessageDialogModel("Titre", "Message", null, null, "OK");
        service.ShowDialog(message);
        (bool? Ok, double? Value)? result = null;

        // The eighth argument is false here, which gives a typed-input model; the range test
        // passes true and gets a stepper instead.
        service.ShowNumberDialog("Largeur", null, 120, 0, 2000, 1, 0, false, "px", (ok, value) => result = (ok, value));
        var number = Assert.IsType<NumberInputDialogModel>(service.CurrentDialogModel);
        // The first key replaces the proposed 120, so the two keys build 45 rather than 12045.
        number.PressChar('4');
        number.PressChar('5');
        number.Valid();

        Assert.Equal((true, 45d), result);
        // Closing the number dialog shows again the message it covered.
        Assert.Same(message, service.CurrentDialogModel);
        // Three notifications: opening the message, opening the number dialog on top of it, and
        // going back to the message after Valid.
        Assert.Equal(3, changes);
    }

    [Fact]
    public void RangeNumberDialogStepsWithinItsBounds()
    {
        var service = new BlazorDialogService();
        double? result = null;

        // The dialog starts at 29 with an upper bound of 30, so the second Increment is held at
        // 30.
        service.ShowNumberDialog("Durée", null, 29, 1, 30, 1, 0, true, "s", (ok, value) => result = value);
        var stepper = Assert.IsType<NumberStepperDialogModel>(service.CurrentDialogModel);
        stepper.Increment();
        stepper.Increment();
        stepper.Valid();

        Assert.Equal(30d, result);
        // With nothing underneath, closing the stepper leaves no current dialog.
        Assert.Null(service.CurrentDialogModel);
    }

    [Fact]
    public void CancelReportsNoValue()
    {
        var service = new BlazorDialogService();
        (bool? Ok, double? Value)? result = null;

        service.ShowNumberDialog("Hauteur", null, 10, 0, 100, 1, 0, false, "px", (ok, value) => result = (ok, value));
        ((NumberInputDialogModel)service.CurrentDialogModel!).Cancel();

        // Cancel still calls back, with ok false and no value.
        Assert.Equal((false, null), result);
        Assert.Null(service.CurrentDialogModel);
    }

    [Fact]
    public void NumberInputKeepsTheNumberWithinBounds()
    {
        var model = new NumberInputDialogModel("Épaisseur", null, 5, 0, 50);

        // Whatever the two nines build is above the bound of 50, and Result reports the bound
        // itself.
        model.PressChar('9');
        model.PressChar('9');

        Assert.Equal(50d, model.Result);
    }

    [Fact]
    public void NumberInputParsesInTheCurrentCultureAndRounds()
    {
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
        try
        {
            var model = new NumberInputDialogModel("Prix", null, null, 0, 100, decimals: 1);

            // In fr-FR the comma is the decimal separator, so this reads as 2.46, and with one
            // decimal it rounds to 2.5.
            model.Value = "2,46";

            Assert.Equal(2.5, model.Result);
        }
        finally
        {
            // The saved culture is put back even if an assertion fails, so other tests keep the
            // culture they expect.
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void EmptyOrUnreadableNumberHasNoValue()
    {
        var model = new NumberInputDialogModel("Hauteur", null, 12, 0, 100);

        // Reset empties the value, and an empty value gives a null Result rather than zero.
        model.PressReset();
        Assert.Null(model.Result);

        model.Value = "abc";
        Assert.Null(model.Result);
    }

    [Fact]
    public void ChoiceDialogPreselectsTheCurrentLabel()
    {
        var service = new BlazorDialogService();
        var choices = new List<ChoiceItem> { new("Aucun"), new("Clavier A"), new("Clavier B") };
        ChoiceItem? chosen = null;

        // The preselection matches on the label "Clavier B", so Valid returns that same instance,
        // choices[2].
        service.ShowChoiceDialog("Clavier", null, choices, "Clavier B", (ok, item) => chosen = item);
        ((ChoiceDialogModel)service.CurrentDialogModel!).Valid();

        Assert.Same(choices[2], chosen);
    }

    [Theory]
    [InlineData("8", "8,8,8,8")]
    [InlineData("8,4", "8,4,8,4")]
    [InlineData("1,2,3,4", "1,2,3,4")]
    public void MarginReadsOneTwoOrFourSides(string margin, string expected)
    {
        // One value fills all four sides, two values repeat as a pair, and four values are taken
        // as they are.
        Assert.Equal(expected, new MarginInputDialogModel("Marges", margin).Margin);
    }

    [Fact]
    public void MarginKeysTypeIntoTheActiveSideOrIntoAllWhenLinked()
    {
        var model = new MarginInputDialogModel("Marges", "0,0,0,0");
        Assert.True(model.IsLinked);
        // A new model starts linked, so it is unlinked first to make keys reach only the selected
        // side.
        model.ToggleLink();

        model.Select(1);
        model.PressChar('1');
        model.PressChar('2');
        Assert.Equal("0,12,0,0", model.Margin);

        // Linking again copies the active side's 12 to every side.
        model.ToggleLink();
        Assert.Equal("12,12,12,12", model.Margin);
        // Backspace also applies to every side while linked, turning each 12 into 1.
        model.PressBackspace();
        Assert.Equal("1,1,1,1", model.Margin);
    }
}
