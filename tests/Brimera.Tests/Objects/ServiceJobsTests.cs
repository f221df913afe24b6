/*
 * Runs the line service's discount and set separation against an in-memory order, and runs the
 * split and appearance-load services against a fake IUniversalApiService. The fake records every
 * route and payload in call order and answers from a lambda keyed on the route. Tests can
 * therefore assert both on results and on exactly what was sent. The line-service tests use no
 * server at all. They pass null for every collaborator except a ConfigDataStore and a
 * SalesOrderService built on it.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Api.Universal;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Kiosk;
using Brimera.Objects.Services.ApiServices;
using Brimera.Objects.Services.BusinessServices;
using Brimera.Objects.UIConfig;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Brimera.Tests.Objects;

/// <summary>
/// The line service's offline discount, the database split trigger and the kiosk appearance load,
/// each through its own service over a server that answers by route.
/// </summary>
public class ServiceJobsTests
{
    /// <summary>Answers each call from its route and the object sent; records what was posted.</summary>
    private sealed class Server(Func<string, object?, object?> answer) : IUniversalApiService
    {
        /// <summary>
        /// Kept in call order. Tests filter by route and cast each payload back to the type the
        /// service sent.
        /// </summary>
        public List<(string Route, object? Payload)> Calls { get; } = new();

        public DateTime ServerDateTimeNow => DateTime.Now;

        private Task<ApiResult<T>> Answer<T>(string route, object? payload)
        {
            Calls.Add((route, payload));
            // The lambda's object is cast to T and wrapped as a success, so no call made through
            // this fake ever reports an API failure.
            return Task.FromResult(ApiResult<T>.Success((T?)answer(route, payload)));
        }

        /// <summary>
        /// Every interface member funnels into Answer. Id-based calls record the id string as the
        /// payload, and ExecuteGet records null.
        /// </summary>
        public Task<ApiResult<T>> ExecutePut<T>(string route, object obj, EHttpClientConfiguration c = EHttpClientConfiguration.Medium) => Answer<T>(route, obj);
        public Task<ApiResult<T>> ExecutePost<T>(string route, object obj, string contentType = "app/json", string responseContentType = "", string payloadContentType = "", EHttpClientConfiguration c = EHttpClientConfiguration.Medium, CancellationToken t = default) => Answer<T>(route, obj);
        public Task<ApiResult<T>> ExecuteGetWithObject<T>(string route, object obj, string responseContentType = "app/json", EHttpClientConfiguration c = EHttpClientConfiguration.Medium) => Answer<T>(route, obj);
        public Task<ApiResult<T>> ExecuteGet<T>(string route, string contentType = "app/json", EHttpClientConfiguration c = EHttpClientConfiguration.Medium, CancellationToken t = default) => Answer<T>(route, null);
        public Task<ApiResult<T>> ExecuteGetWithId<T>(string route, string id, string contentType = "app/json", EHttpClientConfiguration c = EHttpClientConfiguration.Medium, CancellationToken t = default) => Answer<T>(route, id);
        public Task<ApiResult<T>> ExecutePostWithId<T>(string route, string id, string contentType = "app/json", EHttpClientConfiguration c = EHttpClientConfiguration.Medium, CancellationToken t = default) => Answer<T>(route, id);
        public Task<ApiResult<bool>> ExecuteDelete(string route, string id, EHttpClientConfiguration c = EHttpClientConfiguration.Medium) => Answer<bool>(route, id);
        /// <summary>
        /// Records the request's Url as the route and the whole request as the payload.
        /// </summary>
        public Task<ApiResult<ApiResponse>> ExecuteApiRequest(ApiRequest request, EHttpClientConfiguration c = EHttpClientConfiguration.Medium, CancellationToken t = default) => Answer<ApiResponse>(request.Url, request);
    }

    [Fact]
    public void RateDiscountTakesAShareOfTheLineAndReopensAPaidOrder()
    {
        // Most dependencies are null, so these tests pass only while the discount and separation
        // paths stay clear of them.
        var store = new ConfigDataStore(null, null, null, NullLogger<ConfigDataStore>.Instance);
        var orders = new SalesOrderService(store, null, null, null, NullLogger<SalesOrderService>.Instance);
        var service = new SalesOrderDetailService(store, null, null, null, orders, null, null, null, null, null, null, null);
        var order = new OpSalesOrder(new SalesOrder { SalesOrderId = Guid.NewGuid(), CashInStatus = ECashInStatus.Paid });
        var line = new SalesOrderDetail { SalesOrderDetailId = Guid.NewGuid(), Qty = 2, UnitPrice = 10m, TaxRate = 0.1 };
        order.SalesOrderDetails.Add(line.SalesOrderDetailId, line);
        // Derived amounts are refreshed first, so the discount applies to a line of 2 × 10 = 20.
        service.RefreshProperties(line);

        // A rate of −0.1 on the 20 line gives a DiscountValue of −2 and a TotalDue of 18. The
        // order was Paid, and the new due is expected to move it back to Partial.
        service.SetSalesOrderDetailDiscount(-0.1, ESpecialOfferType.Rate, line, order);

        Assert.Equal(-2m, line.DiscountValue);
        Assert.Equal(18m, order.SalesOrder.TotalDue);
        Assert.Equal(ECashInStatus.Partial, order.SalesOrder.CashInStatus);
    }

    [Fact]
    public void AmountDiscountOnASetIsTakenOnceNotOncePerElement()
    {
        var store = new ConfigDataStore(null, null, null, NullLogger<ConfigDataStore>.Instance);
        var orders = new SalesOrderService(store, null, null, null, NullLogger<SalesOrderService>.Instance);
        var service = new SalesOrderDetailService(store, null, null, null, orders, null, null, null, null, null, null, null);
        var order = new OpSalesOrder(new SalesOrder { SalesOrderId = Guid.NewGuid() });
        // The set's own 10 plus two elements at 2 each make 14. The −3 amount is taken once,
        // leaving 11; taking it on every line would leave less.
        var set = new SalesOrderDetail { SalesOrderDetailId = Guid.NewGuid(), Qty = 1, UnitPrice = 10m, TaxRate = 0.1, ItemsCount = SalesOrderDetail.SetSetFlagToItemsCount(0) };
        // The elements hang off set.SalesOrderDetails and point back through
        // ParentSalesOrderDetailId. Only the set itself is entered in the order's dictionary.
        set.SalesOrderDetails = new[] { 2m, 2m }.Select(price => new SalesOrderDetail { SalesOrderDetailId = Guid.NewGuid(), ParentSalesOrderDetailId = set.SalesOrderDetailId, Qty = 1, UnitPrice = price, TaxRate = 0.1, ItemsCount = SalesOrderDetail.SetSetElementDetailFlagToItemsCount(0) }).ToArray();
        order.SalesOrderDetails.Add(set.SalesOrderDetailId, set);

        service.SetSalesOrderDetailDiscount(-3, ESpecialOfferType.Amount, set, order);

        Assert.Equal(11m, order.SalesOrder.TotalDue);
    }

    [Fact]
    public void SeparatingASetFreesElementsHeldOnlyByTheSet()
    {
        var store = new ConfigDataStore(null, null, null, NullLogger<ConfigDataStore>.Instance);
        var orders = new SalesOrderService(store, null, null, null, NullLogger<SalesOrderService>.Instance);
        var service = new SalesOrderDetailService(store, null, null, null, orders, null, null, null, null, null, null, null);
        var order = new OpSalesOrder(new SalesOrder { SalesOrderId = Guid.NewGuid() });
        var set = new SalesOrderDetail { SalesOrderDetailId = Guid.NewGuid(), Qty = 1, UnitPrice = 10m, TaxRate = 0.1, ItemsCount = SalesOrderDetail.SetSetFlagToItemsCount(0) };
        var element = new SalesOrderDetail { SalesOrderDetailId = Guid.NewGuid(), ParentSalesOrderDetailId = set.SalesOrderDetailId, Qty = 1, UnitPrice = 2m, TaxRate = 0.1, ItemsCount = SalesOrderDetail.SetSetElementDetailFlagToItemsCount(0) };
        set.SalesOrderDetails = new[] { element };
        order.SalesOrderDetails.Add(set.SalesOrderDetailId, set);

        // After separation the element must be the same instance, entered at the top level under
        // its own id with no parent. The due becomes the set's 10 plus the element's 2, which is
        // 12.
        service.SeparateSetOffline(set, order);

        Assert.Same(element, order.SalesOrderDetails[element.SalesOrderDetailId]);
        Assert.Null(element.ParentSalesOrderDetailId);
        Assert.Equal(12m, order.SalesOrder.TotalDue);
    }

    [Fact]
    public async Task SplitFlagsTheMonthsOrdersForPurgeAndSchedulesTheChecks()
    {
        // The lambda returns a split list holding the main database, one month to split, a count
        // of 12 flagged orders, no scheduled messages, and an echo of each posted message. Any
        // other route answers null.
        var server = new Server((route, payload) => route switch
        {
            "/DbSplit/GetDbSplits" => new[] { new DbSplit { IsMainDb = true } },
            "/DbSplit/SplitMonths" => new[] { new DbSplit() },
            "/SalesOrder/SetxFlagToSalesOrdersFromFilter" => 12,
            "/Message/ScheduledMessages" => Array.Empty<Message>(),
            "/Message/Message" => payload,
            _ => null,
        });
        var service = new DbSplitService(new DbSplitApiService(server), new MessageApiService(server), new SalesOrderApiService(server), new PosMachineApiService(server));

        // The months are January and March 2026. The flag filter is expected to end on 1 April,
        // the start of the month after the last one given.
        var result = await service.TriggerSplitAsync(new[] { new DateTime(2026, 1, 1), new DateTime(2026, 3, 1) }, "SERVER");

        Assert.True(result.IsSuccess);
        Assert.Equal(12, result.Data.SalesOrderToPurgeCount);
        // The payload is cast back to the request type, and its FlagToSet must be CheckPurge as an
        // int.
        var flag = (SetxFlagToSalesOrdersRequest)server.Calls.Single(c => c.Route == "/SalesOrder/SetxFlagToSalesOrdersFromFilter").Payload!;
        Assert.Equal((int)ESalesOrderFlags.CheckPurge, flag.FlagToSet);
        Assert.Equal(new DateTime(2026, 4, 1), flag.Filter.EndDate);
        // Exactly two messages are posted, CheckTrunk then CheckPurge, and the second is expected
        // to carry the earlier CreateDate.
        var tasks = server.Calls.Where(c => c.Route == "/Message/Message").Select(c => (Message)c.Payload!).ToList();
        Assert.Equal(new[] { "CheckTrunk", "CheckPurge" }, tasks.Select(m => m.Action));
        Assert.True(tasks[1].CreateDate < tasks[0].CreateDate);
    }

    [Fact]
    public async Task LoadedAppearancesGetTheCapacitiesOfTheNewSlots()
    {
        // Capacities are not stored: a loaded appearance starts from its slots' defaults, which
        // the load widens with the capacities added since.
        var server = new Server((route, payload) => null);
        // Every route answers null. Single() below also proves the load makes exactly one call,
        // keyed by the blob name.
        var blobs = new BlobDataService(null, new BlobDataApiService(server), null, null, NullLogger<BlobDataService>.Instance);

        var loaded = (await new KioskConfigBlobService(blobs, null, NullLogger<KioskConfigBlobService>.Instance).GetKioskAppearancesConfigAsync()).Layout1Appearance;

        Assert.Equal("KioskConfig_Appearances", server.Calls.Single().Payload);
        // Each check tests one flag with HasFlag, so a slot may carry more capacities than are
        // asserted.
        Assert.True(loaded.Order.PriceText.Capacity.HasFlag(UITextCapacity.All));
        Assert.True(loaded.Order.BottomPanel.Capacity.HasFlag(UIBorderCapacity.Shadow));
        Assert.True(loaded.Order.QuantityBadge.Text.Capacity.HasFlag(UITextCapacity.BadgeStyle));
        Assert.True(loaded.Cart.CustomizeLabel.Capacity.HasFlag(UITextCapacity.AccentColor));
    }
}
