using Brimera.ApplicationObjects;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.FileProviders.Physical;
using Microsoft.Extensions.Primitives;

namespace SelvoLio.Views.BlazorShared.Hosting;

/// <summary>
/// Sert le dossier data de la station sous le chemin virtuel <c>blob/</c>.
/// </summary>
/// <remarks>
/// Le navigateur charge les ressources a la demande, par exemple
/// <c>blob/ProductMin/0.png</c>.
///
/// Lecture seule, extensions et dossiers fixes : aucune navigation dans le
/// systeme de fichiers. Le provider physique se recree si le dossier data
/// courant change.
/// </remarks>
public sealed class BlobFileProvider : IFileProvider, IDisposable
{
    public const string Prefix = "blob";

    /// <summary>
    /// The first segment after blob/ must be one of these folders, compared case-insensitively.
    /// </summary>
    private static readonly HashSet<string> _AllowedRoots = new(StringComparer.OrdinalIgnoreCase)
    {
        "ProductMin", "ProductNormal", "KioskImage", "KioskWebSite",
    };

    /// <summary>
    /// Only these extensions are served. Any other file resolves as not found.
    /// </summary>
    private static readonly HashSet<string> _AllowedExtensions = new(StringComparer.OrdinalIgnoreCase)
    {
        ".png", ".jpg", ".jpeg", ".webp", ".gif", ".svg", ".bmp", ".ico",
        ".mp4", ".webm",
        ".html", ".htm", ".css", ".js", ".json",
        ".woff", ".woff2", ".ttf",
    };

    private readonly Lock _Lock = new();
    private string? _RootPath;
    private PhysicalFileProvider? _Physical;

    public IFileInfo GetFileInfo(string subpath)
    {
        if (!TryGetRelativePath(subpath, out string relativePath))
            return new NotFoundFileInfo(subpath);
        // Null when no data folder is set or it does not exist, and the request then resolves as
        // not found.
        var physical = GetPhysicalProvider();
        return physical?.GetFileInfo(relativePath) ?? new NotFoundFileInfo(subpath);
    }

    /// <summary>
    /// Pas de listage du dossier blob.
    /// </summary>
    public IDirectoryContents GetDirectoryContents(string subpath)
        => NotFoundDirectoryContents.Singleton;

    /// <summary>
    /// No change notifications are raised. Files are read as they stand on each request.
    /// </summary>
    public IChangeToken Watch(string filter)
        => NullChangeToken.Singleton;

    private static bool TryGetRelativePath(string subpath, out string relativePath)
    {
        relativePath = string.Empty;
        // Les chemins peuvent arriver en separateurs natifs (antislash sur Windows) :
        // on les ramene en barres obliques.
        var normalized = subpath.Replace('\\', '/').TrimStart('/');
        // Example: "\blob\ProductMin\0.png" becomes "blob/ProductMin/0.png" and passes, while
        // "blobs/x.png" fails.
        if (!normalized.StartsWith($"{Prefix}/", StringComparison.OrdinalIgnoreCase))
            return false;
        var segments = normalized[(Prefix.Length + 1)..]
            .Split('/', StringSplitOptions.RemoveEmptyEntries);
        // A folder and a file name are both required. Any ".." segment is rejected so the path
        // cannot leave the allowed folder.
        if (segments.Length < 2
            || !_AllowedRoots.Contains(segments[0])
            || Array.Exists(segments, segment => segment is ".."))
            return false;
        var extension = Path.GetExtension(segments[^1]);
        if (!_AllowedExtensions.Contains(extension))
            return false;
        // Empty segments are dropped, so "blob/ProductMin//0.png" maps to "ProductMin/0.png".
        relativePath = string.Join('/', segments);
        return true;
    }

    private PhysicalFileProvider? GetPhysicalProvider()
    {
        var root = BusinessContext.Current?.GetDataDirPath();
        if (string.IsNullOrEmpty(root) || !Directory.Exists(root))
            return null;
        lock (_Lock)
        {
            // The provider is reused while the data folder stays the same. A new folder disposes
            // the old provider and creates one on the new root.
            if (_Physical != null && string.Equals(_RootPath, root, StringComparison.OrdinalIgnoreCase))
                return _Physical;
            _Physical?.Dispose();
            // The Sensitive filter keeps hidden, system and dot-prefixed files from being served.
            _Physical = new PhysicalFileProvider(root, ExclusionFilters.Sensitive);
            _RootPath = root;
            return _Physical;
        }
    }

    public void Dispose()
    {
        _Physical?.Dispose();
    }
}
