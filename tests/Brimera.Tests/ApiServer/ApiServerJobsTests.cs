/*
 * Starts a real API server for each test on port 0, so the operating system picks a free port,
 * with a new temporary data folder. Calls go through the HttpClient transport and the ApiService
 * classes. xUnit builds a new instance per test and calls InitializeAsync before it and
 * DisposeAsync after it. Each test therefore sees only the server's seed plus what it saves
 * itself. One test restarts the server to plant a mapping file first, and the last test calls the
 * mapping engine directly with no server involved.
 */
using Brimera.Objects;
using Brimera.Objects.Accounting;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Services.ApiServices;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;
using Xunit;
using Server = Brimera.ApiServer.ApiServer;

namespace Brimera.Tests.ApiServer;

/// <summary>
/// The clients' jobs through the project's own 010 ApiService classes and HttpClient transport, against the
/// API server stand-in started on a free port with an empty data folder (plus its seed).
/// </summary>
public sealed class ApiServerJobsTests : IAsyncLifetime
{
    /// <summary>
    /// A new GUID per instance keeps the folders of different tests apart; format "N" gives 32 hex
    /// digits with no dashes.
    /// </summary>
    private readonly string _DataFolder = Path.Combine(Path.GetTempPath(), "apiserver-tests-" + Guid.NewGuid().ToString("N"));
    private WebApplication _Server;
    private HttpClientUniversalApiService _Transport;

    public async Task InitializeAsync()
    {
        _Server = Server.Create(new[] { "--ApiServer:Port=0", "--ApiServer:DataFolder=" + _DataFolder });
        await _Server.StartAsync();
        // The address is read after StartAsync because with port 0 the real port is known only
        // once the server listens.
        _Transport = new HttpClientUniversalApiService(
            new HttpClient { BaseAddress = new Uri($"http://{Server.Address(_Server)}/") },
            new EmptyApiClientRequestContext());
    }

    public async Task DisposeAsync()
    {
        await _Server.DisposeAsync();
        // The server is disposed first and its folder removed after, recursively, with everything
        // the test wrote.
        Directory.Delete(_DataFolder, true);
    }

    [Fact]
    public async Task SavedProductIsListedByItsName()
    {
        var products = new ProductApiService(_Transport);

        ApiResult<Product> saved = await products.SaveProductApiAsync(new Product { Name = "Café crème", Code = "CAFE" });
        await products.SaveProductApiAsync(new Product { Name = "Thé vert", Code = "THE" });
        // The filter "caf" is lower case while the saved name starts "Café", and the single-line
        // assert expects that product alone, with "Thé vert" left out.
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
        // The config must carry both the saved tax, found by id and value 2.1, and the seeded
        // "NORMAL" tax. The seed must also bring at least one payment type and exactly one POS
        // machine.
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
        // Before contributing, the fund is opened with 100 and a closed 8.20 sale paid "ESP" is
        // posted; CheckContribution must return null on the state that results.
        Assert.Null(CashFundGestures.CheckContribution((await funds.GetStateApiAsync()).Data));
        ApiResult<CashFund> fund = await funds.ContributeApiAsync(new CashFundMovementRequest { Items = { new CashFundMovementItem { ValueType = "ESP", Value = 20m, Comment = "monnaie" } } });

        Assert.True(fund.IsSuccess, fund.ErrorMessage);
        CashFundTotal cash = Assert.Single(fund.Data.TotalItems);
        // Worked total under the single "ESP" line: 100 initial + 20 contributed + 8.20 cash sale
        // = 128.20.
        Assert.Equal(("ESP", 100m, 20m, 8.20m, 128.20m), (cash.ValueType, cash.InitialValue, cash.InValue, cash.CashInValue, cash.TotalValue));
        // Transactions come in the order they happened: INIT from opening, ENCAISSEMENT from the
        // sale, APPORT from the contribution.
        Assert.Equal(new[] { CashFundItemType.INIT, CashFundItemType.ENCAISSEMENT, CashFundItemType.APPORT }, cash.TransactionItems.Select(item => item.Type));
    }

    [Fact]
    public async Task AWithdrawalFromACashFundHoldingJustItsFloatSuggestsNothingToWithdraw()
    {
        ApiResult<CashFund> fund = await new CashFundApiService(_Transport).OpenApiAsync(100m);
        var line = new CashFundItemTransactionItem { ValueType = "ESP" };

        // The fund's total is 100 and the float given is 100, so nothing lies above the float and
        // the suggested withdrawal is 0.
        CashFundGestures.SetWithdrawalGuides(line, Assert.Single(fund.Data.TotalItems).TotalValue, 100m);

        Assert.Equal(0m, CashFundGestures.SuggestedWithdrawal(line));
    }

    [Fact]
    public async Task ALostOrderIsLeftOutOfTheZReportAndCountedAsLostInTheAnomalies()
    {
        var orders = new SalesOrderApiService(_Transport);
        // Two closed orders of one EXPRESSO line each: 8.20 kept and 2.50 marked lost.
        foreach (var (total, lost) in new[] { (8.20m, false), (2.50m, true) })
        {
            await orders.PostSalesOrderMobileObjectApiAsync(new SalesOrderMobileObject
            {
                SalesOrder = new SalesOrder { SalesOrderId = Guid.NewGuid(), TotalDue = total, IsLost = lost },
                SalesOrderDetails = [new SalesOrderDetail { SalesOrderDetailId = Guid.NewGuid(), Name = "EXPRESSO", Qty = 1, TotalDue = total }],
                CloseSalesOrder = true,
            });
        }

        // Both reports span today to the start of tomorrow, the day the orders were just posted.
        ApiResult<Brimera.Objects.Models.ZReportResult> z = await new ZReportApiService(_Transport).GetZReportSectionsApiAsync(new ZReportRequest { BeginDate = DateTime.Today, EndDate = DateTime.Today.AddDays(1) });
        ApiResult<SalesOrderIssuesReportItem> issues = await new SalesOrderIssuesApiService(_Transport).GetAsync(DateTime.Today, DateTime.Today.AddDays(1));

        Assert.True(z.IsSuccess, z.ErrorMessage);
        // The Z report counts only the kept order: a total of 8.20, and quantity "1" as text on
        // the first line of the first section.
        Assert.Equal((8.20m, "1"), (z.Data.TotalSales, ((QtyNameValueTextLineItem)z.Data.Sections[0].LineItems[0]).Qty));
        Assert.True(issues.IsSuccess, issues.ErrorMessage);
        // The anomaly report counts the lost order alone: one order, one lost line of quantity 1
        // worth 2.50.
        Assert.Equal((1, 1, 1d, 2.50m), (issues.Data.SalesOrderCount, issues.Data.SalesOrderDetailLostCount, issues.Data.SalesOrderDetailLostQty, issues.Data.SalesOrderDetailLostValue));
    }

    [Fact]
    public async Task TheExportPreviewWritesTheMonthsClosedSaleWithTheKeptMapping()
    {
        // A mapping as its provider delivers it: kept by the server, which reads it at its start.
        var mapping = new ExportMapping { Meta = { Profil = "VENTES", Version = 1 }, Journaux = { new ExportJournal { Code = "VE" } } };
        mapping.Comptes.AddRange([new ExportAccount { Code = "caisse", Numero = "530000", Nature = "tresorerie" }, new ExportAccount { Code = "ventes", Numero = "706000", Nature = "produit" }]);
        mapping.Regles.Add(new ExportRule { Id = "VENTES", Famille = "LigneVente", Ecritures =
        {
            new ExportEntryTemplate { Journal = "VE", Compte = "{caisse}", Sens = "debit", Montant = "TTC", Piece = "{piece}" },
            new ExportEntryTemplate { Journal = "VE", Compte = "{ventes}", Sens = "credit", Montant = "TTC", Piece = "{piece}" },
        } });
        // The server is restarted around the file: DisposeAsync stops it and deletes the folder,
        // and the same folder is recreated. AccountingMapping.json is written as an array row
        // holding the mapping serialized as a string in Json. InitializeAsync then starts a new
        // server on that folder, which reads the file.
        await DisposeAsync();
        Directory.CreateDirectory(_DataFolder);
        File.WriteAllText(Path.Combine(_DataFolder, "AccountingMapping.json"), new JArray(new JObject
        {
            ["AccountingMappingId"] = "VENTES/1", ["Profil"] = "VENTES", ["Version"] = 1, ["Actif"] = true, ["Json"] = ExportMappingFile.Serialize(mapping),
        }).ToString());
        await InitializeAsync();
        var order = new SalesOrder { SalesOrderId = Guid.NewGuid(), ClosedDate = DateTime.Now, ReceiptNumber = "T42", TotalDue = 5.70m };
        await new SalesOrderApiService(_Transport).PostSalesOrderMobileObjectApiAsync(new SalesOrderMobileObject
        {
            SalesOrder = order,
            SalesOrderDetails = [new SalesOrderDetail { SalesOrderDetailId = Guid.NewGuid(), Name = "EXPRESSO", Qty = 1, TotalDue = 5.70m, TotalDueWoTax = 5.18m }],
            CloseSalesOrder = true,
        });

        // The preview spans the first day of the current month to today, so the sale closed now
        // falls inside it.
        ApiResult<PreviewAccountingExportResult> preview = await new AccountingExportService(_Transport).PreviewAsync(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), DateTime.Today);

        Assert.True(preview.IsSuccess, preview.ErrorMessage);
        // Montant "TTC" takes 5.70, the line's TotalDue rather than its TotalDueWoTax of 5.18. The
        // debit to 530000 and the credit to 706000 match, so the preview balances.
        Assert.Equal(("VENTES", 1, 5.70m, 5.70m, true), (preview.Data.Profil, preview.Data.Version, preview.Data.TotalDebit, preview.Data.TotalCredit, preview.Data.Balanced));
        Assert.Equal(new[] { "530000", "706000" }, preview.Data.Entries.Select(entry => entry.Compte));
        // Two rows, as many as the two entries above.
        Assert.Equal(2, preview.Data.FecRows.Count);
    }

    [Fact]
    public void TheVatOfEachCategoryGoesToItsOwnAccountWhenTheRateHasNoCommonOne()
    {
        var mapping = new ExportMapping { Meta = { Profil = "VENTES", Version = 1 }, Journaux = { new ExportJournal { Code = "VE" } } };
        mapping.Comptes.AddRange([new ExportAccount { Code = "tvaBiens20", Numero = "445711", Nature = "tva" }, new ExportAccount { Code = "tvaServices20", Numero = "445712", Nature = "tva" }]);
        // No account is declared for the rate alone, only one per category at rate 20. Grouping by
        // "jour" puts both lines on one day, yet the test expects one credit per category.
        mapping.Regles.Add(new ExportRule { Id = "TVA", Famille = "LigneVente", Regrouper = { "jour" }, Ecritures =
        {
            new ExportEntryTemplate { Journal = "VE", Compte = "{tva@taux}", Sens = "credit", Montant = "sum(TotalTaxAmount)" },
        } });
        var closed = new DateTime(2024, 3, 1, 12, 0, 0);
        var data = new ExportLineDataResult { SalesDetailLines =
        [
            new SalesDetailLine { ClosedDate = closed, TaxRate = 20, OperationCategory = 1, TotalDue = 12m, TotalDueTaxExcluding = 10m, TotalTaxAmount = 2m },
            new SalesDetailLine { ClosedDate = closed, TaxRate = 20, OperationCategory = 2, TotalDue = 6m, TotalDueTaxExcluding = 5m, TotalTaxAmount = 1m },
        ] };

        AccountingRunResult run = AccountingMappingEngine.Run(mapping, data, null);

        Assert.Empty(run.Errors);
        // Worked split: both lines share the day and rate 20, but category 1 sends its 2 to 445711
        // and category 2 its 1 to 445712. Entries are ordered by account so the assert does not
        // depend on the engine's output order.
        Assert.Equal(new[] { ("445711", 2m), ("445712", 1m) }, run.Entries.Select(entry => (entry.Compte, entry.Credit)).OrderBy(entry => entry.Compte));
    }
}
