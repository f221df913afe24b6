/*
 * Puts file and directory work behind an interface: existence checks, creation and deletion, and
 * text and byte reads and writes in both sync and async forms. It also covers listing, path
 * helpers, and last-write times in UTC.
 */
using System;
using System.Threading.Tasks;

namespace Brimera.TechnicalServices
{
    public interface IFileSystemService
    {
        bool FileExists(string path);
        bool DirectoryExists(string path);
        void CreateDirectory(string path);
        string ReadAllText(string path);
        Task<string> ReadAllTextAsync(string path);
        void WriteAllText(string path, string content);
        Task WriteAllTextAsync(string path, string content);
        byte[] ReadAllBytes(string path);
        Task<byte[]> ReadAllBytesAsync(string path);
        void WriteAllBytes(string path, byte[] bytes);
        Task WriteAllBytesAsync(string path, byte[] bytes);
        void DeleteFile(string path);
        void DeleteDirectory(string path, bool recursive = false);
        string[] GetFiles(string path, string searchPattern = "*");
        string[] GetDirectories(string path);
        string GetTempPath();
        string Combine(params string[] paths);
        string GetExtension(string path);
        /// <summary>
        /// DeleteFiles takes a directory. CreateIfDirectoryNotExists returns a bool, while
        /// CreateDirectory returns nothing.
        /// </summary>
        void DeleteFiles(string directory);
        bool CreateIfDirectoryNotExists(string directory);

        void SetLastWriteTimeUtc(string path, DateTime xModifiedDate);
        DateTime GetLastWriteTimeUtc(string path);
    }
}
