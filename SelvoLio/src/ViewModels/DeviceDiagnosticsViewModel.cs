/*
 * Samples device and process metrics once per second while the page is visible and exposes them as
 * display strings. OnAppearing starts a dispatcher timer whose ticks call Refresh, and
 * OnDisappearing stops it. Each refresh replaces Snapshot, which raises change notifications for
 * every derived text property, and raises the running peak of process memory. The
 * garbage-collection command runs a collection through the metrics service, records the time, then
 * refreshes at once so its effect shows.
 */
using System;
using System.Threading.Tasks;
using SelvoLio.Services;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Dispatching;

namespace SelvoLio.ViewModels;

public partial class DeviceDiagnosticsViewModel : BaseBusinessPageViewModel
{
    /// <summary>
    /// Divisor that converts bytes to mebibytes for display.
    /// </summary>
    private const double MegaByte = 1024.0 * 1024.0;

    private readonly IDeviceMetricsService _DeviceMetricsService;

    private readonly IDispatcher _Dispatcher;

    private IDispatcherTimer _Timer;


    public DeviceDiagnosticsViewModel(ViewModelService viewModelService, IDeviceMetricsService deviceMetricsService, IDispatcher dispatcher) : base(viewModelService)
    {
        _DeviceMetricsService = deviceMetricsService;
        _Dispatcher = dispatcher;
    }


    /// <summary>
    /// Assigning a new snapshot notifies each formatted property below, so bindings reread them all
    /// from one assignment.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(Cpu))]
    [NotifyPropertyChangedFor(nameof(DeviceTotalMemory))]
    [NotifyPropertyChangedFor(nameof(DeviceAvailableMemory))]
    [NotifyPropertyChangedFor(nameof(DeviceUsedMemory))]
    [NotifyPropertyChangedFor(nameof(ProcessMemory))]
    [NotifyPropertyChangedFor(nameof(ManagedHeap))]
    [NotifyPropertyChangedFor(nameof(WebViewMemory))]
    [NotifyPropertyChangedFor(nameof(WebViewHint))]
    private DeviceMetricsSnapshot snapshot;

    /// <summary>
    /// Highest process memory seen across refreshes; it starts at zero and is never reset, even
    /// when the page disappears and reappears.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(PeakProcessMemoryText))]
    private long peakProcessMemory;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(LastGarbageCollection))]
    private DateTime? lastGarbageCollectionAt;


    public string Cpu => Snapshot is not null ? $"{Snapshot.CpuPercent:F0} % ({Snapshot.ProcessorCount} cœurs)" : "N/A";

    public string DeviceTotalMemory => FormatMb(Snapshot?.DeviceTotalMemory);

    public string DeviceAvailableMemory => FormatMb(Snapshot?.DeviceAvailableMemory);

    /// <summary>
    /// Computed only when available memory is positive, so a zero reading shows "N/A" rather than
    /// the full total.
    /// </summary>
    public string DeviceUsedMemory => Snapshot is { DeviceAvailableMemory: > 0 } s ? FormatMb(s.DeviceTotalMemory - s.DeviceAvailableMemory) : "N/A";

    public string ProcessMemory => FormatMb(Snapshot?.ProcessMemory);

    public string PeakProcessMemoryText => FormatMb(PeakProcessMemory);

    public string ManagedHeap => FormatMb(Snapshot?.ManagedHeap);

    public string WebViewMemory => Snapshot?.WebViewMemory is { } bytes ? FormatMb(bytes) : "N/A";

    public string WebViewHint => Snapshot?.WebViewMemory is null
        ? "Process de rendu isolé : adb shell dumpsys meminfo <package>"
        : "Toutes les instances WebView2 de la machine";

    public string LastGarbageCollection => LastGarbageCollectionAt is { } at ? $"Dernière collecte : {at:HH:mm:ss}" : string.Empty;


    /// <summary>
    /// Zero, negative and null all yield "N/A"; for example 1572864 bytes divides to 1.5 and
    /// renders "1.5 Mo".
    /// </summary>
    private static string FormatMb(long? bytes)
    {
        return bytes is > 0 ? $"{bytes / MegaByte:F1} Mo" : "N/A";
    }

    public override void OnAppearing()
    {
        base.OnAppearing();
        // The timer is created once and reused; removing OnTick before adding it keeps repeated
        // appearances from stacking handlers that would refresh several times per tick.
        _Timer ??= _Dispatcher.CreateTimer();
        _Timer.Interval = TimeSpan.FromSeconds(1);
        _Timer.Tick -= OnTick;
        _Timer.Tick += OnTick;
        _Timer.Start();
        // Refreshing here fills the page without waiting for the first tick.
        Refresh();
    }

    public override void OnDisappearing()
    {
        base.OnDisappearing();
        _Timer?.Stop();
    }

    private void OnTick(object sender, EventArgs e)
    {
        Refresh();
    }

    #region Commands

    [RelayCommand]
    private void Refresh()
    {
        Snapshot = _DeviceMetricsService.Read();
        PeakProcessMemory = Math.Max(PeakProcessMemory, Snapshot.ProcessMemory);
    }

    [RelayCommand]
    private void CollectGarbage()
    {
        _DeviceMetricsService.CollectGarbage();
        LastGarbageCollectionAt = DateTime.Now;
        Refresh();
    }

    [RelayCommand]
    private async Task GoBackward()
    {
        await ViewModelService.GoBackwardAsync();
    }

    #endregion Commands


}
