/*
 * Takes whole kiosk orders through the app's KioskBlazorSession. Each test makes sure the
 * catalogue exists on the server, opens the kiosk on its welcome screen, then calls the session's
 * steps (order mode, page, tiles, cart, payment) inside app.Run. A step that opens an overlay is
 * started without awaiting; OverlayAsync polls session.Overlays until an overlay of the wanted
 * type appears, the test answers it, and only then is the started task awaited. The catalogue is
 * saved with fixed Guids and found again by its keyboard page, so it is created only once for all
 * the tests sharing the app. Every wait is bounded by S_Wait.
 */
using System.Reflection;
using Brimera.Objects;
using Brimera.Objects.Custom.LittleBill;
using Brimera.TechnicalServices;
using Brimera.Tests.App.Jobs;
using Microsoft.Extensions.DependencyInjection;
using SelvoLio.Services.Kiosk;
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
/// builds it: the seed's eat-in sales type and a catalogue (a burger whose side is a modifier, fries) made through the back
/// office's own services.
/// </summary>
[Collection(AppCollection.Name)]
public class KioskOrderTests(AppFixture app)
{
    /// <summary>
    /// Upper bound on each awaited session call and polling loop, so a hang fails after 20 seconds.
    /// </summary>
    private static readonly TimeSpan S_Wait = TimeSpan.FromSeconds(20);
    /// <summary>
    /// Fixed ids let CatalogueAsync see that the catalogue is already on the server, and let the
    /// set test point its step at the sides page.
    /// </summary>
    private static readonly Guid SidesPageId = Guid.Parse("c0000000-0000-4000-8000-000000000001");
    private static readonly Guid KeyboardId = Guid.Parse("c0000000-0000-4000-8000-000000000002");

    [Fact]
    public async Task EatIn_BurgerWithASide_IsTotalledInTheCart_AndPayAtTillIsRefusedOnAnUnlicensedMachine()
    {
        var session = await OpenKioskAsync();

        await app.Run(_ => session.StartOrderAsync()).WaitAsync(S_Wait);
        Assert.Equal(EKioskBlazorStep.OrderMode, session.Step);
        await app.Run(_ => session.SelectOrderModeAsync("SP")).WaitAsync(S_Wait);
        await app.Run(_ => session.SelectPageAsync(session.Pages.Single(page => page.Name == "Burgers"))).WaitAsync(S_Wait);
        Assert.Equal(EKioskBlazorStep.Order, session.Step);

        await AddBurgerWithSaladAsync(session);
        await app.Run(_ => session.OpenCartAsync()).WaitAsync(S_Wait);
        // 9.50 for the burger plus the salad's SetUnitPrice of 0.50 gives 10.00; the salad's own
        // UnitPrice of 3.50 is not what a side costs.
        Assert.Equal(10.00m, session.TotalDue);
        Assert.Contains("Salade", session.CartLines.Single().ModifiersSummary);

        await app.Run(_ => session.GoToPaymentModeAsync()).WaitAsync(S_Wait);
        Assert.Equal(EKioskBlazorStep.PaymentMode, session.Step);
        // Kept as a task: paying at the till raises a confirmation overlay first and waits for its
        // answer.
        Task pay = app.Run(_ => session.PayAtPosAsync());
        var refusal = await OverlayAsync<KioskConfirmationModel>(session);
        Assert.Equal("PROBLÈME DE LICENCE", refusal.Title);
        // Ok dismisses the refusal, which lets PayAtPosAsync finish; the session stays on
        // PaymentMode.
        app.Run(_ => { refusal.Ok(); return 0; });
        await pay.WaitAsync(S_Wait);
        Assert.Equal(EKioskBlazorStep.PaymentMode, session.Step);
    }

    [Fact]
    public async Task CardPaymentWithNoTerminalOnIp_FailsBackToThePaymentModes()
    {
        var session = await OpenEatInOrderAsync();
        // Fries have no modifier page, so the touch is awaited directly, without an overlay to
        // answer.
        await app.Run(_ => session.TouchTileAsync(session.Tiles.Single(tile => tile.Name == "Frites"))).WaitAsync(S_Wait);
        // A paired machine, whose terminal settings are read at the payment's start.
        var paired = app.Services.GetRequiredService<IPosMachineContext>();
        (string id, string name) = (paired.PosMachineId, paired.PosMachineName);
        // A new random id makes the paired machine one that nothing has been configured for.
        app.Run(_ => { paired.SetPosMachineId(Guid.NewGuid().ToString(), "CAISSE9"); return 0; });
        try
        {
            // The start that paying at the kiosk makes past its licence check.
            app.Run(_ => typeof(KioskBlazorSession).GetMethod("StartKioskPayment", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(session, null));
            using var cancel = new CancellationTokenSource(S_Wait);
            // Waits while the session sits on Payment; once it leaves, the failed payment must
            // have put it back on PaymentMode. If Step is already past Payment, the loop ends at
            // once.
            while (app.Run(_ => session.Step) == EKioskBlazorStep.Payment)
                await Task.Delay(100, cancel.Token);
            Assert.Equal(EKioskBlazorStep.PaymentMode, session.Step);
        }
        finally
        {
            app.Run(_ => { paired.SetPosMachineId(id, name); return 0; });
        }
    }

    [Fact]
    public async Task RequiredSide_KeepsTheFlowOnItsStep_AndCancellingLeavesTheCartEmpty()
    {
        var session = await OpenEatInOrderAsync();

        var (touch, flow) = await TouchBurgerAsync(session);
        // No side is chosen, and the burger requires one, so neither NextStepAsync nor ValidAsync
        // reaches the summary or completes the flow.
        await app.Run(_ => flow.NextStepAsync());
        await app.Run(_ => flow.ValidAsync());
        Assert.False(flow.IsOnSummary);
        Assert.False(flow.IsCompleted);

        // Cancelling ends the flow, which lets the pending touch finish with nothing added to the
        // cart.
        app.Run(_ => { flow.Cancel(); return 0; });
        await touch.WaitAsync(S_Wait);
        Assert.True(session.IsCartEmpty);
        Assert.Equal(0m, session.TotalDue);
    }

    [Fact]
    public async Task SetOfTwo_CountsItsPricedSideForEachUnit()
    {
        var session = await OpenEatInOrderAsync();
        // A menu (9.50) whose one step is the sides page; the salad costs 0.50 in a set.
        var menu = new Product { ProductId = Guid.Parse("c0000000-0000-4000-8000-000000000015"), Name = "Menu", UnitPrice = 9.5m, IsActive = true };
        var flow = await app.Run(s =>
        {
            var config = s.GetRequiredService<ViewModelService>().ConfigDataStore.GetConfigObject();
            var set = new ProductSet { ProductSetId = Guid.Parse("c0000000-0000-4000-8000-000000000016"), ProductId = menu.ProductId };
            // Sets the loaded configuration's set lists in memory only: one set for the menu, with
            // one step on the sides page allowing one choice.
            config.ProductSets = [set];
            config.ProductSetPages = [new ProductSetPage { ProductSetId = set.ProductSetId, ProductPageId = SidesPageId, MaxSelectionCount = 1 }];
            config.ProductPagesFromSets = [new ProductPage { ProductPageId = SidesPageId, Name = "Accompagnement" }];
            return KioskSetFlow.CreateAsync(session, menu, Guid.Empty, 2, 0, true, []);
        }).WaitAsync(S_Wait);

        // Salade is one of the sides page's items saved by CatalogueAsync.
        await app.Run(_ => flow.ItemTouchAsync(flow.CurrentStep.Items.Single(item => item.Name == "Salade"))).WaitAsync(S_Wait);
        // Two units at 9.50 plus the salad's 0.50 set price each: (9.50 + 0.50) × 2 = 20.00, so
        // the side is counted for every unit.
        Assert.Equal(20.00m, flow.TotalPrice);
    }

    [Fact]
    public async Task CancellingTheOrder_AsksWithYesAsThePrimaryButton_AndNoKeepsTheOrder()
    {
        var session = await OpenEatInOrderAsync();
        // Kept to check that the confirmation's buttons take the palette's primary and secondary
        // colours.
        var palette = session.KioskAppearanceConfig.General.Palette;

        // Not awaited: cancelling asks a question through an overlay first.
        Task cancel = app.Run(_ => session.CancelOrderAsync());
        var question = await OverlayAsync<KioskConfirmationModel>(session);
        Assert.Equal("Oui", question.PrimaryText);
        Assert.Equal(palette.Primary, question.Config.PrimaryButton.Border.BackColor);
        Assert.Equal(palette.Secondary, question.Config.SecondaryButton.Border.BackColor);
        // Cancel answers no, so the order is kept and the session stays on the Order step.
        app.Run(_ => { question.Cancel(); return 0; });
        await cancel.WaitAsync(S_Wait);
        Assert.Equal(EKioskBlazorStep.Order, session.Step);
    }

    [Fact]
    public async Task EditingABurgerLine_KeepsTheSurchargeOfItsSide()
    {
        var session = await OpenEatInOrderAsync();
        await AddBurgerWithSaladAsync(session);
        await app.Run(_ => session.OpenCartAsync()).WaitAsync(S_Wait);

        // Editing the line reopens the burger's modifier flow as an overlay, and EditLineAsync
        // waits on it.
        Task edit = app.Run(_ => session.EditLineAsync(session.CartLines.Single()));
        var flow = await OverlayAsync<KioskModifierFlow>(session);
        // Validated with the salad still selected, the line must keep its 0.50 surcharge, so the
        // total stays 10.00.
        await app.Run(_ => flow.ValidAsync());
        await edit.WaitAsync(S_Wait);

        Assert.Equal(10.00m, session.TotalDue);
    }

    [Fact]
    public async Task PercentageOfferOnALongNamedProduct_KeepsItsPercentWhenItMovesToTheCheaperProduct()
    {
        var session = await OpenEatInOrderAsync();
        // The fries at 3.00 are the cheaper of the two products the offer applies to.
        await app.Run(_ => session.TouchTileAsync(session.Tiles.Single(tile => tile.Name == "Frites"))).WaitAsync(S_Wait);
        var platter = new Product
        {
            ProductId = Guid.Parse("c0000000-0000-4000-8000-000000000014"), UnitPrice = 10m, IsActive = true,
            Name = "Assiette du marché : légumes rôtis, fromage de chèvre frais et pain de campagne",
        };
        // Fifty percent off, with ProductPriority Lower; the second LoyaltyProduct Id is the
        // fries' fixed Guid, so both the platter and the fries qualify.
        var halfPrice = new Offer
        {
            Id = "half-price", Type = "PERCENTAGE", Value = 50, ProductPriority = "Lower",
            LoyaltyProducts = [new LoyaltyProduct { Id = platter.ProductId.ToString() }, new LoyaltyProduct { Id = "c0000000-0000-4000-8000-000000000011" }],
        };

        await app.Run(async s =>
        {
            var services = s.GetRequiredService<ViewModelService>();
            // The discount product that the offer's line is made of, as a server holds it.
            await services.ProductService.SaveProductApiAsync(new Product { ProductId = Product.DiscountProductId, Name = "Remise", IsActive = true });
            await services.ProductService.SaveProductApiAsync(platter);
            // The customer picks the platter, which goes to the cart as the kiosk's picker adds it.
            await KioskLittleBillRules.ApplyLittleBillOfferAsync(halfPrice, services, session.KioskContext, session.KioskAppearanceConfig, () => Task.CompletedTask, async _ =>
            {
                // The picker callback adds one platter at 10.00 to the kiosk's order and returns
                // it as the product picked.
                await services.SalesOrderDetailService.AddProductsToSalesOrder([new AddSalesOrderDetailInfo { ProductId = platter.ProductId, Qty = 1, UnitPrice = 10m }], session.KioskContext.OpSalesOrder, null, null);
                return platter;
            });
            // The offer moves to the cheaper eligible product in the cart, the fries (3.00).
            await KioskLittleBillRules.RecalculateProductOfferDiscountsAsync(session.KioskContext.OpSalesOrder, services, session.KioskContext);
        }).WaitAsync(S_Wait);

        var discount = session.KioskContext.OpSalesOrder.GetLinearSalesOrderDetails().Single(line => line.ProductId == Product.DiscountProductId);
        // Half of the fries' 3.00 is 1.50, held as a negative discount value; on the 10.00 platter
        // it would have been -5.00.
        Assert.Equal(-1.50m, discount.DiscountValue);
    }

    /// <summary>The kiosk's page built and shown (what KioskBlazorView does), on its welcome screen.</summary>
    private async Task<KioskBlazorSession> OpenKioskAsync()
    {
        await CatalogueAsync();
        return app.Run(s =>
        {
            var host = s.GetRequiredService<KioskBlazorViewModel>();
            // Nobody signed in, as the kiosk runs (another test of the app may have left its till user).
            host.ViewModelService.UserService.SetCurrentUser(null);
            // Loaded then OnAppearing, in the order a shown page gets them; ReturnToWelcome then
            // puts the session on its first screen whatever an earlier test left.
            host.Loaded();
            host.OnAppearing();
            host.Session.ReturnToWelcome();
            return host.Session;
        });
    }

    private async Task<KioskBlazorSession> OpenEatInOrderAsync()
    {
        // The same opening as the first test, without its assert on the step.
        var session = await OpenKioskAsync();
        await app.Run(_ => session.StartOrderAsync()).WaitAsync(S_Wait);
        await app.Run(_ => session.SelectOrderModeAsync("SP")).WaitAsync(S_Wait);
        await app.Run(_ => session.SelectPageAsync(session.Pages.Single(page => page.Name == "Burgers"))).WaitAsync(S_Wait);
        return session;
    }

    /// <summary>Touches the burger's tile: the add waits on the modifier flow it opens.</summary>
    private async Task<(Task Touch, KioskModifierFlow Flow)> TouchBurgerAsync(KioskBlazorSession session)
    {
        // Not awaited: adding the burger waits on the modifier flow the touch opens.
        Task touch = app.Run(_ => session.TouchTileAsync(session.Tiles.Single(tile => tile.Name == "Burger")));
        return (touch, await OverlayAsync<KioskModifierFlow>(session));
    }

    /// <summary>The burger with a salad (+0.50) as its side, chosen in the modifier flow and validated.</summary>
    private async Task AddBurgerWithSaladAsync(KioskBlazorSession session)
    {
        var (touch, flow) = await TouchBurgerAsync(session);
        // Steps.Single() holds because the burger has one modifier page.
        await app.Run(_ => flow.ItemClickAsync(flow.Steps.Single().Items.Single(item => item.Name == "Salade")));
        await app.Run(_ => flow.NextStepAsync());
        await app.Run(_ => flow.ValidAsync());
        await touch.WaitAsync(S_Wait);
    }

    /// <summary>
    /// A burger (9.50) whose side is a modifier page of fries and salad (+0.50); the burger and
    /// the fries (3.00) on a keyboard page. Saved once: the server keeps it for the next tests.
    /// </summary>
    private Task CatalogueAsync() => app.Run(async s =>
    {
        var services = s.GetRequiredService<ViewModelService>();
        // The configuration from the server, as the app loads it at start.
        await services.ConfigDataStore.ReloadConfigObjectApiAsync();
        // The keyboard page being found means an earlier run saved the whole catalogue, so nothing
        // is saved twice.
        if (services.ProductPageService.GetProductPage(KeyboardId) != null)
            return;
        var fries = new Product { ProductId = Guid.Parse("c0000000-0000-4000-8000-000000000011"), Name = "Frites", UnitPrice = 3m, IsActive = true };
        var salad = new Product { ProductId = Guid.Parse("c0000000-0000-4000-8000-000000000012"), Name = "Salade", UnitPrice = 3.5m, SetUnitPrice = 0.5m, IsActive = true };
        var burger = new Product
        {
            ProductId = Guid.Parse("c0000000-0000-4000-8000-000000000013"), Name = "Burger", UnitPrice = 9.5m, IsActive = true, IsModifierRequired = true,
            ProductModifiers = [new ProductModifier { PageId = SidesPageId, Title = "Accompagnement", GMinSelCount = 1, GMaxSelCount = 1, IMaxSelCount = 1 }],
        };
        foreach (var product in new[] { fries, salad, burger })
            await services.ProductService.SaveProductApiAsync(product);
        await services.ProductPageService.SaveProductPageApiAsync(new ProductPage { ProductPageId = SidesPageId, Name = "Accompagnement", PageType = EProductPageType.ProductModifier });
        await services.ProductPageService.SaveProductPageApiAsync(new ProductPage { ProductPageId = KeyboardId, Name = "Burgers", PageType = EProductPageType.Standard, IsVisible = true });
        // Side buttons go through the sets save and keyboard buttons through the keyboards save;
        // Column puts fries before salad and the burger before the fries.
        await services.ProductItemService.SaveProductItemFromSetsApiAsync(Button(SidesPageId, fries, 0, 21));
        await services.ProductItemService.SaveProductItemFromSetsApiAsync(Button(SidesPageId, salad, 1, 22));
        await services.ProductItemService.SaveProductItemFromKeyboardsApiAsync(Button(KeyboardId, burger, 0, 23));
        await services.ProductItemService.SaveProductItemFromKeyboardsApiAsync(Button(KeyboardId, fries, 1, 24));
    });

    /// <summary>
    /// The id fills the Guid's last two digits, so it must be a two-digit number: 21 gives an id
    /// ending in 000000000021.
    /// </summary>
    private static ProductItem Button(Guid pageId, Product product, int column, int id) => new()
    {
        ProductItemId = Guid.Parse($"c0000000-0000-4000-8000-0000000000{id}"), ProductPageId = pageId, ProductId = product.ProductId, Column = column,
    };

    /// <summary>Waits for the kiosk to show an overlay of that kind, as its overlay host would render it.</summary>
    private async Task<T> OverlayAsync<T>(KioskBlazorSession session) where T : KioskOverlayModel
    {
        using var cancel = new CancellationTokenSource(S_Wait);
        T overlay;
        // Reads the overlays inside the app, retrying every 20 ms until one of type T appears; the
        // token makes Task.Delay throw once S_Wait has passed.
        while ((overlay = app.Run(_ => session.Overlays.OfType<T>().FirstOrDefault())) is null)
            await Task.Delay(20, cancel.Token);
        return overlay;
    }
}
