/*
 * Checks that an abandon trace stays queued while the register refuses posts and goes out once it
 * answers. A fake file system gives MAUI app data a fresh temp folder. A fake register refuses or
 * records posts depending on IsUp. The real SalesOrderService and SalesOrderApiService sit between
 * the queue and that register. The test replays once while the register is away and once after it
 * is back, then checks what the register received.
 */
using System.Reflection;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Api.Universal;
using Brimera.Objects.Services.ApiServices;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Maui.Storage;
using SelvoLio.Services;
using Xunit;

namespace Brimera.Tests.App;

/// <summary>The abandon trace queue keeps a trace while the register is away and sends it once it is back.</summary>
public class AbandonTraceQueueTests
{
    /// <summary>App data in a folder of its own: net10.0 has no platform file system.</summary>
    private sealed class TempFileSystem : IFileSystem
    {
        /// <summary>
        /// Each instance gets a new GUID-named folder under the temp path, so one test's queued
        /// traces never show up in another's; AppDataDirectory returns this same folder.
        /// </summary>
        public string CacheDirectory { get; } = Path.Combine(Path.GetTempPath(), "abandon-" + Guid.NewGuid().ToString("N"));
        public string AppDataDirectory => CacheDirectory;
        /// <summary>
        /// There are no package files: opening one throws and the existence check answers false.
        /// </summary>
        public Task<Stream> OpenAppPackageFileAsync(string filename) => throw new FileNotFoundException(filename);
        public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(false);
    }

    /// <summary>The register: refuses every call while away, records what it receives once back.</summary>
    private sealed class Register : IUniversalApiService
    {
        /// <summary>
        /// Flipped by the test between the two replays to move the register from away to back.
        /// </summary>
        public bool IsUp { get; set; }
        public List<(string Route, object Payload)> Received { get; } = new();
        public DateTime ServerDateTimeNow => DateTime.Now;

        /// <summary>
        /// Only ExecutePost is implemented. Every other call throws NotSupportedException, so a
        /// path that reached one would fail the test. While away it returns a failure without
        /// recording anything; once up it records the route and payload.
        /// </summary>
        public Task<ApiResult<T>> ExecutePost<T>(string route, object obj, string contentType = "app/json", string responseContentType = "", string payloadContentType = "", EHttpClientConfiguration c = EHttpClientConfiguration.Medium, CancellationToken t = default)
        {
            if (!IsUp) return Task.FromResult(ApiResult<T>.Failure("register away"));
            Received.Add((route, obj));
            // The payload is echoed back cast to T, so a caller asking for an incompatible type
            // would get an InvalidCastException.
            return Task.FromResult(ApiResult<T>.Success((T)obj));
        }

        public Task<ApiResult<T>> ExecutePut<T>(string route, object obj, EHttpClientConfiguration c = EHttpClientConfiguration.Medium) => throw new NotSupportedException();
        public Task<ApiResult<T>> ExecuteGetWithObject<T>(string route, object obj, string responseContentType = "app/json", EHttpClientConfiguration c = EHttpClientConfiguration.Medium) => throw new NotSupportedException();
        public Task<ApiResult<T>> ExecuteGet<T>(string route, string contentType = "app/json", EHttpClientConfiguration c = EHttpClientConfiguration.Medium, CancellationToken t = default) => throw new NotSupportedException();
        public Task<ApiResult<T>> ExecuteGetWithId<T>(string route, string id, string contentType = "app/json", EHttpClientConfiguration c = EHttpClientConfiguration.Medium, CancellationToken t = default) => throw new NotSupportedException();
        public Task<ApiResult<T>> ExecutePostWithId<T>(string route, string id, string contentType = "app/json", EHttpClientConfiguration c = EHttpClientConfiguration.Medium, CancellationToken t = default) => throw new NotSupportedException();
        public Task<ApiResult<bool>> ExecuteDelete(string route, string id, EHttpClientConfiguration c = EHttpClientConfiguration.Medium) => throw new NotSupportedException();
        public Task<ApiResult<ApiResponse>> ExecuteApiRequest(ApiRequest request, EHttpClientConfiguration c = EHttpClientConfiguration.Medium, CancellationToken t = default) => throw new NotSupportedException();
    }

    [Fact]
    public async Task A_trace_waits_while_the_register_is_away_and_is_sent_once_it_is_back()
    {
        // Sets FileSystem.Current through the non-public static SetCurrent, first, before any
        // service is built; the ! asserts that the method was found.
        typeof(FileSystem).GetMethod("SetCurrent", BindingFlags.NonPublic | BindingFlags.Static)!
            .Invoke(null, [new TempFileSystem()]);
        var register = new Register();
        var orders = new SalesOrderService(null, new SalesOrderApiService(register), null, null, NullLogger<SalesOrderService>.Instance);
        var queue = new AbandonTraceQueue(orders, NullLogger<AbandonTraceQueue>.Instance);

        // Add answers true when it accepts the trace; the order carries nothing but a fresh id.
        Assert.True(queue.Add(new SalesOrderMobileObject { SalesOrder = new SalesOrder { SalesOrderId = Guid.NewGuid() } }));
        await queue.ReplayAsync();
        // The failed replay leaves the trace in place rather than dropping it.
        Assert.Equal(1, queue.Count);

        register.IsUp = true;
        await queue.ReplayAsync();

        // A successful replay empties the queue, and exactly one post reached the register.
        Assert.Equal(0, queue.Count);
        var (route, payload) = Assert.Single(register.Received);
        Assert.EndsWith("AbortEditSalesOrderMobileObject", route);
        // The payload reaching the register has a non-empty IdemPotentId, though the test's order
        // never set one.
        Assert.False(string.IsNullOrEmpty(((SalesOrderMobileObject)payload).IdemPotentId));
    }
}
