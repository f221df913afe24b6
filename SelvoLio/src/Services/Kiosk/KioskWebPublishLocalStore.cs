using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using System.IO.Compression;

namespace SelvoLio.Services.Kiosk;

/// <summary>Stockage local d'un site d'attente publié pour la borne (standalone, ou primaire d'un groupe) :
/// dossier <c>KioskWebSite/&lt;mode&gt;/</c> dans le dossier de données. Le code est indépendant de
/// la page affichée : on peut tout changer (images, textes…) via un ZIP, ou uniquement la page .html.</summary>
public static class KioskWebPublishLocalStore
{
    /// <summary>Taille max du site.</summary>
    public const long MaxTotalBytes = 20 * 1024 * 1024;

    /// <summary>Racine commune à tous les modes d'un POS.</summary>
    private const string RootFolderName = "KioskWebSite";

    /// <summary>Dossier de la page personnalisée dans un site publié.</summary>
    private const string SiteFolderName = "Welcome";

    private const string TempSuffix = ".tmp";

    private const int ReplaceAttempts = 3;

    /// <summary>Horodatage de la dernière synchronisation depuis la caisse (date de modification du ZIP en blob).</summary>
    private const string SyncStampFileName = ".caisse_sync";

    /// <summary>Types autorisés et taille max par fichier, selon le type : le blob (20 Mo) doit contenir tout le site
    /// (images) dans un ZIP : les vidéos restent chez l'hébergeur.</summary>
    private static readonly Dictionary<string, long> S_MaxBytesByExtension = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase)
    {
        [".html"] = 10 * 1024 * 1024,
        [".htm"] = 10 * 1024 * 1024,
        [".css"] = 2 * 1024 * 1024,
        [".js"] = 2 * 1024 * 1024,
        [".json"] = 2 * 1024 * 1024,
        [".svg"] = 2 * 1024 * 1024,
        [".jpg"] = 3 * 1024 * 1024,
        [".jpeg"] = 3 * 1024 * 1024,
        [".png"] = 3 * 1024 * 1024,
        [".gif"] = 3 * 1024 * 1024,
        [".webp"] = 3 * 1024 * 1024
    };

    public static string? GetRootFolder()
    {
        string? dataDir = BusinessContext.Current?.GetDataDirPath();
        return string.IsNullOrEmpty(dataDir) ? null : Path.Combine(dataDir, RootFolderName);
    }

    public static string? GetFolder(EKioskAppearanceMode mode)
    {
        string? root = GetRootFolder();
        return root == null ? null : Path.Combine(root, mode.ToString());
    }

    /// <summary>Fichier HTML du site du mode (page de bienvenue), ou null.
    /// <c>Welcome.html</c> prime (à la racine du mode ou dans <c>Welcome</c>, le plus récent), sinon la page .html
    /// la plus récente de ces deux dossiers.</summary>
    private static FileInfo? FindIndexFile(EKioskAppearanceMode mode)
    {
        string? modeFolder = GetFolder(mode);
        if (modeFolder == null) return null;

        string siteFolder = Path.Combine(modeFolder, SiteFolderName);

        var welcomeFiles = new List<FileInfo>();
        foreach (string path in new[] { Path.Combine(modeFolder, "Welcome.html"), Path.Combine(siteFolder, "Welcome.html") })
        {
            var file = new FileInfo(path);
            if (file.Exists && file.Length > 0)
                welcomeFiles.Add(file);
        }

        // Welcome.html always wins over any other page; between the two locations, the newer one
        // is used.
        if (welcomeFiles.Count > 0)
            return welcomeFiles.OrderByDescending(f => f.LastWriteTimeUtc).First();

        var files = new List<FileInfo>();
        foreach (string folder in new[] { modeFolder, siteFolder })
        {
            if (Directory.Exists(folder))
                files.AddRange(new DirectoryInfo(folder).EnumerateFiles().Where(f =>
                    f.Length > 0 && (f.Extension.Equals(".html", StringComparison.OrdinalIgnoreCase) || f.Extension.Equals(".htm", StringComparison.OrdinalIgnoreCase))));
        }
        // Empty files are ignored, so a zero-length page never counts as the site.
        return files.OrderByDescending(f => f.LastWriteTimeUtc).FirstOrDefault();
    }

    /// <summary>URL de la page d'attente publiée, servie par le serveur local, ou null
    /// si le mode n'est pas configuré. Le <c>?v=</c> (date du fichier) fait changer l'URL à chaque mise à jour :
    /// la WebView recharge la nouvelle page sans vider son cache. Les ressources relatives de la page
    /// (<c>Welcome.html</c> ou l'index, css, images) sont servies par le même chemin.</summary>
    public static string? GetLocalIndexBlobUrl(EKioskAppearanceMode mode)
    {
        string? dataDirPath = BusinessContext.Current?.GetDataDirPath();
        if (string.IsNullOrEmpty(dataDirPath)) return null;

        FileInfo? index = FindIndexFile(mode);
        if (index == null) return null;

        string relativePath = Path.GetRelativePath(dataDirPath, index.FullName).Replace('\\', '/');
        // Each segment is escaped on its own so the slashes stay as separators; a space in a file
        // name becomes %20.
        string escapedPath = string.Join('/', relativePath.Split('/', StringSplitOptions.RemoveEmptyEntries).Select(Uri.EscapeDataString));
        // The ticks change on every rewrite, which makes the URL new even if the page name stays
        // the same.
        return $"/blob/{escapedPath}?v={index.LastWriteTimeUtc.Ticks}";
    }

    /// <summary>Choix du site (ZIP du dossier-site ou page .html seule). Renvoie le chemin du fichier choisi, ou null.</summary>
    public static async Task<string?> PickSiteAsync()
    {
        var fileType = new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>>
        {
            { DevicePlatform.MacCatalyst, new[] { "public.zip-archive", "public.html" } },
            { DevicePlatform.iOS, new[] { "public.zip-archive", "public.html" } },
            { DevicePlatform.Android, new[] { "application/zip", "application/x-zip-compressed", "application/octet-stream", "text/html" } },
            { DevicePlatform.WinUI, new[] { ".zip", ".html", ".htm" } }
        });

        FileResult? file = await FilePicker.PickAsync(new PickOptions
        {
            PickerTitle = "Choisir le site de la page d'attente (.zip ou .html)",
            FileTypes = fileType
        });
        return file?.FullPath;
    }

    /// <summary>Importe un site choisi (ZIP du dossier-site ou page HTML seule) dans le dossier local du mode (remplace tout).</summary>
    public static Task<(int FilesWritten, long TotalBytes)> ImportAsync(EKioskAppearanceMode mode, string sourcePath)
    {
        return Task.Run(() => WriteSite(mode, ReadSource(sourcePath)));
    }

    /// <summary>Écrit un site (chemins relatifs avec "/") dans le dossier local du mode, fichier par fichier :
    /// écriture dans un fichier temporaire puis remplacement (l'ancien fichier reste valide tant que le remplacement
    /// n'a pas aussi réussi), puis suppression des fichiers que le nouveau site n'a plus. Ne supprime aucun fichier
    /// tant que tous les fichiers n'ont pas été correctement écrits.</summary>
    public static (int FilesWritten, long TotalBytes) WriteSite(EKioskAppearanceMode mode, IReadOnlyList<(string RelativePath, byte[] Content)> files)
    {
        Validate(files);

        string modeFolder = GetFolder(mode) ?? throw new InvalidOperationException("Dossier de données de la borne inconnu.");

        var entries = files
            .OrderBy(f => IsHtml(f.RelativePath))   // page .html en dernier : les autres fichiers sont déjà en place quand elle le devient
            .Select(f => (
                Target: Path.Combine(modeFolder, f.RelativePath.Replace('/', Path.DirectorySeparatorChar)),
                f.Content))
            .ToList();

        // A single lock serialises writes from manual import and from sync, so two sites never
        // interleave their temp files or deletions.
        lock (S_WriteLock)
        {
            try
            {
                foreach (var (target, content) in entries)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(target)!);
                    // Every temporary file is written before any target is touched, so a failure
                    // while writing leaves the current site fully intact.
                    File.WriteAllBytes(target + TempSuffix, content);
                }

                // Replacement starts only once every temporary file exists; the .html entry comes
                // last because of the ordering above.
                foreach (var (target, _) in entries)
                    Replace(target + TempSuffix, target);
            }
            catch
            {
                // Deleting every temp path, including ones never created or already moved, keeps
                // no half-written .tmp behind; TryDelete tolerates I/O and access errors.
                foreach (var (target, _) in entries)
                    TryDelete(target + TempSuffix);
                throw;
            }

            // Targets are compared case-insensitively, so a file that differs from a new one only
            // by letter case is kept rather than deleted.
            var kept = entries.Select(e => e.Target).ToHashSet(StringComparer.OrdinalIgnoreCase);
            foreach (string existing in Directory.EnumerateFiles(modeFolder, "*", SearchOption.AllDirectories).ToList())
            {
                // The sync stamp is spared so the folder still records its last synchronisation;
                // everything else the new site no longer lists is removed.
                if (!kept.Contains(existing) && Path.GetFileName(existing) != SyncStampFileName)
                    TryDelete(existing);
            }

            // A manual import stamps the current local time; a later sync then skips any server
            // ZIP whose date is more than two seconds older.
            WriteSyncStamp(modeFolder, DateTime.Now);
        }

        return (files.Count, files.Sum(f => (long)f.Content.Length));
    }

    /// <summary>Remplace <paramref name="target"/> par <paramref name="source"/>, réessai sur le verrouillage par le
    /// visionneur (WebView de kiosque), puis repli sur l'écrasement dans le fichier cible.</summary>
    private static void Replace(string source, string target)
    {
        for (int attempt = 1; attempt <= ReplaceAttempts; attempt++)
        {
            try
            {
                File.Move(source, target, overwrite: true);
                return;
            }
            catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
            {
                // Three attempts with 200 ms pauses, so about 400 ms of waiting in total before
                // falling back to overwriting in place.
                if (attempt < ReplaceAttempts) Thread.Sleep(200);
            }
        }
        Overwrite(source, target);
    }

    /// <summary>Écrase le contenu de <paramref name="target"/> par celui de <paramref name="source"/>.
    /// Ne supprime jamais le fichier cible — la page affichée reste lisible.</summary>
    private static void Overwrite(string source, string target)
    {
        using (var input = new FileStream(source, FileMode.Open, FileAccess.Read))
        using (var output = new FileStream(target, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite))
        {
            // The length is first raised to at least the new size so the copy never runs past the
            // end of the file, then cut to the new size; a longer old file would otherwise keep
            // its tail after the new content.
            output.SetLength(Math.Max(output.Length, input.Length));
            input.CopyTo(output);
            output.SetLength(input.Length);
        }
        // The temporary file is removed only after a full copy; if the copy throws, the caller's
        // catch removes it.
        File.Delete(source);
    }

    private static void TryDelete(string path)
    {
        try { File.Delete(path); }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException) { }
    }

    /// <summary>Supprime le dossier-site d'un mode (retour au réglage commun).</summary>
    public static void DeleteSite(EKioskAppearanceMode mode)
    {
        string? folder = GetFolder(mode);
        // This also removes the sync stamp, so the next sync downloads the site again.
        if (folder != null && Directory.Exists(folder))
            Directory.Delete(folder, recursive: true);
    }

    /// <summary>Archive ZIP du site stocké localement d'un mode, ou null s'il n'y en a pas.</summary>
    public static byte[]? BuildZip(EKioskAppearanceMode mode)
    {
        string? folder = GetFolder(mode);
        if (folder == null || !Directory.Exists(folder)) return null;

        // Only allowed types are zipped, and dot-files such as the sync stamp are left out, so the
        // published ZIP passes the same validation when it is read back.
        var paths = Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories)
            .Where(path => S_MaxBytesByExtension.ContainsKey(Path.GetExtension(path)) && !Path.GetFileName(path).StartsWith('.'))
            .ToList();
        if (paths.Count == 0) return null;

        using var ms = new MemoryStream();
        // leaveOpen keeps the stream usable after the archive is disposed; disposing the archive
        // writes the central directory before ToArray.
        using (var archive = new ZipArchive(ms, ZipArchiveMode.Create, leaveOpen: true))
        {
            foreach (string path in paths)
            {
                string entryName = Path.GetRelativePath(folder, path).Replace('\\', '/');
                archive.CreateEntryFromFile(path, entryName, CompressionLevel.Optimal);
            }
        }
        return ms.ToArray();
    }

    /// <summary>Remplace la page d'attente d'un mode par celle reçue du serveur (ZIP du dossier-site) :
    /// mêmes règles de sécurité, de validation et d'écriture fichier par fichier qu'à l'import manuel.</summary>
    public static (int FilesWritten, long TotalBytes) WriteZip(EKioskAppearanceMode mode, byte[] zipBytes)
    {
        using var ms = new MemoryStream(zipBytes);
        using var archive = new ZipArchive(ms, ZipArchiveMode.Read);

        // Folder entries are skipped. Server ZIPs keep their own paths, with no Welcome/ prefix
        // and no root stripping, since they come from BuildZip.
        var files = ReadEntries(archive.Entries
            .Where(e => !e.FullName.EndsWith('/'))
            .Select(e => (Entry: e, Path: e.FullName.Replace('\\', '/'))));

        return WriteSite(mode, files);
    }

    /// <summary>Récupère le site publié par la caisse pour le mode et l'écrit sur cette machine. Retourne true si le
    /// site local a changé. Ne fait rien (sans toucher au disque) si le site local a la même date que le blob, ou si
    /// le serveur est injoignable : la page déjà en place reste affichée.</summary>
    public static async Task<bool> SyncFromCaisseAsync(KioskConfigBlobService blobService, EKioskAppearanceMode mode, ILogger? logger = null)
    {
        try
        {
            (byte[] zipData, DateTime modifiedDate)? result = await blobService.GetWebSiteZipAsync(mode);
            if (result == null) return false;
            (byte[] zipData, DateTime modifiedDate) = result.Value;
            if (zipData == null || zipData.Length == 0) return false;

            string? modeFolder = GetFolder(mode);
            if (modeFolder == null) return false;

            string stampPath = Path.Combine(modeFolder, SyncStampFileName);
            // Two seconds of tolerance absorbs coarse file-system timestamps. The check also
            // requires a displayable page, so a stamp left behind with no page still triggers a
            // download.
            if (File.Exists(stampPath) &&
                File.GetLastWriteTimeUtc(stampPath) >= ToStampTime(modifiedDate).AddSeconds(-2) &&
                FindIndexFile(mode) != null)
            {
                return false;
            }

            (int filesWritten, long totalBytes) = await Task.Run(() => WriteZip(mode, zipData));
            // The stamp written by WriteSite is replaced by the server date, so the next sync
            // compares against the blob date rather than the local clock.
            WriteSyncStamp(modeFolder, modifiedDate);
            logger?.LogInformation("[KioskWebPublishLocalStore] Site d'attente {Mode} synchronisé depuis la caisse : {Files} fichiers, {Bytes} octets", mode, filesWritten, totalBytes);
            return true;
        }
        catch (Exception ex)
        {
            logger?.LogWarning(ex, "[KioskWebPublishLocalStore] Impossible de synchroniser le site d'attente {Mode} depuis la caisse", mode);
            return false;
        }
    }

    /// <summary>Publie le site local d'un mode sur le serveur (remplace le ZIP du site côté serveur).
    /// Retourne le résultat du back (null si le mode n'a pas de site local). Si l'envoi réussit, l'horodatage de synchro
    /// est avancé à la date confirmée par le back : la borne (groupe) ne le retéléchargera pas pour rien.</summary>
    public static async Task<ApiResult<BlobData?>?> PublishAsync(KioskConfigBlobService blobService, EKioskAppearanceMode mode)
    {
        byte[]? zip = BuildZip(mode);
        if (zip == null || zip.Length == 0) return null;

        ApiResult<BlobData?> result = await blobService.SaveWebSiteZipAsync(mode, zip);
        if (result.IsSuccess)
        {
            string? modeFolder = GetFolder(mode);
            if (modeFolder != null)
                WriteSyncStamp(modeFolder, result.Data?.xModifiedDate is { } modified && modified != default ? modified : DateTime.Now);
        }
        return result;
    }

    /// <summary>Écrit l'horodatage de synchronisation : contenu ignoré, date de dernière modification du fichier.</summary>
    private static void WriteSyncStamp(string modeFolder, DateTime modifiedDate)
    {
        string path = Path.Combine(modeFolder, SyncStampFileName);
        Directory.CreateDirectory(modeFolder);
        File.WriteAllBytes(path, new byte[] { 1 });
        File.SetLastWriteTimeUtc(path, ToStampTime(modifiedDate));
    }

    /// <summary>Ramène une date UTC à l'heure locale, sans indication de fuseau, pour l'horodatage.</summary>
    private static DateTime ToStampTime(DateTime date) =>
        DateTime.SpecifyKind(date.Kind == DateTimeKind.Utc ? date.ToLocalTime() : date, DateTimeKind.Unspecified);

    /// <summary>Fichiers des sites stockés localement de tous les modes, chemins relatifs avec "/" (sauvegarde manuelle).</summary>
    public static IEnumerable<(string RelativePath, string FullPath)> EnumerateSiteFiles()
    {
        string? root = GetRootFolder();
        if (root == null || !Directory.Exists(root)) yield break;

        foreach (string path in Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories))
        {
            if (S_MaxBytesByExtension.ContainsKey(Path.GetExtension(path)))
                yield return (Path.GetRelativePath(root, path).Replace('\\', '/'), path);
        }
    }

    /// <summary>Lit les entrées d'un ZIP (chemins relatifs avec "/") avec les garde-fous d'import :
    /// chemin et type vérifiés avant lecture, taille refusée dès qu'elle dépasse la limite pendant la décompression.</summary>
    public static List<(string RelativePath, byte[] Content)> ReadEntries(IEnumerable<(ZipArchiveEntry Entry, string RelativePath)> entries)
    {
        var files = new List<(string RelativePath, byte[] Content)>();
        long total = 0;

        foreach ((var entry, string path) in entries)
        {
            // The path and type are checked before the entry is opened, so rejected paths are
            // never read.
            long maxBytes = GetMaxBytes(path);
            using var entryStream = entry.Open();
            using var ms = new MemoryStream();
            var buffer = new byte[80 * 1024];
            int read;
            while ((read = entryStream.Read(buffer, 0, buffer.Length)) > 0)
            {
                // The check runs before each write, so a highly compressed entry is rejected as
                // soon as it passes its per-type limit, never fully inflated. A 3 MB .png limit
                // fails on the chunk that would cross 3,145,728 bytes.
                if (ms.Length + read > maxBytes)
                    throw new InvalidDataException($"« {path} » dépasse la limite ({maxBytes / 1024} Ko max pour ce type de fichier).");
                ms.Write(buffer, 0, read);
            }
            total += ms.Length;
            // The running total is checked after each entry, so the site limit of 20,971,520 bytes
            // is enforced across files as well as per file.
            if (total > MaxTotalBytes)
                throw new InvalidDataException($"Le site dépasse {MaxTotalBytes / 1024 / 1024} Mo.");
            files.Add((path, ms.ToArray()));
        }
        return files;
    }

    private static List<(string RelativePath, byte[] Content)> ReadSource(string sourcePath)
    {
        string ext = Path.GetExtension(sourcePath);

        if (ext.Equals(".zip", StringComparison.OrdinalIgnoreCase))
            return ReadZip(sourcePath);

        if (ext.Equals(".html", StringComparison.OrdinalIgnoreCase) || ext.Equals(".htm", StringComparison.OrdinalIgnoreCase))
        {
            // Page seule : elle devient tout le site (les autres fichiers sont supprimés)
            string relativePath = "Welcome/" + Path.GetFileName(sourcePath);
            // The size is checked before the file is read, so an oversized page is never loaded
            // into memory.
            if (new FileInfo(sourcePath).Length > GetMaxBytes(relativePath))
                throw new InvalidDataException($"« {Path.GetFileName(sourcePath)} » dépasse la limite ({GetMaxBytes(relativePath) / 1024} Ko max pour une page).");
            return new List<(string, byte[])> { (relativePath, File.ReadAllBytes(sourcePath)) };
        }

        throw new InvalidDataException("Choisissez un fichier .zip ou .html.");
    }

    /// <summary>ZIP du site : ses fichiers sont placés dans le dossier "Welcome" (entrées __MACOSX et fichiers cachés
    /// ignorés) ; si toutes les entrées sont sous un même dossier racine, ce dossier est retiré.</summary>
    private static List<(string RelativePath, byte[] Content)> ReadZip(string zipPath)
    {
        using var archive = ZipFile.OpenRead(zipPath);

        var entries = archive.Entries
            .Select(e => (Entry: e, Path: e.FullName.Replace('\\', '/')))
            .Where(e => !e.Path.EndsWith('/') && !e.Path.Split('/').Any(s => s == "__MACOSX" || s.StartsWith('.')))
            .ToList();

        // The root folder is stripped only when every entry sits in the same first-level folder.
        // One file at the ZIP root keeps all paths as they are.
        if (entries.Count > 0 && entries.All(e => e.Path.Contains('/')) &&
            entries.Select(e => e.Path[..e.Path.IndexOf('/')]).Distinct().Count() == 1)
        {
            // ZIP créé avec un dossier racine unique : on le retire
            entries = entries.Select(e => (e.Entry, Path: e.Path[(e.Path.IndexOf('/') + 1)..])).ToList();
        }

        // Every ZIP entry is placed under Welcome/. Validate accepts the page only at the site
        // root or directly in Welcome, so a page deeper in the ZIP is refused.
        return ReadEntries(entries.Select(e => (e.Entry, Path: "Welcome/" + e.Path)));
    }

    /// <summary>Contenu d'un site valide : fichiers autorisés, taille max par fichier et globale,
    /// un seul fichier .html, à la racine du site ou dans le dossier standard "Welcome".</summary>
    private static void Validate(IReadOnlyList<(string RelativePath, byte[] Content)> files)
    {
        long total = 0;
        foreach ((string path, var content) in files)
        {
            if (content.Length > GetMaxBytes(path))
                throw new InvalidDataException($"« {path} » dépasse la limite ({GetMaxBytes(path) / 1024} Ko max pour ce type de fichier).");
            total += content.Length;
        }

        if (total > MaxTotalBytes)
            throw new InvalidDataException($"Le site dépasse {MaxTotalBytes / 1024 / 1024} Mo.");

        var htmlFiles = files.Select(f => f.RelativePath).Where(IsHtml).ToList();
        if (htmlFiles.Count == 0)
            throw new InvalidDataException("Aucune page .html dans le site.");
        if (htmlFiles.Count > 1)
            throw new InvalidDataException("Un seul fichier HTML est autorisé.");
        // A page without "/" sits at the site root. Otherwise its folder must be exactly Welcome;
        // for example, Welcome/a/index.html is refused.
        if (htmlFiles[0].Contains('/') && Path.GetDirectoryName(htmlFiles[0])?.Replace('\\', '/') != SiteFolderName)
            throw new InvalidDataException("La page .html doit être à la racine du site.");
    }

    /// <summary>Chemins relatifs (import ZIP) : pas d'absolu, pas de "..", pas de noms vides, types autorisés.
    /// Taille max selon l'extension : le blob est limité (20 Mo) et doit contenir tout le site (images) dans un ZIP :
    /// les vidéos restent chez l'hébergeur.</summary>
    private static long GetMaxBytes(string path)
    {
        // The path is rejected before any file is written: ':' blocks drive-qualified paths, a
        // backslash blocks other separators, and empty, "." or ".." segments block leading "/",
        // doubled slashes and escaping the mode folder.
        if (path.Contains(':') || path.Contains('\\') || path.Split('/').Any(s => s.Length == 0 || s == "." || s == ".."))
            throw new InvalidDataException($"« {path} » : chemin refusé.");

        string ext = Path.GetExtension(path);
        // The extension lookup ignores case, so .PNG is accepted like .png; any extension not in
        // the table, including none, is refused.
        if (!S_MaxBytesByExtension.TryGetValue(ext, out long maxBytes))
            throw new InvalidDataException($"« {path} » : type non autorisé ({(ext.Length == 0 ? "sans extension" : ext)}). Les vidéos doivent être hébergées ailleurs (ex : Dropbox).");
        return maxBytes;
    }

    private static bool IsHtml(string path)
    {
        string ext = Path.GetExtension(path);
        return ext.Equals(".html", StringComparison.OrdinalIgnoreCase) || ext.Equals(".htm", StringComparison.OrdinalIgnoreCase);
    }

    private static readonly Lock S_WriteLock = new();
}
