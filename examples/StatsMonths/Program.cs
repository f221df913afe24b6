// Example: one call of 015's StatsMonthsApiService, InventoryAsync (GET api/v1/stats/months), against the base address
// given on the command line (the API stand-in answers it from the closed sales it keeps); prints each month's line.
using RenriLia.Plus.ApiClient;

var http = new HttpClient { BaseAddress = new Uri(args[0]) };
var service = new StatsMonthsApiService(http, new BaseAddressRequests());
foreach (var line in await service.InventoryAsync())
    Console.WriteLine($"{line.Month}: present {line.Present}, through {line.Through:yyyy-MM-dd}, TTC {line.Ttc}, HT {line.Ht}, {line.Products} product(s), current {line.Current}");

/// <summary>The requests go to the base address as they are (the stand-in keeps one establishment).</summary>
sealed class BaseAddressRequests : IRenriLiaPlusApiRequestContext
{
    public HttpRequestMessage CreateTenantRequest(HttpMethod method, string requestUri) => new(method, requestUri);
}
