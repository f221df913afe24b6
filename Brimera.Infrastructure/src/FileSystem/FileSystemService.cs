using System;
using System.IO;
using System.Threading.Tasks;
using Brimera.TechnicalServices;

namespace Brimera.Infrastructure.FileSystem;

/// <summary>
/// Implémentation du service de système de fichiers basée sur System.IO.
/// </summary>
public class FileSystemService : IFileSystemService {
    /// <inheritdoc />
    public bool FileExists(string path) {
        return File.Exists(path);
    }

    /// <inheritdoc />
    public bool DirectoryExists(string path) {
        return Directory.Exists(path);
    }

    /// <inheritdoc />
    public void CreateDirectory(string path) {
        Directory.CreateDirectory(path);
    }

    /// <inheritdoc />
    public string ReadAllText(string path) {
        return File.ReadAllText(path);
    }

    /// <inheritdoc />
    public async Task<string> ReadAllTextAsync(string path) {
        return await File.ReadAllTextAsync(path);
    }

    /// <inheritdoc />
    public void WriteAllText(string path, string content) {
        File.WriteAllText(path, content);
    }

    /// <inheritdoc />
    public async Task WriteAllTextAsync(string path, string content) {
        await File.WriteAllTextAsync(path, content);
    }

    /// <inheritdoc />
    public byte[] ReadAllBytes(string path) {
        return File.ReadAllBytes(path);
    }

    /// <inheritdoc />
    public async Task<byte[]> ReadAllBytesAsync(string path) {
        return await File.ReadAllBytesAsync(path);
    }

    /// <inheritdoc />
    public void WriteAllBytes(string path, byte[] bytes) {
        // Only the byte writers create the parent directory. WriteAllText and WriteAllTextAsync
        // throw if the folder is missing.
        this.EnsureParentDirectory(path);
        File.WriteAllBytes(path, bytes);
    }

    /// <inheritdoc />
    public async Task WriteAllBytesAsync(string path, byte[] bytes) {
        this.EnsureParentDirectory(path);
        await File.WriteAllBytesAsync(path, bytes);
    }

    /// <summary>
    /// Crée le dossier parent d'un chemin de fichier (no-op si le chemin n'a pas de
    /// dossier parent explicite, par exemple un fichier directement dans le dossier
    /// courant — <see cref="Directory.CreateDirectory"/> sur une chaîne vide lèverait
    /// une <see cref="ArgumentException"/>). Les méthodes d'écriture restent unitaires :
    /// l'appelant ne doit jamais avoir besoin de pré-créer le dossier de destination.
    /// </summary>
    private void EnsureParentDirectory(string path) {
        var directory = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(directory)) {
            this.CreateDirectory(directory);
        }
    }

    /// <inheritdoc />
    public void DeleteFile(string path) {
        File.Delete(path);
    }

    /// <inheritdoc />
    public void DeleteDirectory(string path, bool recursive = false) {
        Directory.Delete(path, recursive);
    }

    /// <inheritdoc />
    public string[] GetFiles(string path, string searchPattern = "*") {
        return Directory.GetFiles(path, searchPattern);
    }

    /// <inheritdoc />
    public string[] GetDirectories(string path) {
        return Directory.GetDirectories(path);
    }

    /// <inheritdoc />
    public string GetTempPath() {
        return Path.GetTempPath();
    }

    /// <inheritdoc />
    public string Combine(params string[] paths) {
        return Path.Combine(paths);
    }

    /// <inheritdoc />
    public string GetExtension(string path) {
        return Path.GetExtension(path);
    }

    /// <inheritdoc />
    public void DeleteFiles(string directory) {
        // Empties the directory but keeps it. A missing directory is silently ignored, and
        // read-only files make Delete throw partway through.
        var xDirectory = new DirectoryInfo(directory);
        if (xDirectory.Exists) {
            foreach (var xFile in xDirectory.GetFiles()) {
                xFile.Delete();
            }
            foreach (var xSubDirectory in xDirectory.GetDirectories()) {
                // Subdirectories are deleted recursively along with their contents.
                xSubDirectory.Delete(true);
            }
        }
    }

    /// <inheritdoc />
    public bool CreateIfDirectoryNotExists(string directory) {
        // Check-then-create is not atomic. Two concurrent callers may both see the folder missing,
        // and both get true.
        if (!Directory.Exists(directory)) {
            Directory.CreateDirectory(directory);
            return true;
        }
        return false;
    }

    /// <inheritdoc />
    public void SetLastWriteTimeUtc(string path, DateTime xModifiedDate) {
        // The value is treated as UTC whatever its Kind, so a local time shifts the stamp by the
        // UTC offset.
        File.SetLastWriteTimeUtc(path, xModifiedDate);
    }

    /// <inheritdoc />
    public DateTime GetLastWriteTimeUtc(string path) {
        return File.GetLastWriteTimeUtc(path);
    }
}
