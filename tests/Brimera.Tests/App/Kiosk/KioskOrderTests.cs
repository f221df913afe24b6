using Brimera.Objects;
using Brimera.Tests.App.Jobs;
using Microsoft.Extensions.DependencyInjection;
using SelvoLio.ViewModels;
using SelvoLio.Views;
using SelvoLio.Views.KioskBlazor;
using SelvoLio.Views.KioskBlazor.Overlays;
using SelvoLio.Views.KioskBlazor.Overlays.Flows;
using SelvoLio.Views.KioskBlazor.State;
using Xunit;

namespace Brimera.Tests.App.Kiosk;

/// <summary>
/// The kiosk's order as a customer makes it, through the session its Blazor screens drive, in the app as its start
/// builds it: the catalogue (an eat-in sales type, a burger whose side is a modifier) made through the back office's
/// own services.
/// </summary>
[Collection(AppCollection.Name)]
public class KioskOrderTests(AppFixture app)
{
    private static readonly TimeSpan S_Wait = TimeSpan.FromSeconds(20);
    /// <summary>The 10 % tax of the API stand-in's seed.</summary>
    private static readonly Guid SeededTaxId = Guid.Parse("6d3c1a52-0b7e-4f0c-9a51-1f2b6a0e0302");

    [Fact]
    public async Task EatIn_BurgerWithASide_IsTotalledInTheCart_AndPayAtTillIsRefusedOnAnUnlicensedMachine()
    {
        await CatalogueAsync();
        var session = app.Run(s =>
        {
            // What KioskBlazorView does when it is built and shown.
            var host = s.GetRequiredService<KioskBlazorViewModel>();
            host.Loaded();
            host.OnAppearing();
            return host.Session;
        });

        await app.Run(_ => session.StartOrderAsync()).WaitAsync(S_Wait);
        Assert.Equal(EKioskBlazorStep.OrderMode, session.Step);
        await app.Run(_ => session.SelectOrderModeAsync("SP")).WaitAsync(S_Wait);
        Assert.Equal(EKioskBlazorStep.Order, session.Step);

        Task touch = app.Run(_ => session.TouchTileAsync(session.Tiles.Single(tile => tile.Name == "Burger")));
        var flow = await OverlayAsync<KioskModifierFlow>(session);
        await app.Run(_ => flow.ItemClickAsync(flow.Steps.Single().Items.Single(item => item.Name == "Salade")));
        await app.Run(_ => flow.NextStepAsync());
        Assert.True(flow.IsOnSummary);
        await app.Run(_ => flow.ValidAsync());
        await touch.WaitAsync(S_Wait);

        await app.Run(_ => session.OpenCartAsync()).WaitAsync(S_Wait);
        Assert.Equal(10.00m, session.TotalDue);
        Assert.Contains("Salade", session.CartLines.Single().ModifiersSummary);

        await app.Run(_ => session.GoToPaymentModeAsync()).WaitAsync(S_Wait);
        Assert.Equal(EKioskBlazorStep.PaymentMode, session.Step);
        Task pay = app.Run(_ => session.PayAtPosAsync());
        var refusal = await OverlayAsync<KioskConfirmationModel>(session);
        Assert.Equal("PROBLÈME DE LICENCE", refusal.Title);
        app.Run(_ => { refusal.Ok(); return 0; });
        await pay.WaitAsync(S_Wait);
        Assert.Equal(EKioskBlazorStep.PaymentMode, session.Step);
    }

    /// <summary>An eat-in sales type, a burger (9.50) whose side is a modifier page of fries and salad (+0.50), on a keyboard page.</summary>
    private Task CatalogueAsync() => app.Run(async s =>
    {
        var services = s.GetRequiredService<ViewModelService>();
        // The configuration from the server, as the app loads it at start.
        await services.ConfigDataStore.ReloadConfigObjectApiAsync();
        await services.SalesTypeService.SaveSalesTypeApiAsync(new SalesType { SalesTypeId = SalesType.SP_Id, Code = "SP", Name = "Sur place", IsOnSite = true, TaxId = SeededTaxId });
        var sides = new ProductPage { ProductPageId = Guid.NewGuid(), Name = "Accompagnement", PageType = EProductPageType.ProductModifier };
        var keyboard = new ProductPage { ProductPageId = Guid.NewGuid(), Name = "Burgers", PageType = EProductPageType.Standard, IsVisible = true };
        var fries = new Product { ProductId = Guid.NewGuid(), Name = "Frites", UnitPrice = 3m, IsActive = true };
        var salad = new Product { ProductId = Guid.NewGuid(), Name = "Salade", UnitPrice = 3.5m, SetUnitPrice = 0.5m, IsActive = true };
        var burger = new Product
        {
            ProductId = Guid.NewGuid(), Name = "Burger", UnitPrice = 9.5m, IsActive = true, IsModifierRequired = true,
            ProductModifiers = [new ProductModifier { PageId = sides.ProductPageId, Title = "Accompagnement", GMinSelCount = 1, GMaxSelCount = 1, IMaxSelCount = 1 }],
        };
        foreach (var product in new[] { fries, salad, burger })
            await services.ProductService.SaveProductApiAsync(product);
        await services.ProductPageService.SaveProductPageApiAsync(sides);
        await services.ProductPageService.SaveProductPageApiAsync(keyboard);
        await services.ProductItemService.SaveProductItemFromSetsApiAsync(new ProductItem { ProductItemId = Guid.NewGuid(), ProductPageId = sides.ProductPageId, ProductId = fries.ProductId });
        await services.ProductItemService.SaveProductItemFromSetsApiAsync(new ProductItem { ProductItemId = Guid.NewGuid(), ProductPageId = sides.ProductPageId, ProductId = salad.ProductId, Column = 1 });
        await services.ProductItemService.SaveProductItemFromKeyboardsApiAsync(new ProductItem { ProductItemId = Guid.NewGuid(), ProductPageId = keyboard.ProductPageId, ProductId = burger.ProductId });
    });

    /// <summary>Waits for the kiosk to show an overlay of that kind, as its overlay host would render it.</summary>
    private async Task<T> OverlayAsync<T>(KioskBlazorSession session) where T : KioskOverlayModel
    {
        using var cancel = new CancellationTokenSource(S_Wait);
        T overlay;
        while ((overlay = app.Run(_ => session.Overlays.OfType<T>().FirstOrDefault())) is null)
            await Task.Delay(20, cancel.Token);
        return overlay;
    }
}
