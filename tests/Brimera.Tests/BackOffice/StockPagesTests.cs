/*
 * Renders stock pages with bUnit. A movement table given one line is checked for its reason,
 * machine, user and comment. The inventory list, served by an API that returns empty results, is
 * checked for its empty state and for SVG path data in its icons.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.BackOffice.Stock;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Api.Universal;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor.Services;
using Xunit;

namespace Brimera.Tests.BackOffice;

public class StockPagesTests
{
    /// <summary>Answers every read with an empty result of the type asked.</summary>
    private sealed class EmptyServer : IUniversalApiService
    {
        public DateTime ServerDateTimeNow => DateTime.Now;
        /// <summary>
        /// Activator.CreateInstance needs a public parameterless constructor on T, and for a list
        /// type it yields an empty list.
        /// </summary>
        private static Task<ApiResult<T>> Answer<T>() => Task.FromResult(ApiResult<T>.Success(Activator.CreateInstance<T>()));
        public Task<ApiResult<T>> ExecutePut<T>(string route, object obj, EHttpClientConfiguration c = EHttpClientConfiguration.Medium) => Answer<T>();
        public Task<ApiResult<T>> ExecutePost<T>(string route, object obj, string contentType = "app/json", string responseContentType = "", string payloadContentType = "", EHttpClientConfiguration c = EHttpClientConfiguration.Medium, CancellationToken t = default) => Answer<T>();
        public Task<ApiResult<T>> ExecuteGetWithObject<T>(string route, object obj, string responseContentType = "app/json", EHttpClientConfiguration c = EHttpClientConfiguration.Medium) => Answer<T>();
        public Task<ApiResult<T>> ExecuteGet<T>(string route, string contentType = "app/json", EHttpClientConfiguration c = EHttpClientConfiguration.Medium, CancellationToken t = default) => Answer<T>();
        public Task<ApiResult<T>> ExecuteGetWithId<T>(string route, string id, string contentType = "app/json", EHttpClientConfiguration c = EHttpClientConfiguration.Medium, CancellationToken t = default) => Answer<T>();
        public Task<ApiResult<T>> ExecutePostWithId<T>(string route, string id, string contentType = "app/json", EHttpClientConfiguration c = EHttpClientConfiguration.Medium, CancellationToken t = default) => Answer<T>();
        public Task<ApiResult<bool>> ExecuteDelete(string route, string id, EHttpClientConfiguration c = EHttpClientConfiguration.Medium) => Answer<bool>();
        public Task<ApiResult<ApiResponse>> ExecuteApiRequest(ApiRequest request, EHttpClientConfiguration c = EHttpClientConfiguration.Medium, CancellationToken t = default) => Answer<ApiResponse>();
    }

    /// <summary>
    /// Shared setup with loose JavaScript interop, MudBlazor, localization and a currency service,
    /// to which each test adds what its component needs. The caller disposes the returned context.
    /// </summary>
    private static BunitContext Context()
    {
        var context = new BunitContext();
        context.JSInterop.Mode = JSRuntimeMode.Loose;
        context.Services.AddMudServices();
        context.Services.AddLocalization();
        context.Services.AddSingleton<EstablishmentCurrency>();
        return context;
    }

    [Fact]
    public async Task AMovementShowsItsReasonMachineUserAndComment()
    {
        await using var context = Context();

        // The table receives its movements as a parameter, so it needs no API service.
        var table = context.Render<MovementTable>(parameters => parameters.Add(x => x.Movements, new ProductStockMovementLine[]
        {
            new() { CreateDate = DateTime.Today, ProductName = "EXPRESSO", Type = "AJOUT", Reason = "ACHAT", Qty = 12, CreatePosMachineName = "CAISSE1", CreateUserLogin = "admin", Comment = "livraison" },
        }));

        // The assertion waits for the comment to appear before the other fields are checked in the
        // same markup.
        table.WaitForAssertion(() => Assert.Contains("livraison", table.Markup));
        Assert.Contains("ACHAT", table.Markup);
        Assert.Contains("CAISSE1", table.Markup);
        Assert.Contains("admin", table.Markup);
    }

    [Fact]
    public async Task TheInventoryPageDrawsItsButtonsIcons()
    {
        await using var context = Context();
        context.Services.AddSingleton(new StockApiService(new EmptyServer()));
        // The inventory page also takes its POS features and navigation orchestration from the
        // container.
        context.Services.AddSingleton<IPosFeatures, AllPosFeatures>();
        context.Services.AddScoped<NavigationOrchestratorService>();

        var page = context.Render<InventoryList>();

        // NoSheet is the localizer key the page shows when the empty server returns no sheets.
        page.WaitForAssertion(() => Assert.Contains("NoSheet", page.Markup));
        // Only path elements that have a d attribute are kept. SVG path data must begin with a
        // move-to command, hence the M.
        var paths = page.FindAll("svg path").Select(path => path.GetAttribute("d")).Where(d => d != null).ToList();
        Assert.NotEmpty(paths);
        Assert.All(paths, d => Assert.StartsWith("M", d));
    }
}
