using Brimera.CarreWebComponents.BackOffice.Reports;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.Objects;
using Brimera.Objects.api.DTO;

namespace Brimera.CarreWebComponents.BackOffice.Stores
{
	/// <summary>
	/// Reads product-line stock on every site of the account, in parallel, reporting each change
	/// of a site through a callback rather than waiting for the slowest one. The number of
	/// concurrent reads is bounded.
	/// </summary>
	public sealed class MultiSiteStockReader
	{
		private readonly IBackOfficeStoreApi _StoreApi;
		private readonly int _MaxConcurrency;
		private readonly TimeSpan _SiteTimeout;
		private readonly Func<UserStore, string> _NameOf;

		public MultiSiteStockReader(
			IBackOfficeStoreApi storeApi,
			int maxConcurrency = 3,
			TimeSpan? siteTimeout = null,
			Func<UserStore, string>? nameOf = null)
		{
			_StoreApi = storeApi;
			// A zero or negative limit becomes 1 so the semaphore always admits a read.
			_MaxConcurrency = Math.Max(1, maxConcurrency);
			_SiteTimeout = siteTimeout ?? MultiSiteReportRunner.DefaultSiteTimeout;
			_NameOf = nameOf ?? StoreNames.Of;
		}

		/// <summary>
		/// Reads every store, returning the reads in store order once all attempts are done,
		/// while calling <paramref name="onChanged"/> every time a store moves - first to
		/// <see cref="StockSiteState.Running"/> and then to its final state.
		/// </summary>
		/// <remarks>
		/// <paramref name="onChanged"/> is the only view of progress : the returned list is
		/// what you get when everything has settled.
		/// </remarks>
		public async Task<IReadOnlyList<StockSiteRead>> RunAsync(
			IReadOnlyList<UserStore> stores,
			Action<StockSiteRead> onChanged,
			CancellationToken cancellationToken = default)
		{
			// Apply runs from concurrent tasks; the lock keeps each write and its callback
			// together and calls onChanged one at a time.
			object gate = new();
			StockSiteRead[] reads = new StockSiteRead[stores.Count];

			void Apply(int index, StockSiteRead read)
			{
				lock (gate)
				{
					reads[index] = read;
					onChanged(read);
				}
			}

			List<int> runnable = new();
			for (int index = 0; index < stores.Count; index++)
			{
				// Every store is reported once up front, so the caller sees the whole list before
				// any read starts. Offline stores end here as unavailable.
				Apply(index, Of(stores[index], stores[index].Online
					? StockSiteState.Queued
					: StockSiteState.Unavailable));

				if (stores[index].Online)
				{
					runnable.Add(index);
				}
			}

			if (runnable.Count == 0)
			{
				return reads;
			}

			// Read the first store on its own before the parallel requests.
			await ReadAndApply(runnable[0]);

			SemaphoreSlim semaphore = new(_MaxConcurrency);
			try
			{
				await Task.WhenAll(runnable.Skip(1).Select(async index =>
				{
					// CancellationToken.None keeps every queued task waiting; a cancelled run is
					// then marked failed per store by ReadAndApply instead of throwing out of
					// WhenAll.
					await semaphore.WaitAsync(CancellationToken.None);
					try { await ReadAndApply(index); }
					finally { semaphore.Release(); }
				}));
			}
			finally
			{
				semaphore.Dispose();
			}

			return reads;

			async Task ReadAndApply(int index)
			{
				UserStore store = stores[index];
				// Checked only before starting, so a store already running ends through
				// ReadSiteAsync instead.
				if (cancellationToken.IsCancellationRequested)
				{
					Apply(index, Of(store, StockSiteState.Failed, reason: "canceled"));
					return;
				}

				Apply(index, Of(store, StockSiteState.Running));
				Apply(index, await ReadSiteAsync(store, cancellationToken));
			}
		}

		/// <summary>
		/// Reads one store within the per-site timeout. A timeout, a cancellation or an error
		/// gives a failed read rather than an exception.
		/// </summary>
		private async Task<StockSiteRead> ReadSiteAsync(UserStore store, CancellationToken cancellationToken)
		{
			using CancellationTokenSource timeout = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
			// The linked source fires on either the caller's token or the per-site timeout; the
			// catch below tells them apart by the caller's token.
			timeout.CancelAfter(_SiteTimeout);

			try
			{
				ReadOnlyUniversalApi client = new(_StoreApi.ForStore(store));
				var result = await client.ExecuteGetWithObject<ProductLineResult>("/Product/ProductLines", new ProductFilters())
					.WaitAsync(timeout.Token);

				if (result is { IsSuccess: true, Data: { } data })
				{
					// A missing list reads as an empty one.
					return Of(store, StockSiteState.Done, data.ProductLines ?? Array.Empty<ProductLine>());
				}

				// A failure without a message gives an empty reason.
				return Of(store, StockSiteState.Failed, reason: result?.ErrorMessage ?? string.Empty);
			}
			catch (OperationCanceledException)
			{
				return Of(store, StockSiteState.Failed,
					reason: cancellationToken.IsCancellationRequested ? "canceled" : "timeout");
			}
			catch (Exception exception)
			{
				return Of(store, StockSiteState.Failed, reason: exception.Message);
			}
		}

		private StockSiteRead Of(UserStore store, StockSiteState state,
			IReadOnlyList<ProductLine>? lines = null, string? reason = null)
			=> new(store.PosId, _NameOf(store), store.Info?.GroupName, state, lines, reason);
	}
}
