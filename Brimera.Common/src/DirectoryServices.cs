/*
 * Static file-system helpers: recursive and top-level copies, copies that first snapshot the
 * target and copy the snapshot back if the main copy throws, plus small path, file-reading and
 * name-cleaning utilities. The backup variants always run in the same order: snapshot, copy,
 * restore on failure, then rethrow, so the caller still sees the original exception. The only
 * shared state is the cached assembly folder.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Brimera.Common;

public class DirectoryServices
{
    /// <summary>
    /// Cache for GetExecutingAssemblyPath. Empty means not yet computed, and it is filled without
    /// locking.
    /// </summary>
    static string _ExecutingPath = string.Empty;

    /// <summary>
    /// Recursively copies every file and subfolder of source into target and overwrites existing
    /// files. Target is created when missing, and target entries with no counterpart in source are
    /// left in place.
    /// </summary>
    public static void CopyDirectory(string source, string target)
    {
        // Paths below are built by plain concatenation, so a separator is appended first: "C:\out"
        // becomes "C:\out\", and "a.txt" lands at "C:\out\a.txt".
        if (target[target.Length-1] != Path.DirectorySeparatorChar)
            target = target + Path.DirectorySeparatorChar;

        if (!Directory.Exists(target))
            Directory.CreateDirectory(target);

        foreach (string item in Directory.GetFileSystemEntries(source))
        {
            if (Directory.Exists(item))
                CopyDirectory(item, target + Path.GetFileName(item));
            else
            {
                string targetFile = target + Path.GetFileName(item);
                File.Copy(item, targetFile, true);
                if (File.Exists(targetFile))
                {
                    // File.Copy carries source attributes across, and a read-only copy would make
                    // a later overwrite or delete of it fail.
                    File.SetAttributes(targetFile, FileAttributes.Normal);
                }
            }
        }
    }

    /// <summary>
    /// Recursive copy using Path.Combine, with an option to empty each target folder before it is
    /// filled. The flag is passed to every recursive call.
    /// </summary>
    public static void CopyChildDirs(string sourceDir, string targetDir, bool clearChildTargetDirsBefore)
    {
        // Clearing keeps targetDir itself and runs even when sourceDir is missing, which leaves
        // targetDir empty.
        if (clearChildTargetDirsBefore && Directory.Exists(targetDir))
        {
            var files = Directory.GetFiles(targetDir);
            foreach (var file in files)
                File.Delete(file);
            var dirs = Directory.GetDirectories(targetDir);
            foreach (var d in dirs)
                Directory.Delete(d, true);
        }
        var directory = new DirectoryInfo(sourceDir);
        if (directory.Exists)
        {
            if (!Directory.Exists(targetDir))
                Directory.CreateDirectory(targetDir);
            var files = directory.GetFiles();
            foreach (var file in files)
            {
                string temppath = Path.Combine(targetDir, file.Name);
                File.Copy(file.FullName, temppath, true);
            }
            var directorys = directory.GetDirectories();
            foreach (var dic in directorys)
            {
                CopyChildDirs(dic.FullName, Path.Combine(targetDir, dic.Name), clearChildTargetDirsBefore);
            }
        }
    }

    /// <summary>
    /// Copies only the top-level files of sourceDir, overwriting existing ones. Subfolders are not
    /// copied, and a missing sourceDir is ignored.
    /// </summary>
    static void CopyFiles(string sourceDir, string destDir)
    {
        var directory = new DirectoryInfo(sourceDir);

        if (directory.Exists)
        {
            if (!Directory.Exists(destDir))
                Directory.CreateDirectory(destDir);
            var files = Directory.GetFiles(sourceDir);
            foreach (var file in files)
            {
                string temppath = Path.Combine(destDir, Path.GetFileName(file));
                File.Copy(file, temppath, true);
            }
        }
    }

    /// <summary>
    /// Removes all files and subfolders but keeps the folder itself. A missing folder is a no-op.
    /// </summary>
    public static void DeleteFiles(string sourceDir)
    {
        var directory = new DirectoryInfo(sourceDir);
        if (directory.Exists)
        {
            var files = directory.GetFiles();
            foreach (var file in files)
            {
                file.Delete();
            }
            var directorys = directory.GetDirectories();
            foreach (var dic in directorys)
                dic.Delete(true);
        }
    }

    /// <summary>
    /// Clearing runs before copying, so with clearTargetDir set the target ends up holding only the
    /// top-level files of sourceDir.
    /// </summary>
    public static void CopyFiles(string sourceDir, string targetDir, bool clearTargetDir)
    {
        if (clearTargetDir)
            DeleteFiles(targetDir);
        CopyFiles(sourceDir, targetDir);
    }

    /// <summary>
    /// Snapshots targetDir's top-level files into its "Save" subfolder, which is cleared first, and
    /// then copies. On any exception, including one raised during the snapshot, the saved files are
    /// copied back without clearing and the exception is rethrown.
    /// </summary>
    public static void CopyFilesWithBackUp(string sourceDir, string targetDir, bool clearTargetDir)
    {
        try
        {
            CopyFiles
            (
                targetDir,
                targetDir + @"\Save",
                true
            );
            CopyFiles(sourceDir, targetDir, clearTargetDir);
        }
        catch
        {
            CopyFiles
            (
                targetDir + @"\Save",
                targetDir,
                false
            );
            throw;
        }
    }

    /// <summary>
    /// Same pattern with a separate backUpDir. The snapshot is taken outside the try, so if it
    /// fails nothing is restored. The restore clears targetDir first.
    /// </summary>
    public static void CopyFilesWithBackUp(string sourceDir, string targetDir, string backUpDir, bool clearTargetDir)
    {
        CopyFiles
        (
            targetDir,
            backUpDir,
            true
        );
        try
        {
            CopyFiles(sourceDir, targetDir, clearTargetDir);
        }
        catch
        {
            CopyFiles
            (
                backUpDir,
                targetDir,
                true
            );
            throw;
        }
    }

    /// <summary>
    /// Recursive counterpart: the whole tree of targetDir is mirrored into a cleared backUpDir.
    /// After a failed copy, targetDir is cleared and rebuilt from that backup before rethrowing.
    /// </summary>
    public static void CopyChildDirsWithBackUp(string sourceDir, string targetDir, string backUpDir, bool clearTargetDir)
    {
        CopyChildDirs(targetDir, backUpDir, true);
        try
        {
            CopyChildDirs(sourceDir, targetDir, clearTargetDir);
        }
        catch
        {
            CopyChildDirs(backUpDir, targetDir, true);
            throw;
        }
    }

    public static string GetExecutingAssemblyPath()
    {
        if (string.IsNullOrEmpty(_ExecutingPath))
            _ExecutingPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        return _ExecutingPath;
    }

    /// <summary>
    /// Creates the parent folder of filePath, including intermediate folders, and returns it.
    /// </summary>
    public static string CreateIfDirectoryNotExistsFromFilePath(string filePath)
    {
        string dirPath = Path.GetDirectoryName(filePath);
        if (!Directory.Exists(dirPath))
            Directory.CreateDirectory(dirPath);
        return dirPath;
    }

    public static string CreateIfDirectoryNotExists(string dirPath)
    {
        if (!Directory.Exists(dirPath))
            Directory.CreateDirectory(dirPath);
        return dirPath;
    }

    public static string GetFileContentText(string filename)
    {
        if (File.Exists(filename))
        {
            return File.ReadAllText(filename);
        }
        return string.Empty;
    }

    /// <summary>
    /// Replacements come as a flat list, where index 0 is replaced by index 1, index 2 by index 3,
    /// and so on. They are applied in order, so later pairs see earlier results: ("a","b","b","c")
    /// on "ab" gives "bb", then "cc".
    /// </summary>
    public static string GetFileContentTextWithStringReplace(string filename, params string[] old_new_string_pairs)
    {
        if (File.Exists(filename))
        {
            string content = File.ReadAllText(filename);
            // No pairs returns the content unchanged. An odd count throws, but only when the file
            // exists, because a missing file returns empty first.
            if (old_new_string_pairs == null || old_new_string_pairs.Length == 0)
                return content;
            if (old_new_string_pairs.Length >= 2 && ConvertExt.IsEven(old_new_string_pairs.Length))
            {
                for (int i = 0; i < old_new_string_pairs.Length; i++)
                {
                    if (ConvertExt.IsEven(i) && i < old_new_string_pairs.Length)
                    {
                        content = content.Replace(old_new_string_pairs[i], old_new_string_pairs[i + 1]);
                    }
                }
                return content;
            }
            else
                throw new ArgumentException("old_new_string_pairs.Length must be even and > 2.");
        }
        return string.Empty;
    }

    /// <summary>
    /// Keeps only Unicode letters and digits, accented ones included: "Salle 1's" becomes
    /// "Salle1s".
    /// </summary>
    public static string GetLetterOrDigitDirName(string dirName)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        var chars = dirName.ToCharArray();
        foreach (var c in chars)
        {
            if (char.IsLetterOrDigit(c) && c != ' ' && c != '\'')
                sb.Append(c);
        }
        return sb.ToString();
    }

    /// <summary>
    /// Each character other than an ASCII letter, digit, space or underscore becomes
    /// replacementChar: "a-b.c" becomes "a b c", and "é" is replaced too. Null or empty input is
    /// returned as is.
    /// </summary>
    public static string ReplaceNonNumericChar(string s, string replacementChar)
    {
        if (string.IsNullOrEmpty(s))
            return s;
        return Regex.Replace(s, "[^A-Za-z0-9 _]", replacementChar);
    }

    public static string ReplaceNonNumericChar(string s)
    {
        return ReplaceNonNumericChar(s, " ");
    }
}
