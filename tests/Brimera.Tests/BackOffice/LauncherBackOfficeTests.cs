/*
 * Opens back-office tools the way the till's launcher does, through the shared app fixture's
 * services. Each step runs on its UI thread via app.Run. Events and answers are awaited with
 * timeouts, so a missing one fails the test instead of hanging it. The first test checks that the
 * route requested by the customer-display tool is a routed page. The second runs a menu import
 * over a product in the till's cache and checks its new price.
 */
using System.Reflection;
using Brimera.CarreWebComponents.BackOffice;
using Brimera.Objects;
using Brimera.Tests.App.Jobs;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using SelvoLio.ViewModels;
using SelvoLio.Views.BlazorShared;
using Xunit;

namespace Brimera.Tests.BackOffice;

/// <summary>The back-office tools as the till's launcher opens them.</summary>
[Collection(AppCollection.Name)]
public class LauncherBackOfficeTests(AppFixture app)
{
    [Fact]
    public async Task TheCustomerDisplayToolOpensABackOfficePage()
    {
        var session = app.Run(s => s.GetRequiredService<BlazorHostSession>());
        var requested = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
        // The entry route is read inside the handler, at the moment the request is raised.
        // TrySetResult ignores any later raise.
        session.BackOfficeRouteRequested += () => requested.TrySetResult(session.BackOfficeEntryRoute);
        var launcher = app.Run(s => s.GetRequiredService<LaunchViewModel>());

        app.Run(_ =>
        {
            // OnAppearing is called before ApplicationObjects is searched. Single throws unless
            // exactly one tool uses that image.
            launcher.OnAppearing();
            launcher.ApplicationObjects.Single(tool => tool.LightImage == "ecranclientapp.png").GoToCallback();
            return 0;
        });

        string route = await requested.Task.WaitAsync(TimeSpan.FromSeconds(10));
        // The route passes only if some type in BackOfficeChanges' assembly carries a
        // RouteAttribute whose template equals it exactly.
        Assert.Contains(typeof(BackOfficeChanges).Assembly.GetTypes(), page =>
            page.GetCustomAttributes<RouteAttribute>().Any(it => it.Template == route));
    }

    [Fact]
    public async Task TheMenuImport_UpdatesAProductOfTheTillsCatalogue_AsTheTillHoldsIt()
    {
        using var cancel = new CancellationTokenSource(TimeSpan.FromSeconds(30));
        var host = app.ShowTill();
        var import = app.Run(s => s.GetRequiredService<ProductMenuImportViewModel>());
        // The configuration is reloaded first, and the 30 s token bounds that wait along with the
        // rest of the test.
        await app.Run(_ => import.ViewModelService.ConfigDataStore.ReloadConfigObjectApiAsync()).WaitAsync(cancel.Token);
        var session = app.Run(s => s.GetRequiredService<BlazorHostSession>());
        // A product of the till's own catalogue, not yet on its server, read on the menu as a line of it.
        var product = new Product { ProductId = Guid.NewGuid(), Name = "SALADE DU CHEF", ProductType = EProductType.EProductType_Sale, StandardUnitSellPrice = 8m };
        var section = new MenuImportSection(null);
        // The line's price of 9.5 differs from the product's 8, so a successful update shows in
        // the final check.
        section.Lines.Add(new MenuImportLine { Name = product.Name, Price = 9.5m, ExistingProduct = product });
        app.Run(_ =>
        {
            import.ViewModelService.ConfigDataStore.RefreshCachedProduct(product, product);
            import.Sections.Add(section);
            // The import opened as a back-office tool, which its report closes.
            session.AttachBackOfficeTool(() => Task.CompletedTask, () => false);
            // Run needs a result, hence the 0.
            return 0;
        });
        try
        {
            // The command is not awaited, because it waits for the answers given below. The first
            // message is confirmed, and the second carries the report, which must count one
            // updated product.
            _ = app.Run(_ => import.ValidateCommand.ExecuteAsync(null));
            await app.AnswerMessageAsync(host, true);

            Assert.Contains("1 produit(s) mis à jour", await app.AnswerMessageAsync(host, true));
        }
        finally
        {
            // The tool is detached in finally, so a failure does not leave it attached in the
            // fixture that other tests share.
            app.Run(_ => { session.AttachBackOfficeTool(null, null); return 0; });
        }
        // The product reads 9.5 now, where it read 8 before the import.
        Assert.Equal(9.5m, app.Run(_ => import.ViewModelService.ProductService.GetProduct(product.ProductId).StandardUnitSellPrice));
    }
}
