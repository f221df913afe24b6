/*
 * Holds the state of a dialog for uploading a small static site. Locally picked files are checked
 * by ValidateFile, kept in a private list without case-insensitive duplicate names, and summed
 * together with the files already on the server. Each change to that list raises OnFilesChanged
 * and then property notifications for HasFiles and TotalSize. The caller reports upload progress
 * through SetUploading.
 */
using Brimera.CarreWebComponents.Models;
using Brimera.Objects;
using Brimera.Objects.UIConfig;

namespace Brimera.CarreWebComponents.KioskManager.Components.DialogConfig;

public class WebPublishDialogModel : BlazorDialogModelBase
{
    /// <summary>
    /// 20 × 1024 × 1024 = 20,971,520 bytes.
    /// </summary>
    public const long MaxQuotaBytes = 20 * 1024 * 1024; // 20 Mo

    public WebPublishDialogModel()
    {
        Title = "Publier votre site web";
    }

    public string Subtitle => "Glissez-déposez vos fichiers ou dossiers ici";

    public Action<bool?>? Callback { get; set; }
    public UIImageKey? SiteKey { get; set; }
    public bool IsLoadingServerFiles { get; set; }

    public IReadOnlyList<BlobDataLine> ServerFiles { get; set; } = Array.Empty<BlobDataLine>();

    /// <summary>
    /// Passes false to the callback before closing, so the caller can tell this backward step apart
    /// from other outcomes.
    /// </summary>
    public void GoBackward() { Callback?.Invoke(false); RequestClose(); }

    /// <summary>
    /// Byte limits per extension; the comparer lets ".PNG" find ".png", and any extension not
    /// listed is rejected.
    /// </summary>
    private static readonly Dictionary<string, long> S_AllowedExtensions =
        new(StringComparer.OrdinalIgnoreCase)
        {
            { ".html", 500 * 1024 },       { ".htm",  500 * 1024 },
            { ".css",  500 * 1024 },       { ".js",   500 * 1024 },
            { ".json", 500 * 1024 },
            { ".jpg",  3  * 1024 * 1024 }, { ".jpeg", 3 * 1024 * 1024 },
            { ".png",  3  * 1024 * 1024 }, { ".gif",  3 * 1024 * 1024 },
            { ".webp", 3  * 1024 * 1024 }, { ".svg",  500 * 1024 },
        };

    /// <summary>
    /// Checks run in order (extension, size, then the single-HTML rule) and the first failure
    /// returns its message. For example, a 4 MB "logo.PNG" finds the 3,145,728-byte limit and fails
    /// on size. existingFiles matters only for HTML: any name there ending in .html or .htm blocks
    /// another, and null names are skipped.
    /// </summary>
    public static (bool Valid, string? Error) ValidateFile(string name, long size, IEnumerable<BlobData> existingFiles)
    {
        string ext = Path.GetExtension(name);
        if (string.IsNullOrEmpty(ext) || !S_AllowedExtensions.TryGetValue(ext, out long maxSize))
        {
            string label = string.IsNullOrEmpty(ext) ? "sans extension" : ext;
            return (false, $"\"{name}\" : type non autorisé ({label}). Les vidéos doivent être hébergées ailleurs (ex : Dropbox).");
        }
        if (size > maxSize)
            return (false, $"\"{name}\" dépasse la limite ({FormatSize(maxSize)} max pour les fichiers {ext}).");
        bool isHtml = ext.Equals(".html", StringComparison.OrdinalIgnoreCase)
                   || ext.Equals(".htm",  StringComparison.OrdinalIgnoreCase);
        if (isHtml && existingFiles.Any(f =>
                (f.Name?.EndsWith(".html", StringComparison.OrdinalIgnoreCase) ?? false)
                || (f.Name?.EndsWith(".htm",  StringComparison.OrdinalIgnoreCase) ?? false)))
            return (false, "Un seul fichier HTML autorisé — supprimez le fichier HTML existant avant d'en ajouter un nouveau.");
        return (true, null);
    }

    private readonly List<BlobData> _Files = new();
    public IReadOnlyList<BlobData> UploadedFiles => _Files.AsReadOnly();
    public bool HasFiles => _Files.Count > 0;
    /// <summary>
    /// Sums ExtraI1 over the local files, counting null as 0.
    /// </summary>
    public long TotalBytes => _Files.Sum(f => (long)(f.ExtraI1 ?? 0));

    public string TotalSize => FormatSize(TotalBytes);

    public long ServerTotalBytes => ServerFiles.Sum(f => (long)f.Size);

    public long CombinedTotalBytes
    {
        get
        {
            // A server entry is matched by the file-name part of its Code, so "site/index.html"
            // matches a local "INDEX.html" and its server size drops out, keeping a replaced file
            // from being counted twice.
            long serverOnly = ServerFiles
                .Where(s => !_Files.Any(f => f.Name.Equals(Path.GetFileName(s.Code), StringComparison.OrdinalIgnoreCase)))
                .Sum(s => (long)s.Size);
            return serverOnly + TotalBytes;
        }
    }

    public string CombinedTotalSize => FormatSize(CombinedTotalBytes);

    private bool _IsUploading;
    public bool IsUploading
    {
        get => _IsUploading;
        private set => SetProperty(ref _IsUploading, value);
    }

    public void SetUploading(bool uploading) => IsUploading = uploading;

    public event Action? OnFilesChanged;

    public void AddFiles(IEnumerable<BlobData> files)
    {
        // Names are compared ignoring case against files already listed, including earlier ones
        // from the same batch, so the first file with a name wins.
        foreach (var f in files)
            if (!_Files.Any(x => x.Name.Equals(f.Name, StringComparison.OrdinalIgnoreCase)))
                _Files.Add(f);
        OnFilesChanged?.Invoke();
        NotifyPropertyChanged(nameof(HasFiles));
        NotifyPropertyChanged(nameof(TotalSize));
    }

    public void RemoveFile(BlobData file)
    {
        // If the file is not in the list, the list stays unchanged but the notifications still
        // fire.
        _Files.Remove(file);
        OnFilesChanged?.Invoke();
        NotifyPropertyChanged(nameof(HasFiles));
        NotifyPropertyChanged(nameof(TotalSize));
    }

    public void ClearAllFiles()
    {
        _Files.Clear();
        OnFilesChanged?.Invoke();
        NotifyPropertyChanged(nameof(HasFiles));
        NotifyPropertyChanged(nameof(TotalSize));
    }

    /// <summary>
    /// Each step divides by 1024 and shows one decimal in the current culture; for example,
    /// 1,536,000 bytes gives about 1.46, shown as "1.5 Mo".
    /// </summary>
    public static string FormatSize(long bytes)
    {
        if (bytes < 1024)              return $"{bytes} o";
        if (bytes < 1024 * 1024)       return $"{bytes / 1024.0:n1} Ko";
        if (bytes < 1024 * 1024 * 1024) return $"{bytes / 1024.0 / 1024:n1} Mo";
        return $"{bytes / 1024.0 / 1024 / 1024:n1} Go";
    }
}
