/*
 * Opens the customer detail dialog through MudBlazor's dialog provider in bUnit and checks the
 * layout that keeps the card inside the sheet's tab panels. A server object answers any get-by-id
 * with one customer and throws on every other call. The customer and customer-account API services
 * share that server, so both read the same customer.
 */
using Brimera.CarreWebComponents.BackOffice.Customers;
using Brimera.Objects;
using Brimera.Objects.Api.Universal;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor.Services;
using Xunit;

namespace Brimera.Tests.BackOffice;

public class CustomerDetailDialogTests
{
    /// <summary>Answers the customer asked for.</summary>
    private sealed class Server(Customer customer) : IUniversalApiService
    {
        public DateTime ServerDateTimeNow => DateTime.Now;
        /// <summary>
        /// Whatever type is asked for, the customer is returned; a call expecting another type
        /// fails at the cast.
        /// </summary>
        public Task<ApiResult<T>> ExecuteGetWithId<T>(string route, string id, string contentType = "app/json", EHttpClientConfiguration c = EHttpClientConfiguration.Medium, CancellationToken t = default) => Task.FromResult(ApiResult<T>.Success((T)(object)customer));
        /// <summary>
        /// This and the other members throw NotSupportedException, so any request other than a
        /// get-by-id fails the test.
        /// </summary>
        public Task<ApiResult<T>> ExecutePost<T>(string route, object obj, string contentType = "app/json", string responseContentType = "", string payloadContentType = "", EHttpClientConfiguration c = EHttpClientConfiguration.Medium, CancellationToken t = default) => throw new NotSupportedException();
        public Task<ApiResult<T>> ExecutePut<T>(string route, object obj, EHttpClientConfiguration c = EHttpClientConfiguration.Medium) => throw new NotSupportedException();
        public Task<ApiResult<T>> ExecuteGetWithObject<T>(string route, object obj, string responseContentType = "app/json", EHttpClientConfiguration c = EHttpClientConfiguration.Medium) => throw new NotSupportedException();
        public Task<ApiResult<T>> ExecuteGet<T>(string route, string contentType = "app/json", EHttpClientConfiguration c = EHttpClientConfiguration.Medium, CancellationToken t = default) => throw new NotSupportedException();
        public Task<ApiResult<T>> ExecutePostWithId<T>(string route, string id, string contentType = "app/json", EHttpClientConfiguration c = EHttpClientConfiguration.Medium, CancellationToken t = default) => throw new NotSupportedException();
        public Task<ApiResult<bool>> ExecuteDelete(string route, string id, EHttpClientConfiguration c = EHttpClientConfiguration.Medium) => throw new NotSupportedException();
        public Task<ApiResult<ApiResponse>> ExecuteApiRequest(ApiRequest request, EHttpClientConfiguration c = EHttpClientConfiguration.Medium, CancellationToken t = default) => throw new NotSupportedException();
    }

    /// <summary>
    /// The sheet's first tab is the customer card, a touch dialog drawn as a fixed overlay: the tab panels must
    /// hold it (their own containing block), or it covers the sheet and its tickets and bills tabs.
    /// </summary>
    [Fact]
    public async Task TheCardStaysInsideTheSheetSoItsOtherTabsCanBeReached()
    {
        await using var context = new BunitContext();
        // Loose mode answers MudBlazor's JS interop calls with defaults instead of throwing.
        context.JSInterop.Mode = JSRuntimeMode.Loose;
        context.Services.AddMudServices();
        context.Services.AddLocalization();
        var server = new Server(new Customer { CustomerId = Guid.NewGuid(), Login = "dupont" });
        context.Services.AddSingleton(new CustomerApiService(server));
        context.Services.AddSingleton(new CustomerAccountApiService(server));
        context.Services.AddSingleton<Brimera.ApplicationObjects.EstablishmentCurrency>();
        var provider = context.Render<MudBlazor.MudDialogProvider>();
        var dialogs = context.Services.GetRequiredService<MudBlazor.IDialogService>();

        // The dialog's task is discarded because the test only looks at what renders; the refresh
        // delegate passed completes at once and does nothing.
        await provider.InvokeAsync(() => { _ = CustomerDetailDialog.ShowAsync(dialogs, new CustomerLine { Login = "dupont" }, "Client", () => Task.CompletedTask, false); });

        // The card loads asynchronously, so the test waits up to five seconds for the login to
        // appear inside an overlay that sits within the tab panels.
        provider.WaitForAssertion(() => Assert.Contains("dupont", provider.Find(".mud-tabs-panels .td-overlay").TextContent), TimeSpan.FromSeconds(5));
        Assert.Contains("cd-panels", provider.Find(".mud-tabs-panels").ClassList);
        // A transform on the panels makes them the containing block for fixed-position
        // descendants, which keeps the overlay inside the sheet instead of the whole viewport.
        Assert.Contains(".cd-panels { transform: translateZ(0)", provider.Markup);
    }
}
