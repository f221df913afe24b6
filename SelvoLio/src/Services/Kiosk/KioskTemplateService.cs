/*
 * Fetches a JSON catalog of kiosk templates, per-template zip packages and preview images from one
 * fixed HTTPS host into an app-data cache folder. Each download is streamed to a ".part" file,
 * checked, and only then moved over the cached copy. ListAsync fills S_Packages, which later
 * package and preview lookups use to find package names; before that they assume id + ".zip". When
 * a recoverable network, storage or data error occurs, an existing cached file is used instead,
 * and without one Fail raises a readable message. ExtractPackageAsync then rewrites a cached
 * package from the "Layout1" design layout to the chosen appearance mode.
 */
using System.Collections.Concurrent;
using System.IO.Compression;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Brimera.CarreWebComponents.KioskManager.Services;
using Brimera.Objects.Kiosk;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Storage;

namespace SelvoLio.Services.Kiosk;

/// <summary>
/// Télécharge les modèles de borne publiés sur le serveur de fichiers et les prépare pour
/// l'éditeur embarqué.
/// </summary>
public static partial class KioskTemplateService
{
    /// <summary>
    /// Compared with the final request host in DownloadAsync, so a redirect to any other host is
    /// rejected.
    /// </summary>
    private const string Host = "downloads.example";
    private const string BaseUrl = "https://downloads.example/kiosk/";
    private const string CatalogFile = "templates.json";
    private const string PreviewFolder = "previews/";
    private const int MaxEntries = 200;
    /// <summary>
    /// Cap for catalog and package downloads; previews pass MaxPreviewBytes instead.
    /// </summary>
    private const long MaxDownloadBytes = 100L * 1024 * 1024;
    private const long MaxUnzippedBytes = 64L * 1024 * 1024;
    private const long MaxEntryBytes = 16L * 1024 * 1024;
    private const long MaxPreviewBytes = 2L * 1024 * 1024;
    private const string AppearancesCode = "KioskConfig_Appearances";
    private const string DesignLayout = "Layout1";

    private static readonly TimeSpan S_CatalogTimeout = TimeSpan.FromSeconds(15);
    private static readonly TimeSpan S_PackageTimeout = TimeSpan.FromMinutes(3);
    private static readonly TimeSpan S_PreviewTimeout = TimeSpan.FromSeconds(15);
    /// <summary>
    /// The empty string admits package entries that have no extension.
    /// </summary>
    private static readonly string[] S_AllowedExtensions = ["", ".json", ".html", ".png", ".jpg", ".jpeg"];
    private static readonly JsonSerializerOptions S_JsonOptions = new() { PropertyNameCaseInsensitive = true };
    /// <summary>
    /// No client-wide timeout: every DownloadAsync call uses its own CancellationTokenSource and
    /// turns its expiry into a TimeoutException.
    /// </summary>
    private static readonly HttpClient S_Http = new() { Timeout = Timeout.InfiniteTimeSpan };
    private static readonly ConcurrentDictionary<string, string> S_PreviewCache = new();
    /// <summary>
    /// Template id to package file name, filled by ListAsync.
    /// </summary>
    private static readonly ConcurrentDictionary<string, string> S_Packages = new();
    /// <summary>
    /// Package names already refreshed in this process, so EnsurePackageAsync skips the network for
    /// them afterwards.
    /// </summary>
    private static readonly ConcurrentDictionary<string, bool> S_Checked = new();
    /// <summary>
    /// A single permit serializes catalog and package downloads. Preview downloads do not take it.
    /// </summary>
    private static readonly SemaphoreSlim S_DownloadLock = new(1, 1);

    public static Microsoft.Extensions.Logging.ILogger? Logger { get; set; }

    /// <summary>Cache interne de l'application.</summary>
    private static string CacheFolder => Path.Combine(FileSystem.AppDataDirectory, "KioskTemplates");

    /// <summary>
    /// \z anchors at the true end, so a trailing newline fails. Ids allow no dot or slash, which
    /// keeps them safe as file and folder names.
    /// </summary>
    [GeneratedRegex(@"^[A-Za-z0-9_-]+\z")]
    private static partial Regex IdRegex();

    /// <summary>
    /// Dots are allowed but slashes are not, so a package name stays a single file inside
    /// CacheFolder.
    /// </summary>
    [GeneratedRegex(@"^[A-Za-z0-9_.-]+\.zip\z")]
    private static partial Regex PackageNameRegex();

    [GeneratedRegex(@"^[A-Za-z0-9_.-]+\.(jpg|jpeg|png)\z", RegexOptions.IgnoreCase)]
    private static partial Regex PreviewNameRegex();

    #region Catalogue

    /// <summary>
    /// Refreshes the catalog if the server has a newer one, falls back to the cached file when
    /// offline, and records each template's package name.
    /// </summary>
    public static async Task<IReadOnlyList<KioskTemplateInfo>> ListAsync()
    {
        var catalogPath = Path.Combine(CacheFolder, CatalogFile);
        // The lock covers only the download; parsing happens after it is released.
        await S_DownloadLock.WaitAsync();
        try
        {
            Directory.CreateDirectory(CacheFolder);
            await DownloadAsync(CatalogFile, S_CatalogTimeout, ValidateCatalog);
        }
        catch (Exception ex) when (IsRecoverable(ex))
        {
            // A failed refresh is ignored when an older catalog is cached, and that stale copy is
            // parsed below.
            if (!File.Exists(catalogPath))
                throw Fail(ex);
        }
        finally
        {
            S_DownloadLock.Release();
        }

        try
        {
            // The cached catalog is parsed again here, even though ValidateCatalog already parsed
            // it, because a 304 or an offline fallback skips validation.
            var templates = ParseCatalog(await File.ReadAllBytesAsync(catalogPath));
            // Retient le nom du paquet de chaque modèle.
            foreach (var template in templates)
                S_Packages[template.Id] = template.Package ?? template.Id + ".zip";
            return templates;
        }
        catch (Exception ex) when (ex is JsonException or InvalidDataException or IOException)
        {
            // Wraps parse and read errors so callers see one readable exception type.
            throw new InvalidOperationException("Le catalogue des modèles de borne est illisible.", ex);
        }
    }

    /// <summary>Lit le catalogue et écarte les entrées aux noms invalides.</summary>
    private static List<KioskTemplateInfo> ParseCatalog(byte[] json)
    {
        // Skips a UTF-8 byte order mark: a file starting EF BB BF gets offset 3, and any other
        // file gets 0.
        var offset = json is { Length: >= 3 } && json[0] == 0xEF && json[1] == 0xBB && json[2] == 0xBF
            ? 3 : 0; // BOM UTF-8
        // A JSON null literal deserializes to null and is rejected. Null entries and bad ids are
        // dropped, bad preview names are filtered out, and a bad package name becomes null, so
        // ListAsync falls back to id + ".zip".
        return (JsonSerializer.Deserialize<List<KioskTemplateInfo>>(json.AsSpan(offset), S_JsonOptions)
                   ?? throw new InvalidDataException("Catalogue vide."))
            .Where(t => t?.Id != null && IdRegex().IsMatch(t.Id))
            .Select(t => t with
            {
                Name = t.Name ?? t.Id,
                Description = t.Description ?? string.Empty,
                Previews = (t.Previews ?? []).Where(p => p != null && PreviewNameRegex().IsMatch(p)).ToList(),
                Package = t.Package != null && PackageNameRegex().IsMatch(t.Package) ? t.Package : null,
            })
            .ToList();
    }

    /// <summary>
    /// Only the exception matters and the list is discarded; an empty JSON array passes.
    /// </summary>
    private static void ValidateCatalog(string path) => ParseCatalog(File.ReadAllBytes(path)); // lève si le JSON est mauvais

    #endregion

    #region Erreurs

    /// <summary>Erreurs que le cache interne permet d'esquiver.</summary>
    private static bool IsRecoverable(Exception ex) =>
        ex is HttpRequestException or WebException or TimeoutException or OperationCanceledException
           or IOException or UnauthorizedAccessException
           or JsonException or InvalidDataException; // téléchargement inexploitable

    /// <summary>
    /// Yields the outermost exception first, then each inner one in turn.
    /// </summary>
    private static IEnumerable<Exception> Chain(Exception ex)
    {
        for (Exception? current = ex; current != null; current = current.InnerException)
            yield return current;
    }

    /// <summary>Reconnaît un certificat non approuvé, dans n'importe quelle pile TLS.</summary>
    private static bool IsCertificateFailure(Exception ex) => Chain(ex).Any(e =>
        e is AuthenticationException
        || e is WebException { Status: WebExceptionStatus.TrustFailure or WebExceptionStatus.SecureChannelFailure }
        || e is HttpRequestException { HttpRequestError: HttpRequestError.SecureConnectionError }
        || e.GetType().Name.Contains("Ssl", StringComparison.OrdinalIgnoreCase)
        || e.GetType().Name.Contains("Certificate", StringComparison.OrdinalIgnoreCase)
        || new[] { "certificate", "certificat", "ssl", "trust", "hostname", "-1202", "-1200" }
               .Any(w => e.Message.Contains(w, StringComparison.OrdinalIgnoreCase)));

    /// <summary>Message lisible par l'utilisateur selon la cause de l'échec.</summary>
    private static string Describe(Exception ex)
    {
        // Checked before the type switch because a certificate error can be buried in the inner
        // chain under a generic outer exception.
        if (IsCertificateFailure(ex))
            return "Certificat du serveur non valide pour " + Host + ". Contactez le support.";
        // Arms are tried in order. A response with a status code gets the HTTP message first, and
        // socket or connection errors are caught before the generic network arm. JsonException and
        // InvalidDataException reach the final arm.
        return ex switch
        {
            // le serveur a répondu mais refuse le fichier
            HttpRequestException { StatusCode: { } status } =>
                $"Le serveur des modèles de borne a refusé la demande (code HTTP {(int)status}).",
            TimeoutException =>
                "Le serveur des modèles de borne n'a pas répondu à temps. Vérifiez la connexion réseau de la borne.",
            // pas de réseau, ou serveur introuvable sur le réseau de la borne
            _ when Chain(ex).Any(e => e is SocketException
                                      or HttpRequestException { HttpRequestError: HttpRequestError.ConnectionError or HttpRequestError.NameResolutionError })
                => "Pas de réseau ou serveur des modèles de borne injoignable. Vérifiez la connexion réseau de la borne.",
            HttpRequestException or WebException or OperationCanceledException =>
                "Échec de la connexion au serveur des modèles de borne.",
            IOException or UnauthorizedAccessException =>
                "Espace de stockage insuffisant ou inaccessible sur la borne : impossible d'enregistrer les modèles.",
            _ => "Réponse invalide du serveur des modèles de borne (catalogue ou paquet inattendu).",
        };
    }

    /// <summary>Chaîne des exceptions, sans message pour les erreurs de fichiers (chemins locaux).</summary>
    private static string Technical(Exception ex)
    {
        // Keeps at most four levels, for example "HttpRequestException: … > SocketException: …".
        // File errors keep only their type name, since their messages can hold local paths.
        var value = string.Join(" > ", Chain(ex).Take(4).Select(e =>
            e is IOException or UnauthorizedAccessException ? e.GetType().Name : e.GetType().Name + ": " + e.Message));
        // Collapses newlines and runs of whitespace so the detail stays on one line, then cuts it
        // to 300 characters.
        value = Regex.Replace(value, @"\s+", " ");
        return value.Length <= 300 ? value : value[..300];
    }

    /// <summary>Journalise l'échec et le traduit en message lisible, suivi du détail technique.</summary>
    private static InvalidOperationException Fail(Exception ex)
    {
        // Logs the full exception and returns it rather than throwing, so callers write "throw
        // Fail(ex)".
        Logger?.LogWarning(ex, "[KioskTemplateService] Modèles de borne indisponibles");
        return new InvalidOperationException(
            Describe(ex) + "\nDétail technique : " + Technical(ex),
            ex);
    }

    #endregion

    #region Téléchargement

    /// <summary>
    /// Conditional GET of BaseUrl + name into CacheFolder/name. The target is replaced only after
    /// the whole body fits maxBytes and validate accepts it.
    /// </summary>
    private static async Task DownloadAsync(
        string name, TimeSpan timeout, Action<string> validate, long maxBytes = MaxDownloadBytes)
    {
        var target = Path.Combine(CacheFolder, name);
        var partial = target + ".part";
        using var request = new HttpRequestMessage(HttpMethod.Get, BaseUrl + name);
        // Works with the timestamp set from Last-Modified below, so an unchanged file yields 304
        // and is not downloaded again.
        if (File.Exists(target))
            request.Headers.IfModifiedSince = File.GetLastWriteTimeUtc(target);
        // One token bounds the headers, the body copy and the start of validation together.
        using var cts = new CancellationTokenSource(timeout);
        try
        {
            // ResponseHeadersRead lets the size checks below run before the body is buffered.
            using var response = await S_Http.SendAsync(
                request, HttpCompletionOption.ResponseHeadersRead, cts.Token);
            // Refuse une redirection quittant le serveur attendu : le client suit les redirections par défaut.
            var requestUri = response.RequestMessage?.RequestUri;
            // RequestMessage.RequestUri holds the URI after redirects were followed.
            // InvalidDataException counts as recoverable, so callers fall back to their cached
            // copy.
            if (requestUri is not { Scheme: "https" } || requestUri.Host != Host)
                throw new InvalidDataException("Redirection vers un autre hôte ou en clair refusée.");
            // The cached file stays untouched; finally still runs, and no .part file exists.
            if (response.StatusCode == HttpStatusCode.NotModified)
                return; // déjà en cache
            response.EnsureSuccessStatusCode();
            // A missing Content-Length compares as false, leaving the byte count in the loop as
            // the only bound.
            if (response.Content.Headers.ContentLength > maxBytes)
                throw new InvalidDataException("Téléchargement trop volumineux.");
            await using (var source = await response.Content.ReadAsStreamAsync(cts.Token))
            await using (var file = File.Create(partial))
            {
                var buffer = new byte[81920];
                long total = 0;
                int read;
                while ((read = await source.ReadAsync(buffer, cts.Token)) > 0)
                {
                    total += read;
                    // Stops as soon as the running total passes maxBytes. With 2 MiB for previews,
                    // the 26th full 81920-byte chunk crosses 2097152 bytes and throws.
                    if (total > maxBytes)
                        throw new InvalidDataException("Téléchargement trop volumineux.");
                    await file.WriteAsync(buffer.AsMemory(0, read), cts.Token);
                }
            }

            // Aucun fichier partiel défectueux n'est promu en cache.
            await Task.Run(() => validate(partial), cts.Token);
            // Overwrites the previous cached copy in one step, after validation has passed.
            File.Move(partial, target, overwrite: true);
            // Without Last-Modified, the file keeps its local write time, and that time is sent as
            // If-Modified-Since on the next request.
            if (response.Content.Headers.LastModified is { } stamp)
                File.SetLastWriteTimeUtc(target, stamp.UtcDateTime);
        }
        catch (OperationCanceledException) when (cts.IsCancellationRequested)
        {
            // Only this token's expiry becomes a TimeoutException, which Describe reports as the
            // no-response message.
            throw new TimeoutException($"Délai de {timeout.TotalSeconds:0} s dépassé.");
        }
        finally
        {
            // Runs on success, 304 and failure alike; File.Delete does nothing when the file is
            // already gone.
            File.Delete(partial);
        }
    }

    #endregion

    #region Paquet

    /// <summary>
    /// Returns the local path of the template's package, downloading it at most once per process
    /// while a cached file exists.
    /// </summary>
    private static async Task<string> EnsurePackageAsync(string id)
    {
        // Without a prior ListAsync, the package name is assumed to be id + ".zip".
        var package = S_Packages.GetValueOrDefault(id, id + ".zip");
        // The id comes from the caller and is checked here, because it also becomes part of file
        // names.
        if (!IdRegex().IsMatch(id) || !PackageNameRegex().IsMatch(package))
            throw new InvalidOperationException("Nom de paquet invalide pour le modèle « " + id + " ».");
        var path = Path.Combine(CacheFolder, package);
        await S_DownloadLock.WaitAsync();
        try
        {
            if (S_Checked.ContainsKey(package) && File.Exists(path))
                return path;
            Directory.CreateDirectory(CacheFolder);
            try
            {
                await DownloadAsync(package, S_PackageTimeout, ValidatePackage);
            }
            catch (Exception ex) when (IsRecoverable(ex))
            {
                // Hors ligne, on prend le paquet déjà en cache.
                if (!File.Exists(path))
                    throw Fail(ex);
            }

            // Also set after an offline fallback, so this session does not retry the server for
            // this package.
            S_Checked[package] = true;
            return path;
        }
        finally
        {
            S_DownloadLock.Release();
        }
    }

    /// <summary>Contrôle le paquet téléchargé avant sa mise en cache.</summary>
    private static void ValidatePackage(string path)
    {
        // A non-zip file makes OpenRead throw InvalidDataException, which callers treat as
        // recoverable.
        using var zip = ZipFile.OpenRead(path);
        ValidateEntries(zip);
    }

    /// <summary>Borne les volumes et les chemins internes du paquet téléchargé.</summary>
    private static void ValidateEntries(ZipArchive zip)
    {
        // Sums the uncompressed lengths declared by the entries; ReadBytes later bounds the bytes
        // actually read.
        if (zip.Entries.Count > MaxEntries || zip.Entries.Sum(e => e.Length) > MaxUnzippedBytes)
            throw new InvalidDataException("Paquet trop volumineux.");
        foreach (var entry in zip.Entries)
        {
            var name = entry.FullName;
            // Rejects absolute paths, backslashes, drive colons, control characters and any ".."
            // segment, for example "site/../x".
            if (name.StartsWith('/') || name.Contains('\\') || name.Contains(':')
                || name.Any(char.IsControl) || name.Split('/').Contains(".."))
                throw new InvalidDataException("Chemin refusé dans le paquet : " + name);
            // Directory entries end with '/' and skip the extension check.
            if (!name.EndsWith('/') && !S_AllowedExtensions.Contains(
                    Path.GetExtension(name), StringComparer.OrdinalIgnoreCase))
                throw new InvalidDataException("Type de fichier refusé dans le paquet : " + name);
        }
    }

    /// <summary>
    /// Rebase le paquet sur le mode choisi : les entrées de blobs.json sont lues par le dossier
    /// déclaré, pas par le nom du fichier.
    /// </summary>
    /// <returns>Chemin du paquet prêt à charger dans l'éditeur.</returns>
    public static async Task<string> ExtractPackageAsync(
        string id, EKioskAppearanceMode mode, string currentAppearancesJson)
    {
        // Calls to ExtractPackageAsync with the same id and mode rebuild the same output file.
        var source = await EnsurePackageAsync(id);
        // Fichier dédié par modèle et par mode.
        var path = Path.Combine(FileSystem.CacheDirectory, $"kiosk_template_{id}_{mode}.zip");
        // The zip rewrite is synchronous and runs on the thread pool.
        await Task.Run(() => Retarget(source, path, mode, currentAppearancesJson));
        return path;
    }

    /// <summary>
    /// Builds a new zip from blobs.json: each declared entry is copied with Layout1 paths renamed
    /// to the mode, then the site/ files are copied, and the manifest and updated blobs.json are
    /// written last.
    /// </summary>
    private static void Retarget(string source, string path, EKioskAppearanceMode mode, string currentAppearancesJson)
    {
        // Create mode needs a fresh file, so any earlier output is removed first.
        File.Delete(path);
        // One running total covers every entry written, bounded by MaxUnzippedBytes.
        long total = 0;
        using var input = ZipFile.OpenRead(source);
        using var output = ZipFile.Open(path, ZipArchiveMode.Create);
        // blobs.json must exist and hold a JSON array.
        var blobs = JsonNode.Parse(ReadText(input.GetEntry("blobs.json")))!.AsArray();
        // Items that are not objects are skipped but stay in the array written back.
        foreach (var blob in blobs.OfType<JsonObject>().ToList())
        {
            var code = blob["Code"]!.GetValue<string>();
            var entry = blob["Entry"]!.GetValue<string>();
            var bytes = ReadBytes(input.GetEntry(entry) ?? throw new InvalidDataException("Entrée absente du paquet : " + entry));
            // The appearances blob keeps its Code and Entry, and only its content is replaced.
            if (code == AppearancesCode)
            {
                // Le bloc complet du modèle écraserait l'apparence borne existante.
                bytes = Encoding.UTF8.GetBytes(RetargetAppearances(
                    Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'), mode, currentAppearancesJson));
            }
            else
            {
                // For example "site/Layout1/a.png" becomes "site/<mode>/a.png", and the same
                // rename is stored back into the blob.
                code = RetargetCode(code, mode);
                entry = RetargetCode(entry, mode);
                blob["Code"] = code;
                blob["Entry"] = entry;
            }

            AddBounded(output, entry, bytes, ref total);
        }

        foreach (var entry in input.Entries.Where(e => e.FullName.StartsWith("site/", StringComparison.Ordinal)
                                                       && !e.FullName.EndsWith('/')))
        {
            // Files under "site/Layout1/" move to "site/<mode>/"; other site paths only have an
            // inner "/Layout1/" segment renamed.
            var name = entry.FullName.StartsWith("site/" + DesignLayout + "/", StringComparison.Ordinal)
                ? "site/" + mode + "/" + entry.FullName["site/Layout1/".Length..]
                : RetargetCode(entry.FullName, mode);
            AddBounded(output, name, ReadBytes(entry), ref total);
        }

        // The manifest is required and copied unchanged.
        WriteText(output, "manifest.json", ReadText(input.GetEntry("manifest.json")));
        // Written after the loop so it carries the rewritten Code and Entry values.
        WriteText(output, "blobs.json", blobs.ToJsonString());
    }

    /// <summary>
    /// The limit is checked before the entry is created, so an entry that would exceed it is never
    /// added.
    /// </summary>
    private static void AddBounded(ZipArchive output, string name, byte[] bytes, ref long total)
    {
        total += bytes.Length;
        if (total > MaxUnzippedBytes)
            throw new InvalidDataException("Paquet trop volumineux.");

        using var stream = output.CreateEntry(name).Open();
        stream.Write(bytes);
    }

    /// <summary>
    /// Only a segment between two slashes is renamed; "Layout1/x" at the start or "a/Layout1" at
    /// the end stays as it is.
    /// </summary>
    private static string RetargetCode(string code, EKioskAppearanceMode mode)
        => code.Replace("/" + DesignLayout + "/", "/" + mode + "/", StringComparison.Ordinal);

    /// <summary>
    /// Les autres apparences sont conservées : le modèle remplace uniquement celle du mode choisi,
    /// sans lien d'accueil.
    /// </summary>
    private static string RetargetAppearances(string templateJson, EKioskAppearanceMode mode, string currentAppearancesJson)
    {
        // The template must contain "Layout1Appearance". Its "/Layout1/" paths are renamed in the
        // serialized text.
        var template = JsonNode.Parse(templateJson)!.AsObject();
        var appearance = template["Layout1Appearance"]!.ToJsonString()
            .Replace("/Layout1/", "/" + mode + "/", StringComparison.Ordinal);
        // The current appearances are used as the base, or the template itself when they are
        // blank. A JSON null literal also falls back to the template.
        var appearances = JsonNode.Parse(string.IsNullOrWhiteSpace(currentAppearancesJson)
            ? templateJson
            : currentAppearancesJson) ?? JsonNode.Parse(templateJson)!;
        var root = appearances.AsObject();
        var retargeted = JsonNode.Parse(appearance)!;
        // Clears the welcome link so the copied appearance carries none.
        if (retargeted["Welcome"] is JsonObject welcome)
            welcome["UrlLink"] = string.Empty;
        // Replaces only the "<mode>Appearance" key; every other key of the base is kept.
        root[mode + "Appearance"] = retargeted;
        return root.ToJsonString();
    }

    /// <summary>
    /// Reads the entry in chunks, checking the limit before each write: with 16 MiB, a chunk taking
    /// the buffer past 16777216 bytes throws, and the message shows 16 Mo.
    /// </summary>
    private static byte[] ReadBytes(ZipArchiveEntry entry)
    {
        using var stream = entry.Open();
        using var buffer = new MemoryStream();
        var chunk = new byte[81920];
        int read;
        while ((read = stream.Read(chunk, 0, chunk.Length)) > 0)
        {
            // Borne la mémoire consommée par une entrée.
            if (buffer.Length + read > MaxEntryBytes)
                throw new InvalidDataException($"« {entry.FullName} » dépasse {MaxEntryBytes >> 20} Mo.");
            buffer.Write(chunk, 0, read);
        }

        return buffer.ToArray();
    }

    /// <summary>
    /// A missing entry becomes InvalidDataException; a leading BOM is stripped before parsing.
    /// </summary>
    private static string ReadText(ZipArchiveEntry? entry)
        => Encoding.UTF8.GetString(ReadBytes(entry ?? throw new InvalidDataException("Entrée absente du paquet.")))
            .TrimStart('\uFEFF');

    private static void WriteText(ZipArchive zip, string entry, string text)
    {
        using var stream = zip.CreateEntry(entry).Open();
        // GetBytes emits no byte order mark.
        stream.Write(Encoding.UTF8.GetBytes(text));
    }

    #endregion

    #region Aperçus en mode dégradé

    /// <summary>
    /// Renvoie la capture d'un modèle sous forme d'URI data, ou une chaîne vide si elle est absente.
    /// </summary>
    public static async Task<string> LoadPreviewAsync(string id, string file)
    {
        // The cache is read before the names are checked. Only non-empty results are stored, so a
        // missing capture is looked up again on every call.
        var key = id + "/" + file;
        if (S_PreviewCache.TryGetValue(key, out var cached))
            return cached;
        // Invalid names return empty without any network or disk access.
        if (!IdRegex().IsMatch(id) || !PreviewNameRegex().IsMatch(file))
            return string.Empty;
        // The URL path "id/file" and the local path CacheFolder/id/file match, since DownloadAsync
        // combines CacheFolder with the same key.
        var target = Path.Combine(CacheFolder, id, file);
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(target)!);
            // Preview downloads do not take S_DownloadLock.
            await DownloadAsync(key, S_PreviewTimeout, ValidatePreview, MaxPreviewBytes);
        }
        catch (Exception ex) when (IsRecoverable(ex))
        {
            // Dégrade sans erreur visible : repli sur le paquet en cache, puis capture absente.
            Logger?.LogInformation(ex, "[KioskTemplateService] Capture {Key} non lue sur le serveur", key);
        }

        // The package is read only when no capture file was saved.
        var bytes = File.Exists(target)
            ? await File.ReadAllBytesAsync(target)
            : await ReadPreviewFromCachedPackageAsync(id, file);
        // A null result from the package fallback gives an empty string.
        var uri = bytes == null ? string.Empty : "data:" + MimeOf(bytes) + ";base64," + Convert.ToBase64String(bytes);
        if (uri.Length > 0)
            S_PreviewCache[key] = uri;
        return uri;
    }

    /// <summary>Distingue un JPEG d'un PNG par sa signature.</summary>
    private static string MimeOf(byte[] bytes)
        => bytes is { Length: >= 3 } && bytes[0] == 0xFF && bytes[1] == 0xD8 && bytes[2] == 0xFF
            ? "image/jpeg"
            : "image/png";

    /// <summary>
    /// Requires at least 8 bytes, beginning with the JPEG start marker or exactly the 8-byte PNG
    /// signature.
    /// </summary>
    private static void ValidatePreview(string path)
    {
        var head = new byte[8];
        using var stream = File.OpenRead(path);
        if (stream.Read(head, 0, head.Length) < head.Length
            || (head is not [0xFF, 0xD8, 0xFF, ..]
                && head is not [0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A]))
            throw new InvalidDataException("Capture invalide.");
    }

    /// <summary>
    /// Looks for "previews/" + file inside the cached package.
    /// </summary>
    private static Task<byte[]?> ReadPreviewFromCachedPackageAsync(string id, string file)
        => Task.Run<byte[]?>(() =>
        {
            // Repli : capture lue dans le paquet déjà en cache.
            var package = Path.Combine(CacheFolder, S_Packages.GetValueOrDefault(id, id + ".zip"));
            // Returns null instead of downloading when no package is cached.
            if (!File.Exists(package))
                return null;
            try
            {
                using var zip = ZipFile.OpenRead(package);
                var entry = zip.GetEntry(PreviewFolder + file);
                return entry == null ? null : ReadBytes(entry);
            }
            catch (InvalidDataException)
            {
                // Unreadable zips and entries over MaxEntryBytes yield no capture; other
                // exceptions propagate.
                return null;
            }
        });

    #endregion
}
