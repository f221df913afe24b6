using System.Diagnostics;
using System.Runtime.InteropServices;

namespace SelvoLio.Services;

/// <summary>Lit les mesures de charge du processus et de l'appareil.</summary>
/// <remarks>Implémentation Windows de <see cref="IDeviceMetricsService"/>.</remarks>
public class DeviceMetricsService : IDeviceMetricsService
{
    /// <summary>Temps CPU consommé à la lecture précédente, soustrait pour obtenir le delta.</summary>
    private TimeSpan _LastCpuTime;

    /// <summary>Horodatage UTC de la lecture précédente, base du pourcentage.</summary>
    private DateTime _LastCpuReadUtc;

    /// <summary>Lit le % CPU du processus, la mémoire disponible et les compteurs GC.</summary>
    /// <returns>Instantané des mesures courantes.</returns>
    public DeviceMetricsSnapshot Read()
    {
        var process = Process.GetCurrentProcess();
        var (availableBytes, totalBytes) = ReadDeviceMemory();
        return new DeviceMetricsSnapshot(
            CpuPercent: ReadCpuPercent(process),
            ProcessorCount: Environment.ProcessorCount,
            DeviceAvailableMemory: availableBytes,
            DeviceTotalMemory: totalBytes,
            ProcessMemory: ReadProcessMemory(process),
            ManagedHeap: GC.GetTotalMemory(forceFullCollection: false),
            WebViewMemory: ReadWebViewMemory());
    }

    /// <summary>Déclenche un GC complet pour libérer la mémoire gérée.</summary>
    /// <remarks>Deux collectes encadrent l'attente des finaliseurs, le temps de récupérer les objets finalisés.</remarks>
    public void CollectGarbage()
    {
        // The second collection reclaims objects whose finalizers ran during the wait.
        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();
    }

    /// <summary>Pourcentage CPU du processus entre deux lectures.</summary>
    /// <param name="process">Processus mesuré.</param>
    /// <returns>Pourcentage rapporté à l'ensemble des cœurs, 0 à la première lecture.</returns>
    private double ReadCpuPercent(Process process)
    {
        var now = DateTime.UtcNow;
        var cpuTime = process.TotalProcessorTime;
        // On the first call _LastCpuReadUtc is still default, and the percentage is 0.
        var elapsed = now - _LastCpuReadUtc;
        // For example, 2000 ms of CPU over 1000 ms on 4 cores gives 2000 / 1000 / 4 × 100 = 50 %.
        var percent = _LastCpuReadUtc == default || elapsed <= TimeSpan.Zero
            ? 0
            : (cpuTime - _LastCpuTime).TotalMilliseconds / elapsed.TotalMilliseconds / Environment.ProcessorCount * 100;
        // L'échantillonnage couvre l'ensemble des threads du processus, la
        // borne garde l'indicateur dans sa plage lisible.
        _LastCpuTime = cpuTime;
        _LastCpuReadUtc = now;
        // The clamp keeps the value in 0 to 100, including after a clock jump.
        return Math.Clamp(percent, 0, 100);
    }

    /// <summary>Mémoire physique disponible et totale de l'appareil.</summary>
    /// <returns>Disponible et total en octets, paire de zéros si la lecture échoue.</returns>
    private static (long AvailableBytes, long TotalBytes) ReadDeviceMemory()
    {
        // Length must hold the structure size before the call, or the call fails.
        var status = new MemoryStatusEx { Length = (uint)Marshal.SizeOf<MemoryStatusEx>() };
        // On failure both values are 0, which callers should read as unknown rather than as empty
        // memory.
        if (!GlobalMemoryStatusEx(ref status))
            return (0, 0);
        return ((long)status.AvailPhys, (long)status.TotalPhys);
    }

    /// <summary>Working set du processus, repère de pression mémoire.</summary>
    /// <param name="process">Processus mesuré.</param>
    /// <returns>Working set en octets.</returns>
    private static long ReadProcessMemory(Process process)
    {
        return process.WorkingSet64;
    }

    /// <summary>Working set cumulé des processus WebView2, ou null inconnu.</summary>
    /// <returns>Total en octets, null si l'énumération refuse.</returns>
    private static long? ReadWebViewMemory()
    {
        // The total is the sum of all msedgewebview2 processes on the machine, not only the ones
        // belonging to this application.
        try
        {
            // WebView2 fait tourner ses processus sous leur nom, le classement
            // ne distingue pas le navigateur, le GPU, les renderers et les
            // utilitaires, d'où l'addition de l'ensemble.
            return Process.GetProcessesByName("msedgewebview2").Sum(p => p.WorkingSet64);
        }
        catch
        {
            // Windows refuse l'accès aux processus d'un autre niveau de
            // protection, la mesure est inconnue mais pas fausse.
            return null;
        }
    }

    /// <summary>Structure de sortie de GlobalMemoryStatusEx.</summary>
    private struct MemoryStatusEx
    {
        /// <summary>Taille de la structure, renseignée par l'appelant.</summary>
        public uint Length;
        /// <summary>Pourcentage d'occupation de la mémoire physique, non lu ici.</summary>
        public uint MemoryLoad;
        /// <summary>Mémoire physique totale en octets.</summary>
        public ulong TotalPhys;
        /// <summary>Mémoire physique disponible en octets.</summary>
        public ulong AvailPhys;
        /// <summary>Taille du fichier d'échange, non lue ici.</summary>
        public ulong TotalPageFile;
        /// <summary>Fichier d'échange disponible, non lu ici.</summary>
        public ulong AvailPageFile;
        /// <summary>Espace d'adressage utilisateur, non lu ici.</summary>
        public ulong TotalVirtual;
        /// <summary>Espace d'adressage disponible, non lu ici.</summary>
        public ulong AvailVirtual;
        /// <summary>Réservé, toujours zéro.</summary>
        public ulong AvailExtendedVirtual;
    }

    /// <summary>Lit l'état de la mémoire physique de l'appareil Windows.</summary>
    /// <returns>Vrai en cas de succès.</returns>
    /// <remarks>Le GC managé ne donne que la part du processus.</remarks>
    [DllImport("kernel32.dll", EntryPoint = "GlobalMemoryStatusEx", SetLastError = true)]
    private static extern bool GlobalMemoryStatusEx(ref MemoryStatusEx buffer);
}
