using Brimera.Objects;
using Microsoft.Maui.Storage;
using System.Globalization;

namespace SelvoLio.Services;

/// <summary>
/// Sauvegarde locale des tickets de vente envoyés par l'application mobile.
/// S'ajoute à l'envoi normal : une copie de chaque ticket est rangée dans un
/// dossier par jour, sans les données carte, et supprimée au-delà de la
/// durée de conservation.
/// </summary>
public sealed class SalesDocumentStore
{
    private static readonly string S_Root =
        Path.Combine(FileSystem.AppDataDirectory, "SalesDocuments");

    private readonly Lock _Lock = new();

    /// <summary>
    /// Conservation des sauvegardes locales des tickets, en jours.
    /// </summary>
    private const int RetentionDays = 7;

    private const string LastPurgeDateKey = "SalesDocuments.LastPurgeDate";
    private const string LastPurgeCountKey = "SalesDocuments.LastPurgeCount";

    /// <summary>État de la dernière purge.</summary>
    public string PurgeDiagnostic
    {
        get
        {
            var date = Preferences.Default.Get(LastPurgeDateKey, string.Empty);
            return string.IsNullOrEmpty(date)
                ? "jamais purgé"
                : $"purge {date} ({Preferences.Default.Get(LastPurgeCountKey, 0)} jour(s) supprimé(s))";
        }
    }

    public void Save(
        SalesOrderMobileObject sent,
        SalesOrderMobileObject? received,
        string? errorMessage)
    {
        try
        {
            var document = new SalesDocument(
                SavedAt: DateTimeOffset.Now,
                IsSynchronized: received is not null,
                ReceiptNumber: received?.SalesOrder?.ReceiptNumber,
                ErrorMessage: errorMessage,
                Sale: WithoutCardData(sent)
            );
            // Folders are named by the local calendar day, in the same yyyy-MM-dd format that the
            // purge compares against.
            var dayFolder = Path.Combine(S_Root, DateTime.Now.ToString("yyyy-MM-dd"));
            // The time has one-second resolution. The sale id and the idempotent key keep files
            // saved in the same second from overwriting each other.
            var fileName = $"{DateTime.Now:HHmmss}_{sent.SalesOrder?.SalesOrderId}_{sent.IdemPotentId}.json";
            // Plusieurs envois peuvent se croiser : un seul à la fois crée
            // le dossier et écrit son fichier.
            lock (_Lock)
            {
                Directory.CreateDirectory(dayFolder);
                File.WriteAllText(
                    Path.Combine(dayFolder, fileName),
                    Brimera.Objects.ObjectHelper.SerializeObject(document)
                );
            }
            PurgeIfDue();
        }
        catch (Exception)
        {
            // Sauvegarde locale impossible : sans effet sur l'envoi de la vente.
        }
    }

    /// <summary>
    /// Supprime, au plus une fois par jour, les dossiers jour plus anciens que la
    /// conservation. Toute erreur est ignorée.
    /// </summary>
    public void PurgeIfDue()
    {
        var today = DateTime.Today.ToString("yyyy-MM-dd");
        // This check runs without the lock, so two saves on the same day can both purge. The
        // second one finds nothing left to delete.
        if (Preferences.Default.Get(LastPurgeDateKey, string.Empty) == today)
        {
            return;
        }
        try
        {
            var limit = DateTime.Today.AddDays(-RetentionDays).ToString("yyyy-MM-dd");
            var removed = 0;
            lock (_Lock)
            {
                if (Directory.Exists(S_Root))
                {
                    foreach (var folder in Directory.EnumerateDirectories(S_Root))
                    {
                        // Ordinal comparison works because yyyy-MM-dd sorts like the dates
                        // themselves. With 7 days of retention, the folder dated exactly seven
                        // days ago is kept and older ones are removed. Folder names starting with
                        // a letter, such as queue-local, sort after any digit and are never
                        // purged.
                        if (string.CompareOrdinal(Path.GetFileName(folder), limit) < 0)
                        {
                            Directory.Delete(folder, recursive: true);
                            removed++;
                        }
                    }
                }
            }
            // The day is recorded only after the loop succeeds. A purge that fails partway is
            // tried again on the next Save.
            Preferences.Default.Set(LastPurgeDateKey, today);
            Preferences.Default.Set(LastPurgeCountKey, removed);
        }
        catch (Exception)
        {
            // Sans conséquence sur l'envoi des ventes.
        }
    }

    /// <summary>Supprime toutes les copies locales des tickets de vente ; renvoie le nombre de jours supprimés.</summary>
    public int Clear()
    {
        var cleared = 0;
        try
        {
            using (_Lock.EnterScope())
            {
                if (false == Directory.Exists(S_Root))
                {
                    return 0;
                }
                foreach (var folder in Directory.EnumerateDirectories(S_Root))
                {
                    // Only folders named like a date are deleted, so the queue-local folder and
                    // its pending tickets survive Clear.
                    if (DateTime.TryParseExact(
                            Path.GetFileName(folder), "yyyy-MM-dd",
                            CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
                    {
                        Directory.Delete(folder, recursive: true);
                        cleared++;
                    }
                }
            }
        }
        catch (Exception)
        {
        }
        return cleared;
    }

    /// <summary>
    /// Le reçu CB n'a pas à dormir sur l'appareil : on le retire de la copie locale,
    /// avec les listes de textes issues du calcul du ticket.
    /// </summary>
    private static SalesOrderMobileObject WithoutCardData(SalesOrderMobileObject sent)
    {
        // Works on a serialized copy, so the object being sent keeps its receipts and text lists.
        var copy = Brimera.Objects.ObjectHelper.DeserializeObject<SalesOrderMobileObject>(
            Brimera.Objects.ObjectHelper.SerializeObject(sent)
        )!;
        foreach (var paid in copy.SalesOrderPayments ?? [])
        {
            paid.TransactionReceiptCmds = null;
        }
        copy.ResultReceiptTextItems = null;
        copy.ResultCBTransactionsTextItems = null;
        copy.ResultNoteTextItems = null;
        copy.ResultProofTextItems = null;
        copy.ResultProductVouchersTextItems = null;
        copy.ResultOrderTextItems = null;
        return copy;
    }

    private sealed record SalesDocument(
        DateTimeOffset SavedAt,
        bool IsSynchronized,
        string? ReceiptNumber,
        string? ErrorMessage,
        SalesOrderMobileObject Sale);
}
