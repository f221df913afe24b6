using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using SelvoLio.ViewModels;
using Microsoft.Maui.Storage;

namespace SelvoLio.Services;

/// <summary>
/// La main levée du découpage EN COURS — hors base, VOLONTAIREMENT : le brouillon reste
/// propre au poste.
///
/// Politique de lecture : navigation d'écran ⇒ en mémoire, jamais de disque ; le premier accès
/// peut être réveillé d'avance hors du thread UI (<see cref="Warm"/>). Le disque suit en tâche
/// de fond. Le sidecar vit sous AppDataDirectory/SplitPlans/{orderId:N}.json, purgé après 7 jours.
/// </summary>
public static class SplitPlanStore
{
    /// <summary>
    /// Fixed at type initialisation; FileSystem must be usable when this class is first touched.
    /// </summary>
    private static readonly string S_Root = Path.Combine(FileSystem.AppDataDirectory, "SplitPlans");
    private static readonly Lock S_Lock = new();
    /// <summary>
    /// A null value is a real entry meaning "known absent" or "deleted", unlike a missing key,
    /// which means not yet looked up.
    /// </summary>
    private static readonly ConcurrentDictionary<Guid, SplitPlan?> S_Cache = new();
    /// <summary>
    /// The set of ids whose memory state still has to reach disk; the value is unused.
    /// </summary>
    private static readonly ConcurrentDictionary<Guid, bool> S_Dirty = new();
    /// <summary>
    /// 1 while a drain task owns the write loop; kept by Interlocked so at most one drain runs.
    /// </summary>
    private static int S_Draining;

    public const int RetentionDays = 7;
    private const string LastPurgeDateKey = "SplitPlans.LastPurgeDate";

    private static string PathOf(Guid salesOrderId) => Path.Combine(SplitPlanStore.S_Root, $"{salesOrderId:N}.json");

    /// <summary>Met en mémoire (état courant) — le disque suit en tâche de fond.</summary>
    public static void Save(SplitPlan plan)
    {
        // The cache holds a copy stamped with the save time; the caller's instance is left
        // unchanged.
        S_Cache[plan.SalesOrderId] = plan with { SavedAtUtc = DateTime.UtcNow };
        MarkDirty(plan.SalesOrderId);
    }

    /// <summary>Relit un brouillon : mémoire d'abord, sidecar si besoin. Sidecar illisible ⇒ traité comme absent et effacé.</summary>
    public static SplitPlan? Load(Guid salesOrderId)
    {
        if (SplitPlanStore.S_Cache.TryGetValue(salesOrderId, out var inMemory))
        {
            return inMemory;
        }

        // Mémorisé MÊME ABSENT : les recherches répétées ne retapent plus le disque pour un
        // même verdict.
        var fromFile = ReadFile(salesOrderId);
        // TryAdd so a Save or Delete that lands during the disk read is not overwritten by the
        // older file result.
        _ = SplitPlanStore.S_Cache.TryAdd(salesOrderId, fromFile);
        // Returns whatever is in the cache after the race, so a concurrent save wins over the
        // file.
        return SplitPlanStore.S_Cache.TryGetValue(salesOrderId, out var caché) ? caché : fromFile;
    }

    /// <summary>Réveille le premier accès disque, hors du thread UI.</summary>
    public static void Warm(Guid salesOrderId)
    {
        if (salesOrderId == Guid.Empty || SplitPlanStore.S_Cache.ContainsKey(salesOrderId))
        {
            return;
        }

        // Fire-and-forget; a failed read already yields null inside ReadFile.
        _ = Task.Run(() => Load(salesOrderId));
    }

    public static bool Exists(Guid salesOrderId) => Load(salesOrderId) is not null;

    /// <summary>Efface mémoire et sidecar.</summary>
    public static void Delete(Guid salesOrderId)
    {
        // Stores null instead of removing the key, so a later Load sees "absent" without reading a
        // file the drain may not have deleted yet.
        S_Cache[salesOrderId] = null;
        MarkDirty(salesOrderId);
    }

    /// <summary>Purge quotidienne des sidecars de plus de 7 jours — sans I/O au premier plan.</summary>
    public static void PurgeIfDue() => _ = Task.Run(PurgeNow);

    private static void PurgeNow()
    {
        try
        {
            var today = DateTime.Today.ToString("yyyy-MM-dd");
            // Runs at most once per local calendar day; the day is recorded only after a full
            // pass, so a failed pass retries on the next call.
            if (Preferences.Default.Get(LastPurgeDateKey, string.Empty) == today)
            {
                return;
            }

            lock (S_Lock)
            {
                if (Directory.Exists(SplitPlanStore.S_Root))
                {
                    // Age is taken from the file's last write time, so a plan saved again restarts
                    // its 7 days.
                    var cutoff = DateTime.UtcNow.AddDays(-SplitPlanStore.RetentionDays);
                    foreach (var file in Directory.EnumerateFiles(SplitPlanStore.S_Root, "*.json"))
                    {
                        if (File.GetLastWriteTimeUtc(file) < cutoff)
                        {
                            File.Delete(file);
                            if (Guid.TryParseExact(Path.GetFileNameWithoutExtension(file), "N", out var orderId))
                            {
                                // Dropping the cache entry makes a later Load go back to disk and
                                // find nothing.
                                _ = SplitPlanStore.S_Cache.TryRemove(orderId, out _);
                            }
                        }
                    }
                }
            }

            Preferences.Default.Set(LastPurgeDateKey, today);
        }
        catch (Exception)
        {
        }
    }

    private static SplitPlan? ReadFile(Guid salesOrderId)
    {
        try
        {
            lock (S_Lock)
            {
                var file = SplitPlanStore.PathOf(salesOrderId);
                if (!File.Exists(file))
                {
                    return null;
                }

                try
                {
                    var plan = JsonSerializer.Deserialize<SplitPlan>(File.ReadAllText(file));
                    // A file whose content belongs to another order is treated like a corrupt one
                    // and deleted.
                    if (plan is not null && plan.SalesOrderId == salesOrderId)
                    {
                        return plan;
                    }
                }
                catch (JsonException)
                {
                    // Sidecar illisible : brouillon absent, fichier condamné.
                }

                // Reached for unreadable JSON, null content or a mismatched id.
                File.Delete(file);
                return null;
            }
        }
        catch (Exception)
        {
            return null;
        }
    }

    private static void MarkDirty(Guid salesOrderId)
    {
        SplitPlanStore.S_Dirty[salesOrderId] = true;
        // Only the caller that flips 0 to 1 starts a drain; other callers just leave their id in
        // the dirty set for it.
        if (Interlocked.CompareExchange(ref SplitPlanStore.S_Draining, 1, 0) == 0)
        {
            _ = Task.Run(Drain);
        }
    }

    // Lecture du dictionnaire MÉMOIRE (jamais le disque) : coalescence réelle — ce qui n'est plus
    // dans le cache quand l'écriture tourne est un Delete survenu depuis, et l'instantané en fait foi.
    private static void Drain()
    {
        try
        {
            do
            {
                foreach (var orderId in SplitPlanStore.S_Dirty.Keys.ToArray())
                {
                    // Removed before writing: a Save arriving during the write marks the id again
                    // and gets another pass.
                    _ = SplitPlanStore.S_Dirty.TryRemove(orderId, out _);
                    WriteThrough(orderId);
                }
                // Released before checking again, then reclaimed if ids came in meanwhile; this
                // closes the gap where a late MarkDirty finds the flag still set and never starts
                // a drain.
                Interlocked.Exchange(ref SplitPlanStore.S_Draining, 0);
            }
            while (!SplitPlanStore.S_Dirty.IsEmpty && Interlocked.CompareExchange(ref SplitPlanStore.S_Draining, 1, 0) == 0);
        }
        catch (Exception)
        {
            // Ids still dirty after a failure wait for the next MarkDirty to start a drain.
            Interlocked.Exchange(ref SplitPlanStore.S_Draining, 0);
        }
    }

    private static void WriteThrough(Guid salesOrderId)
    {
        try
        {
            // Reads the latest memory state at write time, so several saves collapse into one
            // write of the last value.
            var plan = SplitPlanStore.S_Cache.TryGetValue(salesOrderId, out var inMemory) ? inMemory : null;
            lock (S_Lock)
            {
                var file = SplitPlanStore.PathOf(salesOrderId);
                if (plan is null)
                {
                    if (File.Exists(file))
                    {
                        File.Delete(file);
                    }
                    return;
                }

                _ = Directory.CreateDirectory(SplitPlanStore.S_Root);
                // Written straight to the final path, not replaced atomically; ReadFile deletes
                // any file left half-written.
                File.WriteAllText(file, JsonSerializer.Serialize(plan));
            }
        }
        catch (Exception)
        {
            // Le réseau de sécurité d'un persist: l'état validé en mémoire suffit pour la session.
        }
    }
}
