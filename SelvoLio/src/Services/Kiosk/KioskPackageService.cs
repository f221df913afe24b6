using System.IO.Compression;
using System.Text.Json;
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using Brimera.Objects.Services.BusinessServices;
using CommunityToolkit.Maui.Storage;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;

namespace SelvoLio.Services.Kiosk;

/// <summary>
/// Paquet de configuration de borne : un .zip que l'employé emporte de la caisse principale
/// vers une borne sur laquelle aucun logiciel n'est installé. L'index garde pour chaque blob
/// son code, son nom, sa catégorie, sa description, sa date de modification et ses indicateurs.
/// Seules les catégories de borne (configuration et images) y figurent, plus les sites publiés.
/// </summary>
public sealed class KioskPackageService( BlobDataService blobDataService,
                                         Microsoft.Extensions.Logging.ILogger logger )
{
    private readonly BlobDataService _BlobDataService = blobDataService;
    private readonly Microsoft.Extensions.Logging.ILogger _Logger = logger;

    /// <summary>
    /// Only these two categories are exported, and IsAccepted refuses any index entry whose
    /// category is not in this list, so adding a category here also opens it to import.
    /// </summary>
    private static readonly string[] S_Categories = ["KioskConfig", "KioskImage"];

    /// <summary>
    /// Ce qu'une borne télécharge elle-même au démarrage : son apparence (images). Sa
    /// configuration d'appareil passe seulement par l'import du paquet (voir <see cref="ImportAsync"/>),
    /// pour rester cohérente avec ce qu'on a conçu et publié.
    /// </summary>
    public static IReadOnlyList<string> LocalSyncCategories { get; } = ["KioskImage"];

    /// <summary>
    /// ReadManifest returns null for any other format value, so a change to the archive layout
    /// needs this number raised to keep older readers from loading it.
    /// </summary>
    public const int CurrentFormat = 1;
    private const string ManifestName = "manifest.json";
    private const string IndexName = "blobs.json";
    private const string BlobsFolder = "blobs/";

    /// <summary>
    /// Les sites publiés sont rangés sous la racine site/, un dossier par mode d'apparence.
    /// </summary>
    private const string SiteFolder = "site/";

    /// <summary>
    /// L'ancien emplacement n'est lu qu'à l'import : un paquet déjà emporté en borne et un
    /// paquet pris avant cette version restent chargeables.
    /// </summary>
    private const string LegacySiteFolder = "blobs/KioskWebSite/";

    private static readonly JsonSerializerOptions S_JsonOptions = new() { WriteIndented = true };

    public async Task<KioskPackageResult> BuildAsync( IProgress<string> progress = null )
    {
        // The name is built from local time to the second. Two builds in the same second give the
        // same path, and ZipArchiveMode.Create does not open a file that already exists.
        var path = Path.Combine( FileSystem.CacheDirectory, $"kiosk_{DateTime.Now:yyyy-MM-dd_HH-mm-ss}.zip" );
        var errors = new List<string>();
        var index = new List<KioskPackageEntry>();
        var siteFiles = KioskWebPublishLocalStore.EnumerateSiteFiles().ToList();

        using (var zip = ZipFile.Open( path, ZipArchiveMode.Create ))
        {
            foreach (var category in S_Categories)
            {
                var list = await _BlobDataService.SearchBlobDataApiAsync( new BlobDataFilter { Category = category } );
                if (!list.IsSuccess || list.Data?.BlobDataLines == null)
                {
                    errors.Add( $"{category} : liste illisible ({list.ErrorMessage})" );
                    continue;
                }

                // Seuls les blobs non vides sont retenus ; si aucun ne l'est, la liste est prise entière.
                var lines = list.Data.BlobDataLines.Any( l => l.Size != 0 )
                    ? list.Data.BlobDataLines.Where( l => l.Size != 0 ).ToList()
                    : list.Data.BlobDataLines.ToList();

                for (var i = 0; i < lines.Count; i++)
                {
                    var line = lines[i];
                    progress?.Report( $"{category} {i + 1}/{lines.Count}" );

                    var blob = await _BlobDataService.GetBlobDataApiAsync( line.Code );
                    if (!blob.IsSuccess || blob.Data == null)
                    {
                        errors.Add( $"{line.Code} : lecture impossible" );
                        continue;
                    }

                    // Un blob sans données n'a ni entrée binaire dans le .zip ni ligne dans l'index.
                    if (blob.Data.Data is not { Length: > 0 } bytes)
                        continue;

                    // Zip entry names use '/', so a code such as "a\b.png" is stored as
                    // "blobs/a/b.png". The import reads it back through the Entry value kept in
                    // the index.
                    var entryName = BlobsFolder + line.Code.Replace( '\\', '/' );
                    var entry = zip.CreateEntry( entryName, CompressionLevel.Fastest );
                    // In Create mode only one entry can be open for writing at a time. This stream
                    // is disposed at the end of each pass, before the next CreateEntry.
                    await using var writer = entry.Open();
                    await writer.WriteAsync( bytes );

                    // An index line is added only after its bytes are written, so every indexed
                    // entry exists in this archive.
                    index.Add( new KioskPackageEntry( line.Code, blob.Data.Name, category,
                                                      blob.Data.Description, blob.Data.xModifiedDate,
                                                      blob.Data.xFlags, entryName ) );
                }
            }

            foreach (var (relativePath, sourcePath) in siteFiles)
            {
                zip.CreateEntryFromFile( sourcePath, SiteFolder + relativePath, CompressionLevel.Fastest );
            }

            // Counts per category, for example 3 KioskConfig and 12 KioskImage, plus "Site" for
            // the total number of site files across all modes.
            var contents = index.GroupBy( e => e.Category ).ToDictionary( g => g.Key, g => g.Count() );
            if (siteFiles.Count > 0)
                contents["Site"] = siteFiles.Count;

            var manifest = new KioskPackageManifest( CurrentFormat, DateTime.UtcNow, contents );
            // The manifest and index are written last, so they list only what was actually stored.
            // Blobs that failed are reported in errors and do not stop the build.
            WriteJson( zip, ManifestName, manifest );
            WriteJson( zip, IndexName, index );
        }

        // The count adds blobs and site files together, so 15 blobs and 40 site files give 55.
        return new KioskPackageResult( index.Count + siteFiles.Count, errors, path );
    }

    public KioskPackageManifest ReadManifest( string zipPath )
    {
        try
        {
            using var zip = ZipFile.OpenRead( zipPath );
            var manifest = ReadJson<KioskPackageManifest>( zip, ManifestName );
            // A missing manifest and a manifest with another format both give null, the same
            // result as an unreadable archive.
            return manifest?.Format == CurrentFormat ? manifest : null;
        }
        catch (Exception ex)
        {
            _Logger.LogWarning( ex, "[KioskPackageService.ReadManifest] Paquet illisible : {Path}", zipPath );
            return null;
        }
    }

    /// <summary>
    /// Importe un paquet dans le stockage de configuration de cette station-caisse ; tout ce
    /// qui n'est pas accepté apparaît dans <see cref="KioskPackageResult.Errors"/> au lieu
    /// d'être ignoré en silence.
    /// </summary>
    public async Task<KioskPackageResult> ImportAsync( string zipPath, IProgress<string> progress = null )
    {
        var errors = new List<string>();
        var index = new List<KioskPackageEntry>();
        int done;

        using (var zip = ZipFile.OpenRead( zipPath ))
        {
            // Without an index the blob loop does nothing, and only the site folders are imported.
            index = ReadJson<List<KioskPackageEntry>>( zip, IndexName ) ?? [];
            done = 0;

            for (var i = 0; i < index.Count; i++)
            {
                var item = index[i];
                progress?.Report( $"{i + 1}/{index.Count}" );

                // Ce que la borne gère elle-même ne repasse pas par l'import : un paquet
                // antérieur pouvait encore en transporter, on l'ignore plutôt que le dire refusé.
                if (item.Category == "WebPublish")
                    continue;

                // This check runs before any entry is read, so a code that is absolute, has a
                // drive colon, or contains a ".." segment never reaches the save.
                if (!IsAccepted( item ))
                {
                    errors.Add( $"{item.Code} : refusé" );
                    continue;
                }

                var entry = zip.GetEntry( item.Entry );
                if (entry == null)
                {
                    errors.Add( $"{item.Code} : absent du paquet" );
                    continue;
                }

                byte[] bytes;
                await using (var stream = entry.Open())
                await using (var buffer = new MemoryStream())
                {
                    await stream.CopyToAsync( buffer );
                    bytes = buffer.ToArray();
                }

                var blob = new BlobData
                {
                    Code              = item.Code,
                    Name              = item.Name,
                    Category          = item.Category,
                    Description       = item.Description,
                    Data              = bytes,
                    xModifiedDate     = item.XModifiedDate,
                    xFlags            = item.XFlags
                };

                // KioskConfig blobs go through their own save call. Every other accepted category
                // is saved with its data.
                var saved = item.Category == "KioskConfig"
                    ? await _BlobDataService.SaveKioskConfigBlobDataApiAsync( blob )
                    : await _BlobDataService.SaveBlobDataApiAsync( blob );

                // Only successful saves are counted. A failed save adds its message and does not
                // stop the remaining items.
                if (saved.IsSuccess)
                    done++;
                else
                    errors.Add( $"{item.Code} : {saved.ErrorMessage}" );
            }

            // Apparence : images de chaque site + choix du mode. Écriture disque, confiée
            // au thread pool.
            done += await Task.Run( () => ImportSite( zip, errors ) );
        }

        return new KioskPackageResult( done, errors, null );
    }

    /// <summary>
    /// Importe l'apparence emportée : un dossier sous site/ par site, plus l'ancien
    /// dossier legacy des paquets antérieurs. Les erreurs rejoignent le résultat de
    /// l'import — rien ne passe sous silence.
    /// </summary>
    private static int ImportSite( ZipArchive zip, List<string> errors )
    {
        var done = 0;
        // Le nouveau dossier site/ prime sur l'ancien si un paquet les porte tous
        // les deux — le tri assure le déterminisme.
        foreach (var top in zip.Entries
                               .Where( e => !e.FullName.EndsWith( '/' ) )
                               .Select( e => e.FullName.StartsWith( SiteFolder, StringComparison.Ordinal )
                                             ? (Entry: e, Parts: e.FullName[SiteFolder.Length..].Split( '/', 2 ), IsSitePrefix: true)
                                             : e.FullName.StartsWith( LegacySiteFolder, StringComparison.Ordinal )
                                               ? (Entry: e, Parts: e.FullName[LegacySiteFolder.Length..].Split( '/', 2 ), IsSitePrefix: false)
                                               : (Entry: null, Parts: null, IsSitePrefix: false) )
                               .Where( e => e.Entry != null && e.Parts.Length == 2 )
                               .GroupBy( e => e.Parts[0] ))
        {
            // IsDefined is needed because TryParse also accepts numeric names such as "7" that
            // match no defined mode.
            if (!Enum.TryParse<EKioskAppearanceMode>( top.Key, out var mode ) ||
                !Enum.IsDefined( mode ))
            {
                errors.Add( $"Site {top.Key} : format inconnu" );
                continue;
            }

            try
            {
                // site/ entries are sorted first, so DistinctBy keeps the site/ copy when a file
                // also exists under the legacy folder. The comparison ignores case, so "Logo.png"
                // and "logo.png" count as one file.
                var files = KioskWebPublishLocalStore.ReadEntries(
                    top.OrderByDescending( e => e.IsSitePrefix )
                        .DistinctBy( e => e.Parts[1], StringComparer.OrdinalIgnoreCase )
                        .Select( e => (e.Entry, e.Parts[1]) ));
                KioskWebPublishLocalStore.WriteSite( mode, files );
                done += files.Count;
            }
            catch (InvalidDataException ex)
            {
                // Only InvalidDataException becomes an error line. Any other exception leaves
                // ImportAsync.
                errors.Add( $"Site {mode} : {ex.Message}" );
            }
        }
        return done;
    }

    private static bool IsAccepted( KioskPackageEntry item )
    {
        // An empty code or a category outside S_Categories is refused.
        if (string.IsNullOrWhiteSpace( item.Code ) || !S_Categories.Contains( item.Category ))
            return false;
        // Rooted paths and any code with ':' are refused, whichever separator the code uses.
        if (item.Code.StartsWith( '/' ) || item.Code.StartsWith( '\\' ) || item.Code.Contains( ':' ))
            return false;
        // Both '/' and '\' are treated as separators, so "x\..\y" is caught as well as "x/../y".
        return !item.Code.Split( '/', '\\' ).Contains( ".." );
    }

    // ─── ZIP / JSON ─────────────────────────────────────────────────────────────────────────

    private static void WriteJson<T>( ZipArchive zip, string name, T value )
    {
        using var stream = zip.CreateEntry( name ).Open();
        JsonSerializer.Serialize( stream, value, S_JsonOptions );
    }

    private static T ReadJson<T>( ZipArchive zip, string name )
    {
        // A missing entry gives default, which is null for the manifest and index types read here.
        var entry = zip.GetEntry( name );
        if (entry == null)
            return default;
        using var stream = entry.Open();
        return JsonSerializer.Deserialize<T>( stream );
    }

    // ─── Sélection et enregistrement ────────────────────────────────────────────────────────

    /// <summary>
    /// Sélecteur limité aux paquets (.zip), filtrés par type UTI, type MIME ou extension
    /// selon la plateforme.
    /// </summary>
    public static async Task<string> PickPackageAsync()
    {
        var options = new PickOptions
        {
            PickerTitle = "Choisir un paquet de borne (.zip)",
            FileTypes = new FilePickerFileType( new Dictionary<DevicePlatform, IEnumerable<string>>
            {
                { DevicePlatform.MacCatalyst, ["public.zip-archive"] },
                { DevicePlatform.iOS,         ["public.zip-archive"] },
                { DevicePlatform.Android,     ["application/zip", "application/x-zip-compressed", "application/octet-stream"] },
                { DevicePlatform.WinUI,       [".zip"] }
            } )
        };

        var result = await FilePicker.PickAsync( options );
        // Null when the user cancels the picker.
        return result?.FullPath;
    }

    /// <summary>
    /// Copie le paquet créé en cache vers l'emplacement choisi par l'utilisateur via FileSaver.
    /// </summary>
    public static async Task<FileSaverResult> SaveToUserLocationAsync( string zipPath )
    {
        await using var stream = File.OpenRead( zipPath );
        // The suggested file name is the cache name, including its timestamp.
        return await FileSaver.Default.SaveAsync( Path.GetFileName( zipPath ), stream );
    }
}
