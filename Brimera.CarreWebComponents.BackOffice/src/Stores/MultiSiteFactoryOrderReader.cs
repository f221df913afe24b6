/*
 * Reads planned sales orders from several stores and reports each store's progress. Every store
 * gets a FactorySiteRead slot in input order. Offline stores are marked Offline and never read.
 * The first online store is read alone, then the remaining ones run with at most _MaxConcurrency
 * reads at once. Every state change goes through one locked Set, which renames the read and calls
 * onChanged. ReadSiteAsync turns a version check failure, a timeout, a cancellation, an API
 * failure or an exception into a Failed read instead of throwing, so one store cannot stop the
 * others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Brimera.CarreWebComponents.BackOffice.Reports;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.Objects;
using Brimera.Objects.api.DTO;
using Brimera.TechnicalServices;

namespace Brimera.CarreWebComponents.BackOffice.Stores
{
    /// <summary>
    /// Multi-site fan-out of the factory orders report: one read per online
    /// site, the first one alone then the others with limited concurrency,
    /// isolated failures, progress reported per site.
    /// </summary>
    public sealed class MultiSiteFactoryOrderReader
    {
        readonly IBackOfficeStoreApi _StoreApi;
        readonly int _MaxConcurrency;
        readonly TimeSpan _SiteTimeout;
        readonly Func<UserStore, string> _NameOf;

        public MultiSiteFactoryOrderReader(IBackOfficeStoreApi storeApi, int maxConcurrency = 3, TimeSpan? siteTimeout = null, Func<UserStore, string>? nameOf = null)
        {
            _StoreApi = storeApi;
            // Zero or negative values are raised to 1, because the semaphore below needs at least
            // one slot.
            _MaxConcurrency = Math.Max(1, maxConcurrency);
            _SiteTimeout = siteTimeout ?? MultiSiteReportRunner.DefaultSiteTimeout;
            _NameOf = nameOf ?? FactorySiteRead.CaisseName;
        }

        public async Task<IReadOnlyList<FactorySiteRead>> RunAsync(IReadOnlyList<UserStore> stores, DateTime beginIncluded, DateTime endExcluded, string supplierName, Action<FactorySiteRead> onChanged, CancellationToken cancellationToken = default)
        {
            // Results are stored by store index, so the returned array follows the input order
            // whatever the order in which reads finish.
            FactorySiteRead[] reads = new FactorySiteRead[stores.Count];
            object gate = new();
            for (int index = 0; index < stores.Count; index++)
            {
                // Every store is reported as Pending or Offline before any read begins.
                Set(index, new FactorySiteRead(stores[index], stores[index].Online ? FactorySiteState.Pending : FactorySiteState.Offline, null, null));
            }
            List<int> runnable = new();
            for (int index = 0; index < stores.Count; index++)
            {
                if (stores[index].Online)
                {
                    runnable.Add(index);
                }
            }
            if (runnable.Count > 0)
            {
                // Awaited on its own, before the semaphore-limited batch starts.
                await ExecuteAsync(runnable[0]);
                using SemaphoreSlim semaphore = new(_MaxConcurrency);
                await Task.WhenAll(runnable.Skip(1).Select(async index =>
                {
                    // Waiting ignores cancellation, so every queued store still reaches
                    // ExecuteAsync. There it is recorded as Failed "canceled" rather than left
                    // Pending.
                    await semaphore.WaitAsync(CancellationToken.None);
                    try
                    {
                        await ExecuteAsync(index);
                    }
                    finally
                    {
                        semaphore.Release();
                    }
                }));
            }
            return reads;

            void Set(int index, FactorySiteRead read)
            {
                // The lock serializes array writes and onChanged calls from concurrent reads. The
                // Name is always replaced by _NameOf.
                lock (gate)
                {
                    reads[index] = read with { Name = _NameOf(read.Store) };
                    onChanged(reads[index]);
                }
            }

            async Task ExecuteAsync(int index)
            {
                UserStore store = stores[index];
                if (cancellationToken.IsCancellationRequested)
                {
                    Set(index, new FactorySiteRead(store, FactorySiteState.Failed, null, "canceled"));
                    return;
                }
                // Running is reported before the network call, and the final read replaces it
                // afterwards.
                Set(index, new FactorySiteRead(store, FactorySiteState.Running, null, null));
                FactorySiteRead read = await ReadSiteAsync(store, FactoryOrders.Filter(beginIncluded, endExcluded, supplierName), cancellationToken);
                Set(index, read);
            }
        }

        async Task<FactorySiteRead> ReadSiteAsync(UserStore store, PlanifiedSalesOrderFilter filter, CancellationToken cancellationToken)
        {
            // Stores with a null or empty version skip the check. A version that parses is
            // compared as a Version, and one that does not parse is compared ordinally as a
            // string. A store below MinimumVersion fails without being called.
            if (!string.IsNullOrEmpty(store.Version) && (Version.TryParse(store.Version, out Version? version) ? version < Version.Parse(FactoryOrders.MinimumVersion) : string.CompareOrdinal(store.Version, FactoryOrders.MinimumVersion) < 0))
            {
                return new FactorySiteRead(store, FactorySiteState.Failed, null, "version " + store.Version);
            }
            using CancellationTokenSource timeout = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            timeout.CancelAfter(_SiteTimeout);
            try
            {
                ReadOnlyUniversalApi universal = new(_StoreApi.ForStore(store));
                // WaitAsync only stops waiting when the linked token fires, whether from the
                // timeout or from the caller.
                ApiResult<PlanifiedSalesOrderDocumentResult> result = await universal.ExecuteGetWithObject<PlanifiedSalesOrderDocumentResult>("/PlanifiedSalesOrderDocument/PlanifiedSalesOrderDocuments", filter).WaitAsync(timeout.Token);
                if (result is null || !result.IsSuccess || result.Data is null)
                {
                    return new FactorySiteRead(store, FactorySiteState.Failed, null, result?.ErrorMessage ?? string.Empty);
                }
                // Documents without a SalesOrder are dropped here, and a null list becomes an
                // empty array.
                return new FactorySiteRead(store, FactorySiteState.Done, (result.Data.PlanifiedSalesOrderDocuments ?? new List<PlanifiedSalesOrderDocument>()).Where(document => document.SalesOrder is not null).ToArray(), null);
            }
            catch (OperationCanceledException)
            {
                // Checking the caller's token tells a real cancellation apart from this read's own
                // timeout.
                return new FactorySiteRead(store, FactorySiteState.Failed, null, cancellationToken.IsCancellationRequested ? "canceled" : "timeout");
            }
            catch (Exception ex)
            {
                return new FactorySiteRead(store, FactorySiteState.Failed, null, ex.Message);
            }
        }
    }
}
