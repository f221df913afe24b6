using Brimera.Objects;
using Brimera.Tests.App.Jobs;
using Microsoft.Extensions.DependencyInjection;
using SelvoLio.Models;
using SelvoLio.ViewModels;
using SelvoLio.Views.BlazorShared;
using Xunit;

namespace Brimera.Tests.App.Till;

/// <summary>
/// A sale at the till as the cashier makes it: a new order, two products touched on the keyboard the server's
/// catalogue gives (the stand-in's seed: EXPRESSO 2.50 and THE 3.20, tax 10 %), then one more of the selected
/// line with the line's own quantity command (the rail's AJOUTER; this build's line menu offers no quantity).
/// </summary>
[Collection(AppCollection.Name)]
public class TillSaleTests(AppFixture app)
{
    /// <summary>The till with the server's catalogue and administrator, a new sale (as the pending list's NOUVELLE opens it) and its keyboard loaded.</summary>
    private async Task<PosOrderViewModel> OpenSaleAsync(CancellationToken cancel)
    {
        app.ShowTill();
        var till = app.Run(s => s.GetRequiredService<PosOrderViewModel>());
        await app.Run(_ => till.ViewModelService.ConfigDataStore.ReloadConfigObjectApiAsync()).WaitAsync(cancel);
        app.Run(_ =>
        {
            // The server's administrator at the till (another test may have left a user of its own).
            till.ViewModelService.UserService.SetCurrentUser(till.ViewModelService.ConfigDataStore.GetConfigObject().Users.Single(it => it.Login == "admin"));
            var type = till.ViewModelService.SalesTypeService.GetDefaultSalesType();
            var order = till.ViewModelService.SalesOrderService.NewSalesOrderOffline(type, null, 0, null, "T1");
            till.PosContext = new PosContext { OpSalesOrder = new OpSalesOrder(order) { MergeMode = EMergeMode.Replace } };
            till.Loaded();
            return 0;
        });
        while (app.Run(_ => till.ProductItemModels.Count) < 2)
            await Task.Delay(20, cancel);
        return till;
    }

    [Fact]
    public async Task TwoProductsFromTheKeyboard_AndOneMoreOfTheLine_GiveTheOrdersTotals()
    {
        using var cancel = new CancellationTokenSource(TimeSpan.FromSeconds(30));
        var till = await OpenSaleAsync(cancel.Token);
        foreach (string name in new[] { "EXPRESSO", "THE" })
            await app.Run(_ => till.ProductItemModelTouchCommand.ExecuteAsync(till.ProductItemModels.Single(it => it.Name == name))).WaitAsync(cancel.Token);
        var line = app.Run(_ => till.CartDisplayItems.Select(it => it.PosSalesOrderDetail).Single(it => it.SalesOrderDetail.Name == "THE"));
        await app.Run(_ => till.PlusCommand.ExecuteAsync(line)).WaitAsync(cancel.Token);

        var sale = app.Run(_ => till.OpSalesOrder.SalesOrder);
        Assert.Equal(2d, line.SalesOrderDetail.Qty);
        Assert.Equal(8.90m, sale.TotalDue);
        Assert.Equal(0.81m, Math.Round(sale.TaxAmount, 2));
        Assert.Equal(0.1, Assert.Single(till.TaxLines).TaxRate);
    }

    [Fact]
    public async Task TenPercentOffALine_TypedOnTheKeypad_LowersTheOrdersDue()
    {
        using var cancel = new CancellationTokenSource(TimeSpan.FromSeconds(30));
        var till = await OpenSaleAsync(cancel.Token);
        foreach (string name in new[] { "EXPRESSO", "THE" })
            await app.Run(_ => till.ProductItemModelTouchCommand.ExecuteAsync(till.ProductItemModels.Single(it => it.Name == name))).WaitAsync(cancel.Token);
        var line = app.Run(_ => till.CartDisplayItems.Select(it => it.PosSalesOrderDetail).Single(it => it.SalesOrderDetail.Name == "THE"));

        app.Run(_ => till.Value = "10");
        await app.Run(_ => till.DiscountCommand.ExecuteAsync(line)).WaitAsync(cancel.Token);

        var sale = app.Run(_ => till.OpSalesOrder.SalesOrder);
        Assert.Equal(-0.32m, line.SalesOrderDetail.DiscountValue);
        Assert.Equal(5.38m, sale.TotalDue);
    }

    [Fact]
    public async Task ANewSaleWithoutATable_AfterOneAtATable_HasNeitherThatTableNorItsSalesType()
    {
        using var cancel = new CancellationTokenSource(TimeSpan.FromSeconds(30));
        app.ShowTill();
        var pending = app.Run(s => s.GetRequiredService<PendingSalesOrdersViewModel>());
        await app.Run(_ => pending.ViewModelService.ConfigDataStore.ReloadConfigObjectApiAsync()).WaitAsync(cancel.Token);
        var table = new SalesLocationItem { SalesLocationItemId = Guid.NewGuid(), Name = "T9", SalesTypeId = SalesType.EMP_Id };
        // The till's Blazor view opens the new sale (what PosSaleApp attaches).
        var host = app.Run(s => s.GetRequiredService<BlazorHostSession>());
        app.Run(_ => { host.AttachPadPos(_ => true, () => { }, () => false); return 0; });
        try
        {
            app.Run(_ => { pending.PickedTable = table; pending.Value = "T9"; return 0; });
            await app.Run(_ => pending.NewAsync()).WaitAsync(cancel.Token);
            Assert.Equal(table.SalesLocationItemId, app.Run(_ => pending.PosContext!.OpSalesOrder.SalesOrder.SalesLocationItemId));

            app.Run(_ => { pending.PickedTable = null; pending.Value = string.Empty; return 0; });
            await app.Run(_ => pending.NewAsync()).WaitAsync(cancel.Token);
            var sale = app.Run(_ => pending.PosContext!.OpSalesOrder.SalesOrder);
            Assert.Null(sale.SalesLocationItemId);
            Assert.NotEqual("EMP", sale.SalesTypeCode);
        }
        finally
        {
            app.Run(_ => { host.AttachPadPos(null!, null!, null!); return 0; });
        }
    }
}
