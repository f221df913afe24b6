namespace SelvoLio.Services;

/// <summary>
/// Instantané immuable des ressources de l'appareil et du process.
/// </summary>
public record DeviceMetricsSnapshot(
    double CpuPercent,
    int ProcessorCount,
    long DeviceTotalMemory,
    long DeviceAvailableMemory,
    long ProcessMemory,
    long ManagedHeap,
    long? WebViewMemory);
