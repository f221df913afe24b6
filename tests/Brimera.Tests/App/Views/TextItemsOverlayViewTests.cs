using Brimera.Tests.App.Jobs;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using SelvoLio.ViewModels;
using SelvoLio.Views;
using Xunit;

namespace Brimera.Tests.App.Views;

/// <summary>
/// The text-items overlay (ViewModelService.ShowTextItemsOverlayAsync) builds with its implicit styles once each:
/// it shows its view-model's title and its close button answers false.
/// </summary>
[Collection(AppCollection.Name)]
public class TextItemsOverlayViewTests
{
    private readonly AppFixture _App;

    public TextItemsOverlayViewTests(AppFixture app) => _App = app;

    [Fact]
    public void ShowsItsViewModelsTitle_AndCloseAnswersFalse()
    {
        var answers = new List<bool?>();
        var preferences = Microsoft.Maui.Storage.Preferences.Default;
        var machine = preferences.Get("PosMachineId", (string)null);
        // The till's machine (the seeded one), whose receipt printer the overlay prints on.
        preferences.Set("PosMachineId", "6d3c1a52-0b7e-4f0c-9a51-1f2b6a0e0101");
        var (vm, view) = _App.Run(s =>
        {
            var model = new TextItemsOverlayViewModel(s.GetRequiredService<ViewModelService>(), "Ticket 12", "", new TextItemsModel(), answers.Add);
            return (model, new TextItemsOverlayView { BindingContext = model });
        });
        if (machine == null) preferences.Remove("PosMachineId"); else preferences.Set("PosMachineId", machine);
        Assert.Contains("Ticket 12", _App.Run(_ => view.GetVisualTreeDescendants().OfType<Label>().Select(l => l.Text).ToArray()));

        _App.Run(_ =>
        {
            view.GetVisualTreeDescendants().OfType<Button>().Single(b => b.Command == vm.CancelCommand).Command.Execute(null);
            return 0;
        });

        Assert.Equal(new bool?[] { false }, answers);
    }
}
