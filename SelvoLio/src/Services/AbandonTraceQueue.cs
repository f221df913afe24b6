using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Logging;

namespace SelvoLio.Services
{
    /// <summary>
    /// File locale des traces d'abandon d'une sélection de commande (feature abandon-trace-queue) :
    /// la file garde la trace jusqu'à ce que la caisse du site l'ait reçue.
    /// </summary>
    public sealed class AbandonTraceQueue
	{
		/// <summary>
		/// Also the key checked against the register version in IsSupported. The register must
		/// support this code before traces are queued.
		/// </summary>
		public const string FeatureCode = "abandon-trace-queue";

		// Deux échecs consécutifs stoppent le rejeu jusqu'au prochain tick.
		private const int MaxConsecutiveFailures = 2;

		private readonly SalesOrderService _SalesOrderService;
		private readonly ILogger<AbandonTraceQueue> _Logger;
		private readonly SemaphoreSlim _ReplayLock = new(1, 1);
		private readonly object _TimerLock = new();
		private System.Threading.Timer? _Timer;

		public AbandonTraceQueue(SalesOrderService salesOrderService, ILogger<AbandonTraceQueue> logger)
		{
			_SalesOrderService = salesOrderService;
			_Logger = logger;
		}

		private static readonly string S_Root = Path.Combine(FileSystem.AppDataDirectory, "SalesDocuments", "queue-abandon");
		private static readonly TimeSpan S_ReplayInterval = TimeSpan.FromSeconds(30);

		/// <summary>La caisse sait enregistrer un abandon.</summary>
		public static bool IsSupported
			=> RenriLiaVersion.Supports(SystemConfig.RenriLiaVersion, FeatureCode);

		/// <summary>Traces en attente d'acheminement vers la caisse.</summary>
		public int Count
			=> Directory.Exists(S_Root) ? Directory.EnumerateFiles(S_Root, "*.json").Count() : 0;

		/// <summary>
		/// Met la trace en file d'attente et arme le rejeu. Retourne false quand
		/// l'écriture locale est impossible.
		/// </summary>
		public bool Add(SalesOrderMobileObject trace)
		{
			// Any failure, whether in pruning, directory creation or writing, is logged and turned
			// into false, so the caller never sees an exception.
			try
			{
				// Clé d'idempotence propre à l'abandon.
				trace.IdemPotentId = Guid.NewGuid().ToString();
				// A fresh key per call means adding the same selection twice queues two separate
				// traces, each written under its own file name.
				trace.OriginalDate = DateTime.Now;

				Directory.CreateDirectory(S_Root);
				// Pruning runs before the write, so the new trace is never pruned in the same
				// call.
				Prune();
				Write(new AbandonTraceItem
				{
					CreatedAt = DateTimeOffset.Now,
					EstablishmentCode = BusinessContext.Current.BusinessEntityBrimeraCode,
					Trace = trace
				});
				// Arms the timer only if it is not already running, so repeated adds share one
				// timer.
				EnsureTimer();
				return true;
			}
			catch (Exception ex)
			{
				_Logger.LogError(ex, "Trace d'abandon : mise en file impossible");
				return false;
			}
		}

		/// <summary>
		/// Rejoue les traces en attente vers la caisse (AbortEditSalesOrderApiAsync).
		/// </summary>
		public async Task ReplayAsync()
		{
			// Un seul acheminement à la fois : le verrou évite les envois doublés.
			if (!await _ReplayLock.WaitAsync(0)) return;
			try
			{
				var failures = 0;
				// ReadAll sorts by CreatedAt, so the oldest traces are sent first.
				foreach (var (path, item) in ReadAll())
				{
					// Traces from another site are skipped without touching the failure counter.
					if (!BelongsToCurrentEstablishment(item)) continue;
					ApiResult<SalesOrderMobileObject> result;
					try
					{
						result = await _SalesOrderService.AbortEditSalesOrderApiAsync(item.Trace);
						if (result.IsSuccess)
						{
							File.Delete(path);
							// Only consecutive failures count, so a success clears the run. For
							// example, fail, succeed, fail continues the loop; fail, fail stops
							// it.
							failures = 0;
							continue;
						}
						_Logger.LogWarning("Trace d'abandon {TraceId} : la caisse ne l'a pas enregistrée ({Error})", item.Trace.IdemPotentId, result.ErrorMessage);
					}
					catch (Exception ex)
					{
						_Logger.LogWarning(ex, "Trace d'abandon {TraceId} : envoi impossible", item.Trace.IdemPotentId);
					}
					// Remaining traces wait for the next tick rather than being sent during an
					// outage.
					if (++failures >= MaxConsecutiveFailures) break;
				}
			}
			finally
			{
				_ReplayLock.Release();
				// Runs even after an early break or exception. It disposes the timer once the
				// directory holds no .json file and keeps it alive otherwise.
				EnsureTimer();
			}
		}

		/// <summary>
		/// Borne la file : au-delà de soixante jours une trace est retirée, et la file garde
		/// au plus deux cents traces. Retrait définitif.
		/// </summary>
		private void Prune()
		{
			const int maxAgeDays = 60;
			const int maxCount = 200;

			var traces = ReadAll();
			// Age is measured from CreatedAt, the time the trace was queued.
			var limit = DateTimeOffset.Now.AddDays(-maxAgeDays);
			foreach (var (path, item) in traces.Where(it => it.Item2.CreatedAt < limit))
			{
				File.Delete(path);
				_Logger.LogWarning("Trace d'abandon {TraceId} retirée de la file : plus de {Days} jours sans que la caisse la reçoive", item.Trace.IdemPotentId, maxAgeDays);
			}
			// Le débordement sacrifie les plus anciennes (ReadAll les trie par date) :
			// une place reste pour la nouvelle trace.
			var recent = traces.Where(it => it.Item2.CreatedAt >= limit).ToList();
			// Keeps at most maxCount - 1 recent traces so the trace being added brings the total
			// to maxCount. For example, 250 recent traces lead to 250 - 199 = 51 deleted, leaving
			// 199 plus the new one, which makes 200.
			foreach (var (path, item) in recent.Take(Math.Max(0, recent.Count - (maxCount - 1))))
			{
				File.Delete(path);
				_Logger.LogWarning("Trace d'abandon {TraceId} retirée de la file : {Max} traces en attente au plus", item.Trace.IdemPotentId, maxCount);
			}
		}

		private void EnsureTimer()
		{
			lock (_TimerLock)
			{
				// Count includes every .json file, those of other sites as well.
				if (Count == 0)
				{
					_Timer?.Dispose();
					_Timer = null;
					return;
				}
				// Fire-and-forget callback. Overlapping ticks return early on _ReplayLock.
				_Timer ??= new System.Threading.Timer(
					_ => { _ = ReplayAsync(); },
					null,
					S_ReplayInterval,
					S_ReplayInterval);
			}
		}

		/// <summary>
		/// Feature établissement (flotte multi-restaurants) : une trace reste en file sur le
		/// site d'origine, sans consommer une ligne de vie.
		/// </summary>
		private static bool BelongsToCurrentEstablishment(AbandonTraceItem item)
		{
			// Traces with no site code are replayed on any site.
			if (string.IsNullOrWhiteSpace(item.EstablishmentCode)) return true;
			var current = BusinessContext.Current.BusinessEntityBrimeraCode;
			// When the terminal has no current site, only traces without a code pass.
			return !string.IsNullOrWhiteSpace(current) && string.Equals(item.EstablishmentCode, current, StringComparison.OrdinalIgnoreCase);
		}

		private static List<(string Path, AbandonTraceItem Item)> ReadAll()
		{
			if (!Directory.Exists(S_Root)) return [];
			return [.. Directory.EnumerateFiles(S_Root, "*.json")
				.Select(path =>
				{
					// Unreadable or partly written files are dropped from the list but stay on
					// disk.
					try { return (Path: path, Item: ObjectHelper.DeserializeObject<AbandonTraceItem>(File.ReadAllText(path), false)!); }
					catch { return (Path: path, Item: null!); }
				})
				.Where(it => it.Item is not null)
				.OrderBy(it => it.Item.CreatedAt)];
		}

		private static void Write(AbandonTraceItem item)
		{
			var path = Path.Combine(S_Root, item.Trace.IdemPotentId + ".json");
			var tempPath = path + ".tmp";
			// Writing to .tmp and then moving means a reader never sees a half-written .json file.
			// Leftover .tmp files are ignored by the "*.json" filter.
			File.WriteAllText(tempPath, ObjectHelper.SerializeObject(item, false));
			File.Move(tempPath, path, overwrite: true);
		}
	}
}
