/*
 * Mirrors server blob data into a local data directory, storing each blob at a path built from its
 * code under the configured data directory. Most API methods pass straight through to the blob API
 * service; the sync methods search a category, fetch each blob with a separate get call and write
 * it to disk, setting the file's last write time to the blob's modification date. SyncCategory
 * uses that timestamp to download only missing or outdated files and then deletes local files the
 * server no longer lists, while ForceDownloadCategory clears the category first and downloads
 * everything. A code whose path would resolve outside the data directory gets a null path.
 */
using Brimera.TechnicalServices;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging;

namespace Brimera.Objects.Services.BusinessServices;

/// <summary>
/// Service local de synchronisation des blob data vers un répertoire local
/// </summary>
public class BlobDataService
{
    private readonly ConfigDataStore _ConfigDataStore;

    private readonly ApiServices.BlobDataApiService _ApiService;

    private readonly Brimera.TechnicalServices.IFileSystemService _FileSystemService;

    private readonly IMemoryCache _MemoryCache;

    private readonly ILogger<BlobDataService> _Logger;

    public BlobDataService(
        ConfigDataStore configDataStore,
        ApiServices.BlobDataApiService apiService,
        Brimera.TechnicalServices.IFileSystemService fileSystemService,
        IMemoryCache memoryCache,
        ILogger<BlobDataService> logger)
    {
        _ConfigDataStore = configDataStore;
        _ApiService = apiService;
        _MemoryCache = memoryCache;
        _Logger = logger;
        _FileSystemService = fileSystemService;
    }

    /// <summary>
    /// Supprimer un blob data.
    /// </summary>
    public async Task<ApiResult<bool>> DeleteBlobDataApiAsync(string code)
    {
        return await _ApiService.DeleteBlobDataApiAsync(code);
    }

    /// <summary>
    /// Récupérer un blob data.
    /// </summary>
    public async Task<ApiResult<BlobData>> GetBlobDataApiAsync(string code)
    {
        return await _ApiService.GetBlobDataApiAsync(code);
    }

    /// <summary>
    /// Récupérer la liste paginée de blob data à partir de filtres.
    /// </summary>
    public async Task<ApiResult<BlobDataResult>> GetBlobDataListApiAsync(BlobDataFilter filters)
    {
        return await _ApiService.GetBlobDataListApiAsync(filters);
    }

    /// <summary>
    /// Sauvegarder un blob data.
    /// </summary>
    public async Task<ApiResult<BlobData>> SaveBlobDataApiAsync(BlobData blobData, bool writeToDiskNoException = false)
    {
        // The local write is optional and runs before the API save; any exception from it is
        // logged and swallowed, so the server save is still attempted.
        if (writeToDiskNoException)
        {
            try
            {
                string FilePath = GetBlobDataPath(blobData.Code);
                var directory = Path.GetDirectoryName(FilePath);
                if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                await _FileSystemService.WriteAllBytesAsync(FilePath, blobData.Data);
                // Setting the file time to the blob's modification date keeps SyncCategory from
                // treating the file as outdated and downloading it again.
                _FileSystemService.SetLastWriteTimeUtc(FilePath, blobData.xModifiedDate);
            }
            catch (Exception ex)
            {
                _Logger.LogError(ex, "Erreur lors de l'écriture du blob data sur le disque : " + blobData.Code);
            }
        }

        return await _ApiService.SaveBlobDataApiAsync(blobData);
    }

    public async Task<ApiResult<BlobData>> SaveKioskConfigBlobDataApiAsync(BlobData blobData)
    {
        return await _ApiService.SaveKioskConfigBlobDataApiAsync(blobData);
    }

    /// <summary>
    /// Rechercher des blob data avec les filtres
    /// </summary>
    public async Task<ApiResult<BlobDataLineResult>> SearchBlobDataApiAsync(BlobDataFilter filters)
    {
        return await _ApiService.SearchBlobDataApiAsync(filters);
    }

    public string? GetBlobDataCategoryDirPath(string blobDataCategory)
    {
        // A null or empty category gives null, which callers pass on to the file system service as
        // it is.
        if (string.IsNullOrEmpty(blobDataCategory))
        {
            return null;
        }

        return Path.Combine(_ConfigDataStore.Context.GetDataDirPath(), blobDataCategory);
    }

    public string? GetBlobDataPath(string code)
    {
        if (string.IsNullOrEmpty(code))
        {
            return null;
        }

        // Backslashes in the code become the platform separator, so a code such as "Cat\file.png"
        // lands in the Cat subdirectory on any platform.
        string Localcode = code.Replace(@"\", Path.DirectorySeparatorChar.ToString());
        var dataDirPath = _ConfigDataStore.Context.GetDataDirPath();
        var path = Path.Combine(dataDirPath, Localcode);
        // Combine followed by the full-path check gives null when the code is rooted or climbs out
        // with "..", so a path outside the data directory is never returned.
        return IsInsideDirectory(dataDirPath, path) ? path : null;
    }

    private static bool IsInsideDirectory(string baseDirPath, string path)
    {
        // An empty base resolves to the current directory, and both sides are made absolute so
        // that relative segments are resolved before comparing.
        var basePath = Path.GetFullPath(string.IsNullOrEmpty(baseDirPath) ? "." : baseDirPath);
        if (!Path.EndsInDirectorySeparator(basePath))
        {
            // The trailing separator stops a sibling with the same prefix from matching: base
            // "/data/" does not prefix "/data2/file".
            basePath += Path.DirectorySeparatorChar;
        }

        // The comparison ignores case on every platform.
        return Path.GetFullPath(path).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Force download des blobs (categorie)
    /// </summary>
    public async Task ForceDownloadCategory(string blobDataCategory)
    {
        // The category's files are deleted before the search runs, so if the search fails the
        // category stays empty locally.
        _FileSystemService.DeleteFiles(GetBlobDataCategoryDirPath(blobDataCategory));

        BlobDataFilter blobDataFilter = new()
        {
            Category = blobDataCategory
        };
        var apiResult = await SearchBlobDataApiAsync(blobDataFilter);
        // The directory is ensured before the result is checked, so it exists even when nothing is
        // downloaded.
        _FileSystemService.CreateIfDirectoryNotExists(GetBlobDataCategoryDirPath(blobDataCategory));

        if (!apiResult.IsSuccess || apiResult.Data is null)
        {
            _Logger.LogWarning("Téléchargement forcé impossible pour la catégorie {Category} : {Message}", blobDataCategory, apiResult.ErrorMessage);
            return;
        }

        foreach (var blobDataLine in apiResult.Data.BlobDataLines)
        {
            // Search lines are fetched again one by one by code to get the content written to
            // disk; a failed fetch is logged and skipped.
            var getResult = await GetBlobDataApiAsync(blobDataLine.Code);
            if (!getResult.IsSuccess || getResult.Data is null)
            {
                _Logger.LogWarning("Téléchargement forcé du blob {Code} impossible : {Message}", blobDataLine.Code, getResult.ErrorMessage);
                continue;
            }

            WriteBlobFile(getResult.Data);
        }
    }

    /// <summary>
    /// Synchroniser avec le répertoire local
    /// </summary>
    public async Task SyncCategory(string blobDataCategory)
    {
        BlobDataFilter blobDataFilter = new()
        {
            Category = blobDataCategory
        };
        var apiResult = await SearchBlobDataApiAsync(blobDataFilter);
        _FileSystemService.CreateIfDirectoryNotExists(GetBlobDataCategoryDirPath(blobDataCategory));

        if (!apiResult.IsSuccess || apiResult.Data is null)
        {
            _Logger.LogWarning("Synchronisation blob impossible pour la catégorie {Category} : {Message}", blobDataCategory, apiResult.ErrorMessage);
            return;
        }

        var blobDataLineListToSynch = apiResult.Data.BlobDataLines.Where(line =>
        {
            var filePath = GetBlobDataPath(line.Code);
            // A file is fetched when missing or when its time is more than 2 seconds older than
            // the server's: with the server at T, a file stamped T-1s is kept and one stamped T-3s
            // is downloaded again.
            return !File.Exists(filePath) || _FileSystemService.GetLastWriteTimeUtc(filePath) < line.xModifiedDate.AddSeconds(-2);
        }).ToList();

        foreach (var blobDataLine in blobDataLineListToSynch)
        {
            var getResult = await GetBlobDataApiAsync(blobDataLine.Code);
            if (!getResult.IsSuccess || getResult.Data is null)
            {
                _Logger.LogWarning("Téléchargement du blob {Code} impossible : {Message}", blobDataLine.Code, getResult.ErrorMessage);
                continue;
            }

            WriteBlobFile(getResult.Data);
        }

        // Pruning is given the full server list, not only the downloaded lines, so files that were
        // already current are kept.
        PruneLocalFiles(blobDataCategory, apiResult.Data.BlobDataLines);
    }

    /// <summary>
    /// Écrit le fichier local du blob puis synchronise sa date de modification (best-effort).
    /// </summary>
    private void WriteBlobFile(BlobData blobData)
    {
        // A code with no valid local path is only logged, and the blob is skipped.
        var filePath = GetBlobDataPath(blobData.Code);
        if (filePath is null)
        {
            _Logger.LogWarning("Chemin local du blob invalide : {Code}", blobData.Code);
            return;
        }

        try
        {
            // Null content is written as an empty file.
            _FileSystemService.WriteAllBytes(filePath, blobData.Data ?? []);
            _FileSystemService.SetLastWriteTimeUtc(filePath, blobData.xModifiedDate);
        }
        catch (Exception ex)
        {
            _Logger.LogWarning(ex, "Écriture du blob local impossible : {Path}", filePath);
        }
    }

    /// <summary>
    /// Supprime les fichiers présents localement dans la catégorie mais absents du serveur
    /// (miroir du serveur). Ne supprime rien si la liste serveur est vide, par garde-fou.
    /// </summary>
    private void PruneLocalFiles(string blobDataCategory, Objects.BlobDataLine[]? serverLines)
    {
        var categoryDirPath = GetBlobDataCategoryDirPath(blobDataCategory);
        if (serverLines is null || serverLines.Length == 0 || string.IsNullOrEmpty(categoryDirPath) || !_FileSystemService.DirectoryExists(categoryDirPath))
        {
            return;
        }

        // Server paths are made absolute and compared without case, matching how each local path
        // is normalized below; lines with empty codes or rejected paths are left out.
        var serverFilePaths = new HashSet<string>(
            serverLines.Where(line => !string.IsNullOrEmpty(line.Code))
                .Select(line => GetBlobDataPath(line.Code))
                .Where(path => path is not null)
                .Select(path => Path.GetFullPath(path!)),
            StringComparer.OrdinalIgnoreCase);

        foreach (var localFilePath in EnumerateLocalFiles(categoryDirPath))
        {
            if (!serverFilePaths.Contains(Path.GetFullPath(localFilePath)))
            {
                try
                {
                    _FileSystemService.DeleteFile(localFilePath);
                    _Logger.LogInformation("Blob local orphelin supprimé : {Path}", localFilePath);
                }
                catch (Exception ex)
                {
                    _Logger.LogWarning(ex, "Suppression du blob local orphelin impossible : {Path}", localFilePath);
                }
            }
        }
    }

    /// <summary>
    /// Walks the tree depth first and lazily, yielding each directory's files before descending
    /// into its subdirectories.
    /// </summary>
    private IEnumerable<string> EnumerateLocalFiles(string directoryPath)
    {
        foreach (var filePath in _FileSystemService.GetFiles(directoryPath, "*"))
        {
            yield return filePath;
        }

        foreach (var subDirPath in _FileSystemService.GetDirectories(directoryPath))
        {
            foreach (var filePath in EnumerateLocalFiles(subDirPath))
            {
                yield return filePath;
            }
        }
    }

    /// <summary>
    /// Synchroniser avec le serveur toutes les catégories à risque
    /// </summary>
    public async Task SyncAll(bool forceDownload)
    {
        // SyncAll covers only these three categories.
        List<string> blobDataCategoryList =
        [
            BlobDataCategory.KioskImage.ToString(),
            BlobDataCategory.ProductMin.ToString(),
            BlobDataCategory.ProductNormal.ToString(),
        ];

        await SyncCategories(blobDataCategoryList, forceDownload);
    }

    /// <summary>
    /// Synchroniser avec le serveur les catégories fournies
    /// </summary>
    public async Task SyncCategories(List<string> blobDataCategoryList, bool forceDownload)
    {
        // Categories are processed one after another, each awaited before the next starts.
        if (forceDownload)
        {
            foreach (var blobDataCategory in blobDataCategoryList)
            {
                await ForceDownloadCategory(blobDataCategory);
            }
        }
        else
        {
            foreach (var blobDataCategory in blobDataCategoryList)
            {
                await SyncCategory(blobDataCategory);
            }
        }
    }

    // ==========================================================
    // ACTIONS MÉTIER UTILISÉES PAR MASTERDATAVIEWMODEL
    // ==========================================================

    // Ces méthodes sont appelées par MasterDataViewModel pour gérer les fichiers blob
    // - lors de la suppression d'une masterdata (ex: IDECartCombo ou IDESolution) : DeleteBlobFileAsync
    // - lors de la suppression en cascade d'un IDECart : DeleteAllBlobFilesAsync(BlobDataCategory.MasterDataFile)
    // Attention : ces méthodes doivent être appelées avant la suppression en base de la masterdata
    // (car DeleteAllBlobFilesAsync interroge encore la base pour retrouver les codes blob).

    public async Task DeleteBlobFileAsync(string blobCode)
    {
        try
        {
            // The local file is removed first, then the server record; an exception in either is
            // caught and written to the console, so the method does not throw.
            var localPath = GetBlobDataPath(blobCode);

            if (_FileSystemService.FileExists(localPath))
            {
                _FileSystemService.DeleteFile(localPath);
            }

            await DeleteBlobDataApiAsync(blobCode);
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Erreur lors de la suppression : {ex.Message}");
        }
    }

    public async Task DeleteAllBlobFilesAsync(string blobDataCategory)
    {
        var blobFilter = new BlobDataFilter
        {
            Category = blobDataCategory
        };

        var response = await SearchBlobDataApiAsync(blobFilter);
        // A failed search deletes nothing; otherwise each listed blob is deleted in turn, and a
        // failure on one does not stop the rest because DeleteBlobFileAsync catches its own
        // exceptions.
        if (response.IsSuccess && response.Data != null)
        {
            foreach (var blob in response.Data.BlobDataLines)
            {
                await DeleteBlobFileAsync(blob.Code);
            }
        }
    }
}
