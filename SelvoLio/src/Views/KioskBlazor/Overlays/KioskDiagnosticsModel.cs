/*
 * Reads device metrics through IDeviceMetricsService once at construction and then once per
 * second, keeping the latest snapshot and the highest process memory seen. Display properties
 * format snapshot values as megabyte strings, or "N/A" when a value is missing or not positive.
 * CollectGarbage asks the service to collect, records the local time, and reads again at once.
 * Cancel cancels the refresh token before completing, which ends the timer loop.
 */
using SelvoLio.Services;

namespace SelvoLio.Views.KioskBlazor.Overlays;

/// <summary>
/// Modèle de l'overlay diagnostics mémoire/CPU. Lecture à l'ouverture, après un GC,
/// puis chaque seconde tant que l'overlay est ouvert.
/// </summary>
public sealed class KioskDiagnosticsModel : KioskOverlayModel<bool>, ICancellableOverlay
{
	private readonly IDeviceMetricsService _Metrics;
	private readonly CancellationTokenSource _Refresh = new();

	public KioskDiagnosticsModel(IDeviceMetricsService metrics)
	{
		_Metrics = metrics;
		Refresh();
		// Not awaited: the loop keeps running after the constructor returns, until _Refresh is
		// cancelled.
		RefreshEverySecondAsync(_Refresh.Token);
	}

	public DeviceMetricsSnapshot? Snapshot { get; private set; }

	/// <summary>Plus haut WorkingSet du process observé, depuis l'ouverture.</summary>
	public long PeakProcessMemory { get; private set; }

	public DateTime? LastGarbageCollectionAt { get; private set; }

	public string Cpu => Snapshot is null
		? "N/A"
		: $"{Snapshot.CpuPercent:F0} % ({Snapshot.ProcessorCount} cœurs)";

	public string DeviceTotalMemory => FormatMb(Snapshot?.DeviceTotalMemory);

	public string DeviceAvailableMemory => FormatMb(Snapshot?.DeviceAvailableMemory);

	/// <summary>
	/// Example: total 8 GiB and available 2 GiB give "6144.0 Mo". When available is zero or the
	/// snapshot is null, the result is "N/A".
	/// </summary>
	public string DeviceUsedMemory =>
		Snapshot is { DeviceAvailableMemory: > 0 }
			? FormatMb(Snapshot.DeviceTotalMemory - Snapshot.DeviceAvailableMemory)
			: "N/A";

	public string ProcessMemory => FormatMb(Snapshot?.ProcessMemory);

	public string PeakProcessMemoryText => FormatMb(PeakProcessMemory);

	public string ManagedHeap => FormatMb(Snapshot?.ManagedHeap);

	/// <summary>
	/// Mémoire des instances WebView2
	/// (cf. <see cref="DeviceMetricsSnapshot.WebViewMemory"/>).
	/// </summary>
	public string WebViewMemory => FormatMb(Snapshot?.WebViewMemory) is var f && f != "N/A" ? f : "N/A";

	/// <summary>Ligne d'aide affichée sous la mémoire WebView2.</summary>
	public string WebViewHint => Snapshot?.WebViewMemory is not null
		? "Toutes les instances WebView2 de la machine"
		: "Process de rendu isolé : adb shell dumpsys meminfo <package>";

	public string? LastGarbageCollection => LastGarbageCollectionAt is { } gcAt
		? $"Dernière collecte : {gcAt:HH:mm:ss}"
		: null;

	/// <summary>
	/// Example: 1572864 bytes / 1048576 = 1.5, giving "1.5 Mo"; the decimal separator follows the
	/// current culture.
	/// </summary>
	private static string FormatMb(long? bytes) =>
		bytes is null or <= 0 ? "N/A" : $"{bytes / MegaByte:F1} Mo";

	public void CollectGarbage()
	{
		_Metrics.CollectGarbage();
		LastGarbageCollectionAt = DateTime.Now;
		Refresh();
	}

	public void Cancel()
	{
		_Refresh.Cancel();
		Complete(true);
	}

	private void Refresh()
	{
		Snapshot = _Metrics.Read();
		// The peak starts at 0 and only grows, so it keeps the highest value from any read since
		// the overlay opened.
		PeakProcessMemory = Math.Max(PeakProcessMemory, Snapshot.ProcessMemory);
		NotifyChanged();
	}

	private async Task RefreshEverySecondAsync(CancellationToken cancellationToken)
	{
		using PeriodicTimer timer = new(TimeSpan.FromSeconds(1));

		try
		{
			// When the token is cancelled, WaitForNextTickAsync throws OperationCanceledException,
			// which the empty catch swallows to end the loop quietly.
			while (await timer.WaitForNextTickAsync(cancellationToken))
			{
				Refresh();
			}
		}
		catch (OperationCanceledException)
		{
		}
	}

	private const double MegaByte = 1024.0 * 1024.0;
}
