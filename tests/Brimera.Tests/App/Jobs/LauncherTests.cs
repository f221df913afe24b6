/*
 * Runs the launcher's view model and the cash counter page on the fixture's UI thread and checks
 * what they show. The tile marked primary carries AppConstants.AppName once OnAppearing has run. A
 * line added to the counter's CashItems shows its value and total formatted as N2 and its quantity
 * as plain text. The button labelled 7 sits in the same grid row as the scroll view of lines.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using SelvoLio;
using SelvoLio.ViewModels;
using SelvoLio.Views;
using Xunit;

namespace Brimera.Tests.App.Jobs;

/// <summary>
/// The launcher (ACCUEIL): its first tile, which opens the till, shows the app's name; its cash counter page shows
/// each counted line.
/// </summary>
[Collection(AppCollection.Name)]
public class LauncherTests(AppFixture app)
{
    [Fact]
    public void Launcher_TheTillTile_IsNamedAsTheApp()
    {
        var launcher = app.Run(s => s.GetRequiredService<LaunchViewModel>());

        // OnAppearing returns nothing, so the lambda returns 0 to fit Run's Func; the tiles are
        // read only after it has run.
        app.Run(_ => { launcher.OnAppearing(); return 0; });

        Assert.Equal(AppConstants.AppName, app.Run(_ => launcher.ApplicationObjects.Single(it => it.IsPrimary).Name));
    }

    [Fact]
    public void CashCounterPage_ShowsEachLinesValueQuantityAndTotal()
    {
        var texts = app.Run(s =>
        {
            var model = s.GetRequiredService<CashCounterWithoutScanViewModel>();
            var page = new CashCounterWithoutScanView(model);
            model.CashItems.Add(new CashItemModel { Value = 2m, Quantity = 3, Total = 6m });
            // The line is added after the page is built, and the labels are walked afterwards on
            // the same UI thread.
            return page.GetVisualTreeDescendants().OfType<Label>().Select(label => label.Text).ToList();
        });

        // N2 follows the current culture: with a point as decimal separator, 2m gives 2.00.
        Assert.Contains(2m.ToString("N2"), texts);
        Assert.Contains("3", texts);
        Assert.Contains(6m.ToString("N2"), texts);
    }

    [Fact]
    public void CashCounterPage_PutsItsKeypadBesideTheLines_OnALandscapeScreen()
    {
        var (keypadRow, linesRow) = app.Run(s =>
        {
            var page = new CashCounterWithoutScanView(s.GetRequiredService<CashCounterWithoutScanViewModel>());
            // The keypad is the button 7's parent, and the lines are the parent of the page's only
            // ScrollView; Single throws if there are none or several.
            var keypad = (View)page.GetVisualTreeDescendants().OfType<Button>().First(button => button.Text == "7").Parent;
            var lines = (View)page.GetVisualTreeDescendants().OfType<ScrollView>().Single().Parent;
            return (Grid.GetRow(keypad), Grid.GetRow(lines));
        });

        Assert.Equal(linesRow, keypadRow);
    }
}
