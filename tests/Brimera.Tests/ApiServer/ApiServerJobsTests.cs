using Brimera.Objects;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Builder;
using Xunit;
using Server = Brimera.ApiServer.ApiServer;

namespace Brimera.Tests.ApiServer;

/// <summary>
/// The clients' jobs through the project's own 010 ApiService classes and HttpClient transport, against the
/// API server stand-in started on a free port with an empty data folder (plus its seed).
/// </summary>
public sealed class ApiServerJobsTests : IAsyncLifetime
{
    private readonly string _DataFolder = Path.Combine(Path.GetTempPath(), "apiserver-tests-" + Guid.NewGuid().ToString("N"));
    private WebApplication _Server;
    private HttpClientUniversalApiService _Transport;

    public async Task InitializeAsync()
    {
        _Server = Server.Create(new[] { "--ApiServer:Port=0", "--ApiServer:DataFolder=" + _DataFolder });
        await _Server.StartAsync();
        _Transport = new HttpClientUniversalApiService(
            new HttpClient { BaseAddress = new Uri($"http://{Server.Address(_Server)}/") },
            new EmptyApiClientRequestContext());
    }

    public async Task DisposeAsync()
    {
        await _Server.DisposeAsync();
        Directory.Delete(_DataFolder, true);
    }

    [Fact]
    public async Task SavedProductIsListedByItsName()
    {
        var products = new ProductApiService(_Transport);

        ApiResult<Product> saved = await products.SaveProductApiAsync(new Product { Name = "Café crème", Code = "CAFE" });
        await products.SaveProductApiAsync(new Product { Name = "Thé vert", Code = "THE" });
        ApiResult<ProductLineResult> listed = await products.GetProductLinesApiAsync(new ProductFilters { NameStartWith = "caf" });

        Assert.True(saved.IsSuccess, saved.ErrorMessage);
        Assert.NotEqual(Guid.Empty, saved.Data.ProductId);
        Assert.True(listed.IsSuccess, listed.ErrorMessage);
        var line = Assert.Single(listed.Data.ProductLines);
        Assert.Equal(saved.Data.ProductId, line.ProductId);
        Assert.Equal("Café crème", line.Name);
    }

    [Fact]
    public async Task ConfigObjectCarriesTheSavedTaxAndTheSeed()
    {
        var taxes = new TaxApiService(_Transport);

        ApiResult<Tax> saved = await taxes.SaveTaxApiAsync(new Tax { Code = "SUPER", Name = "SUPER", Value = 2.1, IsActive = true });
        ApiResult<ConfigObject> config = await new ConfigApiService(_Transport).GetConfigObjectAsync();

        Assert.True(config.IsSuccess, config.ErrorMessage);
        Assert.Contains(config.Data.Taxes, tax => tax.TaxId == saved.Data.TaxId && tax.Value == 2.1);
        Assert.Contains(config.Data.Taxes, tax => tax.Code == "NORMAL");
        Assert.NotEmpty(config.Data.PaymentTypes);
        Assert.Single(config.Data.PosMachines);
    }

    [Fact]
    public async Task AnOpenedCashFundTotalsItsOpeningContributionAndCashSaleUnderCash()
    {
        var funds = new CashFundApiService(_Transport);
        await funds.OpenApiAsync(100m);
        await new SalesOrderApiService(_Transport).PostSalesOrderMobileObjectApiAsync(new SalesOrderMobileObject
        {
            SalesOrder = new SalesOrder { SalesOrderId = Guid.NewGuid(), ClosedDate = DateTime.Now, TotalDue = 8.20m },
            SalesOrderPayments = [new SalesOrderPayment { Type = "ESP", Value = 8.20m }],
            CloseSalesOrder = true,
        });
        Assert.Null(CashFundGestures.CheckContribution((await funds.GetStateApiAsync()).Data));
        ApiResult<CashFund> fund = await funds.ContributeApiAsync(new CashFundMovementRequest { Items = { new CashFundMovementItem { ValueType = "ESP", Value = 20m, Comment = "monnaie" } } });

        Assert.True(fund.IsSuccess, fund.ErrorMessage);
        CashFundTotal cash = Assert.Single(fund.Data.TotalItems);
        Assert.Equal(("ESP", 100m, 20m, 8.20m, 128.20m), (cash.ValueType, cash.InitialValue, cash.InValue, cash.CashInValue, cash.TotalValue));
        Assert.Equal(new[] { CashFundItemType.INIT, CashFundItemType.ENCAISSEMENT, CashFundItemType.APPORT }, cash.TransactionItems.Select(item => item.Type));
    }
}
