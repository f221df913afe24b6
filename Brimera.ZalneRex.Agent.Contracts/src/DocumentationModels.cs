/*
 * Immutable records for documentation listings, search hits, heading sections and markdown
 * content, with DocFolder nesting itself, groups and docs into a tree.
 */
namespace Brimera.ZalneRex.Agent.Contracts;

public sealed record DocInfo(string Title, string Path);

public sealed record DocHit(string Path, string Title, string Snippet);

public sealed record DocSection(string Title, int Level, string Markdown);

public sealed record DocContent(string Title, string Path, string Markdown)
{
    /// <summary>
    /// Takes the text before the last '/', so "a/b/c.md" gives "a/b"; a path with no slash gives
    /// "".
    /// </summary>
    public string Directory => Path.Contains('/') ? Path[..Path.LastIndexOf('/')] : "";
}

public sealed record DocGroup(string Title, IReadOnlyList<DocInfo> Docs);

public sealed record DocFolder(
    string Name,
    IReadOnlyList<DocFolder> Folders,
    IReadOnlyList<DocGroup> Groups,
    IReadOnlyList<DocInfo> Docs);
