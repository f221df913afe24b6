/*
 * Renders the stock movements board against a fake API that returns fixed movement lines, and a
 * file delivery that keeps the exported bytes as text. One test checks that a search filter limits
 * what the CSV export holds. The other lets only the first read succeed, switches to another
 * month, and expects an alert and a disabled export button.
 */
using System.Text;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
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

public class StockMovementsTests
{
    /// <summary>Answers the movements read with the given lines, and fails once it has answered <paramref name="successes"/> times.</summary>
    private sealed class Server(ProductStockMovementLine[] lines, int successes = int.MaxValue) : IUniversalApiService
    {
        /// <summary>
        /// One counter covers calls to every method, so successes limits the total number of
        /// answers whatever the route.
        /// </summary>
        private int _Calls;
        public DateTime ServerDateTimeNow => DateTime.Now;
        /// <summary>
        /// The lines are cast through object to T, so an answer holds them only when T accepts the
        /// line array. Past the limit, every call fails with a 500 message.
        /// </summary>
        private Task<ApiResult<T>> Answer<T>() => Task.FromResult(++_Calls <= successes ? ApiResult<T>.Success((T)(object)lines) : ApiResult<T>.Failure("500: unavailable"));
        /// <summary>
        /// Every interface method answers the same way, whatever the route or payload.
        /// </summary>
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
    /// Keeps the delivered file as UTF-8 text so its content can be searched.
    /// </summary>
    private sealed class Delivery : IFileDelivery
    {
        public string? Text { get; private set; }
        public Task DeliverAsync(string fileName, byte[] content, string contentType, CancellationToken cancellationToken = default)
        {
            Text = Encoding.UTF8.GetString(content);
            return Task.CompletedTask;
        }
    }

    [Fact]
    public void TheExportKeepsOnlyTheMovementsTheSearchLeaves()
    {
        using var context = new BunitContext();
        context.JSInterop.Mode = JSRuntimeMode.Loose;
        context.Services.AddMudServices();
        context.Services.AddLocalization();
        var delivery = new Delivery();
        context.Services.AddSingleton<IFileDelivery>(delivery);
        // Coffee matches the search text cof, while Tea does not.
        context.Services.AddSingleton(new StockApiService(new Server(
        [
            new() { CreateDate = DateTime.Today, ProductName = "Coffee", Type = "IN", Qty = 3 },
            new() { CreateDate = DateTime.Today, ProductName = "Tea", Type = "OUT", Qty = -1 },
        ])));
        context.Services.AddSingleton<EstablishmentCurrency>();
        context.Services.AddScoped<NavigationOrchestratorService>();

        var board = context.Render<MovementsBoard>();
        // The search box is the input inside the .pa-2 container. Typing and then blurring mirrors
        // a user filling in the field and leaving it.
        var search = board.Find(".pa-2 input");
        search.Input("cof");
        search.Blur();
        // Tea is also absent while the list loads, and export is off until then.
        board.WaitForAssertion(() =>
        {
            Assert.Contains("Coffee", board.Markup);
            Assert.DoesNotContain("Tea", board.Markup);
        });
        // The button is matched on ExportCsv, the localizer key, because no resource strings are
        // registered.
        board.FindAll("button").First(button => button.TextContent.Contains("ExportCsv")).Click();

        // Delivery runs asynchronously, so the assertion waits until text has arrived before its
        // content is checked.
        board.WaitForAssertion(() => Assert.NotNull(delivery.Text));
        Assert.Contains("Coffee", delivery.Text);
        Assert.DoesNotContain("Tea", delivery.Text);
    }

    [Fact]
    public void AFailedReadOfAnotherMonthLeavesNothingToExport()
    {
        using var context = new BunitContext();
        context.JSInterop.Mode = JSRuntimeMode.Loose;
        context.Services.AddMudServices();
        context.Services.AddLocalization();
        context.Services.AddSingleton<IFileDelivery>(new Delivery());
        // With successes set to 1, the first read returns the Coffee line and every later read
        // fails.
        context.Services.AddSingleton(new StockApiService(new Server([new() { CreateDate = DateTime.Today, ProductName = "Coffee", Type = "IN", Qty = 3 }], successes: 1)));
        context.Services.AddSingleton<EstablishmentCurrency>();
        context.Services.AddScoped<NavigationOrchestratorService>();

        var board = context.Render<MovementsBoard>();
        // The first read, which succeeds, shows Coffee.
        board.WaitForAssertion(() => Assert.Contains("Coffee", board.Markup));
        // January of last year, whose read fails.
        board.FindAll(".nav-btn-mobile").First().Click();
        board.FindAll(".month-btn-mobile").First().Click();

        // The failed read shows a MudBlazor alert, and the export button carries the disabled
        // attribute, so the earlier Coffee lines cannot be exported.
        board.WaitForAssertion(() => Assert.NotEmpty(board.FindAll(".mud-alert")));
        Assert.True(board.FindAll("button").First(button => button.TextContent.Contains("ExportCsv")).HasAttribute("disabled"));
    }
}
